/*
 * Code-behind for the fiscal-year selection page: it declares the page's grid, columns, navigation
 * bar and buttons as protected fields, and OnInit hooks the empty Page_Load handler before the
 * base initialization runs.
 */
using Welririx.UI.Web.Controls;
using System;

namespace Welririx.Resources
{
    /// <summary>
    /// Page template for the current control.
    /// </summary>
    public class AccountingPeriodsSelectFiscalYear : Page
    {

        /// <summary>
        /// This name matches the grid control that the select applet finds, and the gcFiscalYear
        /// column is where the manage applet reads the chosen year.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdFiscalYear;
        protected Welririx.UI.Web.Controls.GroupArea gaFiscalYear;
        protected Welririx.UI.Web.Controls.GridColumn gcFiscalYear;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.GridColumn gcFiscalYearKey;
        protected Welririx.UI.Web.Controls.GridColumn gcFiscalYearStartDate;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
