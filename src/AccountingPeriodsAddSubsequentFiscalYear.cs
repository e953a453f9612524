/*
 * Code-behind for the page the add applet opens when fiscal years already exist. The applet's
 * LoadStartDate writes the next year's start date into ebFiscalYearStartDate. The click handler
 * reads ddbType and ddbYearsToCreate when the user adds years. No logic runs here, and Page_Load
 * is empty.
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
	/// Summary description for AccountingPeriodsAddSubsequentFiscalYear.
	/// </summary>
	public class AccountingPeriodsAddSubsequentFiscalYear : Page
	{
		#region UI Fields.  No action required.
		protected Welririx.UI.Web.Controls.EditBox ebYear;
		protected Welririx.UI.Web.Controls.DropDownBox ddbType;
		protected Welririx.UI.Web.Controls.CheckBox cbYearEndAdjustmentPeriod;
		protected Welririx.UI.Web.Controls.EditBox ebFiscalYear;
		protected Welririx.UI.Web.Controls.EditBox ebFiscalYearStartDate;
		protected Welririx.UI.Web.Controls.DropDownBox ddbYearsToCreate;
		protected Welririx.UI.Web.Controls.GroupArea gaSubsequentFiscalYear;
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
			// Handler wiring comes first, then base initialization.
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
