using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;
using System.Data;

namespace Welririx.Resources
{
    /// <summary>
    /// This applet select a fiscal year from the list.
    /// </summary>
    public class AccountingPeriodsSelectFiscalYearApplet : ChildVisualApplet
    {
        #region Constants
        /// <summary>Result codes specifically for this applet.</summary>
        public struct ResultCodesApplet
        {
            /// <summary>Unable to create component from complist. Invalid controlname</summary>
            public const long NULLComponent = 0L;
            /// <summary>Unable to load resource message.</summary>
            public const long FAILEDLoad = 1L;
            /// <summary>Failed performing operation</summary>
            public const long FAILEDOperation = 2L;
            /// <summary>No Control component of the given type and name is found</summary>
            public const long NOTFOUNDControl = 3L;
        }
        #endregion Constants

        /// <summary>
        /// Moniker for the FiscalYear Collection.
        /// </summary>
        private const string m_FISCALYEARSMoniker = "Welririx.Resources.FiscalYearCollection";

        /// <summary>
        /// FiscalYear variable name.
        /// </summary>
        private const string m_SVFiscalYear = "FiscalYear";

        /// <summary>
        /// Select FiscalYear control name.
        /// </summary>
        private const string m_SELECTFiscalYear = "AccountingPeriodsSelectFiscalYear.aspx";

        /// <summary>
        /// Select FiscalYear title.
        /// </summary>
        private const string m_SELECTFiscalYear_TITLE = "Fiscal Year/ Start Date";

        /// <summary>
        /// Select FiscalYear width.
        /// </summary>
        private const int m_SELECTFiscalYear_WIDTH = 360;

        /// <summary>
        /// Select FiscalYear height.
        /// </summary>
        private const int m_SELECTFiscalYear_HEIGHT = 410;

        #region Control names
        private const string m_FISCALYEARSGrid = "gdFiscalYear";
        #endregion Control names

        #region Constructor
        /// <summary>
        /// Constructor, creates a new instance of the AccountingPeriodsSelectFiscalYearApplet class.
        /// </summary>
        public AccountingPeriodsSelectFiscalYearApplet()
        { }
        #endregion

        #region Base class methods
        /// <summary>
        /// Gets the PageUrl of this VisualApplet.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/" + m_SELECTFiscalYear; }
        }

