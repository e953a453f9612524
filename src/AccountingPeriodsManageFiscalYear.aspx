<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsManageFiscalYear" %>
<!DOCTYPE html>
<html>
<head><title>Accounting Periods</title></head>
<body>
<form id="frmManageFiscalYear" runat="server">
  Fiscal year <w:EditBox ID="ebFiscalYear" runat="server" WholeNumber="true" />
  <w:Button ID="btnSelect" runat="server" Text="Select" CommandName="OnClickSelectFiscalYear" />
  <w:NavigationBar ID="nbManageFiscalYear" runat="server">
    <w:Button ID="btnAdd" runat="server" Text="Add" CommandName="OnClickAddFiscalYear" />
    <w:Button ID="btnLoad" runat="server" Text="Load" CommandName="OnClickLoadFiscalYear" />
    <w:Button ID="btnDelete" runat="server" Text="Delete" CommandName="OnClickDeleteFiscalYear" />
  </w:NavigationBar>
  <w:UserControlContainer ID="uccAccountingPeriods" runat="server" />
</form>
</body>
</html>
