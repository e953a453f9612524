<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsAddInitialFiscalYear" %>
<!DOCTYPE html>
<html>
<head><title>Add Years and Periods</title></head>
<body>
<form id="frmAddInitialFiscalYear" runat="server">
  First year starts in
  <w:DropDownBox ID="ddbMonth" runat="server">
    <asp:ListItem Value="1">January</asp:ListItem>
    <asp:ListItem Value="2">February</asp:ListItem>
    <asp:ListItem Value="3">March</asp:ListItem>
    <asp:ListItem Value="4">April</asp:ListItem>
    <asp:ListItem Value="5">May</asp:ListItem>
    <asp:ListItem Value="6">June</asp:ListItem>
    <asp:ListItem Value="7">July</asp:ListItem>
    <asp:ListItem Value="8">August</asp:ListItem>
    <asp:ListItem Value="9">September</asp:ListItem>
    <asp:ListItem Value="10">October</asp:ListItem>
    <asp:ListItem Value="11">November</asp:ListItem>
    <asp:ListItem Value="12">December</asp:ListItem>
  </w:DropDownBox>
  <w:DropDownBox ID="ddbYear" runat="server" />
  <br />A year is named after its
  <w:RadioButtonArray ID="rbaPeriodsYear" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="First">First</asp:ListItem>
    <asp:ListItem Value="Last" Selected="True">Last</asp:ListItem>
  </w:RadioButtonArray>
  calendar year
  <br />Periods
  <w:DropDownBox ID="ddbType" runat="server">
    <asp:ListItem Value="Undefined" />
    <asp:ListItem Value="Monthly" />
    <asp:ListItem Value="Quarterly" />
  </w:DropDownBox>
  <br />Years to create
  <w:DropDownBox ID="ddbYearsToCreate" runat="server">
    <asp:ListItem>1</asp:ListItem>
    <asp:ListItem>2</asp:ListItem>
    <asp:ListItem>3</asp:ListItem>
    <asp:ListItem>4</asp:ListItem>
    <asp:ListItem>5</asp:ListItem>
  </w:DropDownBox>
  <br /><w:Button ID="btnAdd" runat="server" Text="Add" CommandName="OnClickAddFiscalYearAndAccountingPeriods" />
</form>
</body>
</html>