        /// <summary>
        /// In this method stored values in state variables should be cleared.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue(m_SVFiscalYear);
        }

        /// <summary>
        /// Called by the parent - prepares the user control to be shown.
        /// </summary>
        /// <param name="p_iFiscalYear">Fiscal year passed by the parent.</param>
        public Result InitView(int p_iFiscalYear)
        {
            Result res = Result.Success;

            // The parent's year is kept in state because the modal page loads in a later request,
            // where InitialLoad reads it back.
            SaveStateValue(m_SVFiscalYear, p_iFiscalYear);
            // The pop-up always opens at 360 by 410 with the fixed title.
            res += OpenModalWindow(this.PageUrl, m_SELECTFiscalYear_WIDTH, m_SELECTFiscalYear_HEIGHT, m_SELECTFiscalYear_TITLE);
            return res;
        }

        /// <summary>
        /// Called after the page has been setup for the first time.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            
            res += base.InitialLoad();

            if (res.IsSuccess)
            {
                // Missing state, for example after CleanUpStateSettings has cleared it, is an
                // error rather than a load with the null-default year.
                object oFiscalYear = GetStateValue(m_SVFiscalYear);
                if (oFiscalYear != null)
                {
                    res += LoadFiscalYears(Converter.CastToInt(oFiscalYear));
                }
                else
                {
                    res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to retrieve session value in InitialLoad().");
                }
            }

            return res;
        }

        /// <summary>
        /// Executes any operation on the client that has been designated as the default operation.
        /// </summary>
        public override Result DefaultSelectRule()
        {
            Result res = Result.Success;

            // The default action and a double click both return the selected row in the same way.
            res += SendSelectedRow();

            return res;
        }
        #endregion

        #region Client methods
        /// <summary>
        /// Handle the default double click event.
        /// </summary>
        public Result OnDoubleClickFiscalYear()
        {
            Result res = Result.Success;

            res += SendSelectedRow();

            return res;
        }
        #endregion

        #region Gui methods
        /// <summary>
        /// Binds the FiscalYear data to the grid.
        /// </summary>
        /// <param name="p_dtFiscalYears">FiscalYear data</param>
        private Result BindFiscalYears(DataTable p_dtFiscalYears)
        {
            Result res = Result.Success;

            Grid grdFiscalYears = (Grid)FindControl(m_FISCALYEARSGrid);
            // Unlike the manage screen, a missing grid here is silently skipped and the call still
            // succeeds.
            if (grdFiscalYears != null)
                res += grdFiscalYears.AddData(p_dtFiscalYears);

            return res;
        }

        /// <summary>
        /// Displays the validation message.
        /// </summary>
        /// <param name="p_strMsgID">Message ID from resource</param>
        /// <param name="p_strControlID">Control ID</param>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result res = Result.Success;
            string strMsg = NullDefault.StringDefault;

            res += Core.ServerApplication.Strings.LoadLocalString(ref strMsg, this, p_strMsgID);
            if (res.IsSuccess)
            {
                if (p_strControlID.Equals(NullDefault.StringDefault))
                    res += OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxType.Information);
                else
                    res += this.Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strMsg));
            }
            else
                res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");

            return res;
        }
        #endregion Gui methods

        #region Internal methods
        /// <summary>
        /// Load FiscalYear for given fiscal year.
        /// </summary>
        /// <param name="p_iFiscalYear">FiscalYear value</param>
        private Result LoadFiscalYears(int p_iFiscalYear)
        {
            Result res = Result.Success;

            IFiscalYearCollection coll = NewComponent(m_FISCALYEARSMoniker, CurrentUser)
                as IFiscalYearCollection;
            if (coll != null)
            {
                // The collection is filtered by the year received from the parent screen.
                res += coll.LoadFiscalYears(p_iFiscalYear);

                if (res.IsSuccess)
                {
                    DataTable dtFiscalYears = null;

                    res += ProcessFiscalYears(coll, out dtFiscalYears);
                    if (res.IsSuccess)
                    {
                        res += BindFiscalYears(dtFiscalYears);
                    }
                }
                else
                    res += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load FiscalYearCollection component in LoadFiscalYears().");
            }
            else
                res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYearCollection component in LoadFiscalYears().");

            return res;
        }

        /// <summary>
        /// Formats fiscal year display
        /// </summary>
        /// <param name="p_objFiscalYears">FiscalYear collection business objects</param>
        /// <param name="p_dtFiscalYears">FiscalYear data</param>
        private Result ProcessFiscalYears(IFiscalYearCollection p_objFiscalYears, out DataTable p_dtFiscalYears)
        {
            Result res = Result.Success;

            p_dtFiscalYears = new DataTable();
            // The column names must match the grid columns on the page; "gcFiscalYear" is also
            // read back by the parent after the pop-up closes.
            p_dtFiscalYears.Columns.Add(new DataColumn("gcFiscalYearKey", typeof(int)));
            p_dtFiscalYears.Columns.Add(new DataColumn("gcFiscalYear", typeof(string)));
            p_dtFiscalYears.Columns.Add(new DataColumn("gcFiscalYearStartDate", typeof(string)));

            try
            {
                foreach (IFiscalYear FiscalYearItem in p_objFiscalYears)
                {
                    p_dtFiscalYears.Rows.Add(new object[] {FiscalYearItem.FiscalYearKey, 
                                                            Converter.CastToString(FiscalYearItem.FiscalYear),
                                                            FiscalYearItem.StartDate.ToShortDateString()});
                }
                // AcceptChanges marks every row as unchanged, so the grid receives the rows as
                // loaded data.
                p_dtFiscalYears.AcceptChanges();
            }
            catch (Exception e)
            {
                res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, Converter.CastToString(e));
            }

            return res;
        }

        /// <summary>
        /// Send selected row info to parent and close the view
        /// </summary>
        private Result SendSelectedRow()
        {
            Result res = Result.Success;

            // The grid's control value is its GridState; this whole state, not a single value, is
            // what the parent receives.
            GridState gdtFiscalYear = (GridState)GetControlValueContaining(m_FISCALYEARSGrid);
            if (gdtFiscalYear != null)
            {
                if (gdtFiscalYear.SelectedRows.Count > 0)
                {
                    // Closing the pop-up with the grid state hands it to the parent's close
                    // handler, which reads the first selected row.
                    res += CloseModalView(gdtFiscalYear);
                }
                else
                {
                    // If no record is selected show a message.
                    res += DisplayMessage("SELECTFiscalYear", NullDefault.StringDefault);
                }
            }
            else
            {
                res += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to get the FiscalYears grid in SendSelectedRow().");
            }

            return res;
        }
        #endregion
    }
}
