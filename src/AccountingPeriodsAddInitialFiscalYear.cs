/*
 * Code-behind for the page the add applet opens when no fiscal year exists yet. Its drop-downs and
 * radio array carry the IDs the applet reads: ddbMonth, ddbYear, rbaPeriodsYear, ddbType and
 * ddbYearsToCreate. The applet's LoadYears fills ddbYear. The page holds no logic of its own.
 */
using System;
using Welririx.Core;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
	/// <summary>
	/// Summary description for AccountingPeriodsAddInitialFiscalYear.
	/// </summary>
	public class AccountingPeriodsAddInitialFiscalYear : Page
	{
		#region UI Fields.  No action required.
		protected Welririx.UI.Web.Controls.Label lblFiscalYearStartDate;
		protected Welririx.UI.Web.Controls.Label lblFiscalYear;
		protected Welririx.UI.Web.Controls.RadioButtonArray rbaPeriodsYear;
		protected Welririx.UI.Web.Controls.GroupArea gaInitialFiscalYear;
		protected Welririx.UI.Web.Controls.DropDownBox ddbType;
		protected Welririx.UI.Web.Controls.CheckBox cbYearEndAdjustmentPeriod;
		protected Welririx.UI.Web.Controls.DropDownBox ddbYear;
		protected Welririx.UI.Web.Controls.DropDownBox ddbMonth;
		protected Welririx.UI.Web.Controls.DropDownBox ddbYearsToCreate;
		protected Welririx.UI.Web.Controls.NavigationBar navBar;
		#endregion

		#region Page_Load.  No action required.
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region OnInit, InitializeComponent.  No action required.
		protected override void OnInit(EventArgs e)
		{
			// The Load handler is attached before base initialization runs.
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
