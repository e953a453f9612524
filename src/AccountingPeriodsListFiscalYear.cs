/*
 * User control, not a Page, holding a group area and the gdAccountingPeriods grid. It has no logic
 * of its own: OnInit attaches an empty Page_Load handler before base initialization.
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
	/// Summary description for AccountingPeriodsListFiscalYear.
	/// </summary>
	public class AccountingPeriodsListFiscalYear : System.Web.UI.UserControl
	{
		#region UI Fields.  No action required.
		protected Welririx.UI.Web.Controls.GroupArea gaAccountingPeriods;
		protected Welririx.UI.Web.Controls.Grid gdAccountingPeriods;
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
