/*
 * Code-behind for the fiscal year management page. It declares a group area, two grid columns, a
 * navigation bar, a user control container and a fiscal year edit box. No logic runs here: OnInit
 * only attaches the empty Page_Load before calling the base.
 */
using System;
using Welririx.Core;
using Welririx.Core.Util;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
	/// <summary>
	/// Summary description for AccountingPeriodsManageFiscalYear.
	/// </summary>
	public class AccountingPeriodsManageFiscalYear : Page
	{
		#region UI Fields.  No action required.
		protected Welririx.UI.Web.Controls.GroupArea gaFiscalYear;
		protected Welririx.UI.Web.Controls.GridColumn gcStartFiscalYear;
		protected Welririx.UI.Web.Controls.GridColumn gcBlank;
		protected Welririx.UI.Web.Controls.NavigationBar nbManageFiscalYear;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAccountingPeriods;
		protected Welririx.UI.Web.Controls.EditBox ebFiscalYear;
		#endregion
		
		#region Page_Load.  No action required.
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region OnInit, InitializeComponent.  No action required.
		protected override void OnInit(EventArgs e)
		{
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
