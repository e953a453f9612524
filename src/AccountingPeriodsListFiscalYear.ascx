<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.AccountingPeriodsListFiscalYear" %>
<w:Grid ID="gdAccountingPeriods" runat="server">
  <w:GridColumn ID="gcAccountingPeriodKey" runat="server" Text="Key" />
  <w:GridColumn ID="gcFiscalYear" runat="server" Text="Fiscal Year" />
  <w:GridColumn ID="gcFiscalYearStartDate" runat="server" Text="Year Start" />
  <w:GridColumn ID="gcAccountingPeriodStartDate" runat="server" Text="Period Start" />
  <w:GridColumn ID="gcAccountingPeriod" runat="server" Text="Period" />
</w:Grid>
