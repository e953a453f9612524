<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsAddSubsequentFiscalYear" %>
<!DOCTYPE html>
<html>
<head><title>Add Years and Periods</title></head>
<body>
<form id="frmAddSubsequentFiscalYear" runat="server">
  Fiscal years <w:EditBox ID="ebFiscalYearStart" runat="server" ReadOnly="true" />
  to <w:EditBox ID="ebFiscalYearEnd" runat="server" ReadOnly="true" />
  <br />Next year starts <w:EditBox ID="ebFiscalYearStartDate" runat="server" ReadOnly="true" />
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
  <w:DropDownBox ID="ddbYearType" runat="server">
    <asp:ListItem Value="Future" />
    <asp:ListItem Value="Past" />
  </w:DropDownBox>
  <br /><w:Button ID="btnAdd" runat="server" Text="Add" CommandName="OnClickAddFiscalYearAndAccountingPeriods" />
</form>
</body>
</html>
