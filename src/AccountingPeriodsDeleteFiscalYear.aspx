<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsDeleteFiscalYear" %>
<!DOCTYPE html>
<html>
<head><title>Delete Accounting Periods</title></head>
<body>
<form id="frmDeleteFiscalYear" runat="server">
  Delete fiscal year <w:EditBox ID="ebFiscalYear" runat="server" Required="true" WholeNumber="true" />
  and every later year
  <w:Button ID="btnSelect" runat="server" Text="Select" CommandName="OnClickSelectFiscalYear" />
  <br /><w:Button ID="btnDelete" runat="server" Text="Delete" CommandName="OnClickDeleteFiscalYearAndAccountingPeriods" />
</form>
</body>
</html>
