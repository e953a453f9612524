<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsSelectFiscalYear" %>
<!DOCTYPE html>
<html>
<head><title>Fiscal Year/ Start Date</title></head>
<body>
<form id="frmSelectFiscalYear" runat="server">
  <w:Grid ID="gdFiscalYear" runat="server" DoubleClick="OnDoubleClickFiscalYear">
    <w:GridColumn ID="gcFiscalYearKey" runat="server" Text="Key" />
    <w:GridColumn ID="gcFiscalYear" runat="server" Text="Fiscal Year" />
    <w:GridColumn ID="gcFiscalYearStartDate" runat="server" Text="Start Date" />
  </w:Grid>
  <w:Button ID="button1" runat="server" Text="Select" CommandName="DefaultSelectRule" />
</form>
</body>
</html>
