using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Exceptions;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;
using System.Data;

namespace Welririx.Resources
{
    /// <summary>
    /// This applet is a visual applet. It manage the Fiscal Year Manage view.
    /// </summary>
    public class AccountingPeriodsManageFiscalYearApplet : VisualApplet
    {
        #region Constants
        /// <summary>Result codes specifically for this applet.</summary>
        public struct ResultCodesApplet
        {
            /// <summary>Unable to create component from complist. Invalid controlname</summary>
            public const long NULLComponent = 0L;
            /// <summary>Unable to load resource message.</summary>
            public const long FAILEDLoad = 1L;
            /// <summary>No Control component of the given type and name is found</summary>
            public const long NOTFOUNDControl = 2L;
            /// <summary>Failed modifying component</summary>
            public const long FAILEDOperation = 3L;
        }
        #endregion Constants

        /// <summary>
        /// Moniker for the accounting periods collection.
        /// </summary>
        private const string m_ACCOUNTINGPERIODSMoniker = "Welririx.Resources.AccountingPeriodCollection";

        /// <summary>
        /// The FiscalYear Add applet moniker.
        /// </summary>
        private const string m_FISCALYEAR_ADDApplet = "Welririx.Resources.AccountingPeriodsAddFiscalYearApplet";

        /// <summary>
        /// The FiscalYear Delete applet moniker.
        /// </summary>
        private const string m_FISCALYEAR_DELETEApplet = "Welririx.Resources.AccountingPeriodsDeleteFiscalYearApplet";

        /// <summary>
        /// The Select FiscalYear applet moniker.
        /// </summary>
        private const string m_FISCALYEAR_SELECTApplet = "Welririx.Resources.AccountingPeriodsSelectFiscalYearApplet";

        /// <summary>
        /// FiscalYear Manage control name.
        /// </summary>
        private const string m_MANAGEFiscalYear = "AccountingPeriodsManageFiscalYear.aspx";

        /// <summary>
        /// FiscalYear List control name.
        /// </summary>
        private const string m_LISTFiscalYear = "AccountingPeriodsListFiscalYear.ascx";
        #region Control names
        private const string m_ACCOUNTINGPERIODUserControlContainer = "uccAccountingPeriods";
        private const string m_ACCOUNTINGPERIODGrid = "gdAccountingPeriods";
        private const string m_FISCALYEAREditBox = "ebFiscalYear";
        private const string m_FISCALYEARNavigationBar = "nbManageFiscalYear";
        private const string m_LOADButton = "btnLoad";
        private const string m_DELETEButton = "btnDelete";
        #endregion Control names

        #region Component access properties
        /// <summary>
        /// Gets or sets the FiscalYear
        /// </summary>
        private int FiscalYear
        {
            get
            {
                // A null control value maps to the null-default int, so callers can test for "no
                // year entered" with one comparison.
                if (GetControlValueContaining(m_FISCALYEAREditBox) == null)
                {
                    return NullDefault.IntDefault;
                }
                else
                {
                    return Converter.CastToInt(GetControlValueContaining(m_FISCALYEAREditBox));
                }
            }
            set
            {
                // The null-default int is never written into the edit box; the box is cleared to
                // the null-default string instead, so it shows empty rather than a sentinel
                // number.
                if (value != NullDefault.IntDefault)
                    SetControlValueContaining(m_FISCALYEAREditBox, value);
                else
                {
                    // The direct Text assignment is used when the edit box can be found; the
                    // generic setter is only the fallback when it cannot.
                    EditBox ebFiscalYear = (EditBox)FindControl(m_FISCALYEAREditBox);
                    if (ebFiscalYear != null)
                        ebFiscalYear.Text = NullDefault.StringDefault;
                    else
                        SetControlValueContaining(m_FISCALYEAREditBox, NullDefault.StringDefault);
                }
            }
        }
        #endregion Component access properties

        #region Constructor
        /// <summary>
        /// Constructor, creates a new instance of the AccountingPeriodsManageFiscalYearApplet class.
        /// </summary>
        public AccountingPeriodsManageFiscalYearApplet()
        { }
        #endregion

        #region Base class methods
        /// <summary>
        /// Builds a VisualApplet from its abstract state.
        /// </summary>
        /// <returns>
        /// Welririx.Core.Result Object
        /// </returns>
        public override Result InitView()
        {
            Result res = Result.Success;

            // The base view must be built before the page is set, so the page is only set when the
            // base call succeeded.
            res += base.InitView(); //<--!! Do not Remove !!!

            if (res.IsSuccess)
                res += base.SetViewPage(PageUrl);

            return res;
        }

        /// <summary>
        /// Called after the page has been setup for the first time.
        /// </summary>
        /// <returns>
        /// Welririx.Core.Result Object
        /// </returns>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            res += base.InitialLoad(); //<--!! Do not Remove !!!

            // The year box starts empty and the grid is loaded with the null-default year, meaning
            // no particular fiscal year is requested.
            if (res.IsSuccess)
                FiscalYear = NullDefault.IntDefault;
            if (res.IsSuccess)
                res += LoadAccountingPeriods(NullDefault.IntDefault, true);

            return res;
        }

        /// <summary>
        /// Gets the PageUrl of this VisualApplet.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/" + m_MANAGEFiscalYear; }
        }
        #endregion

        #region Client methods
        /// <summary>
        /// Opens the FiscalYear Add applet
        /// </summary>
        public Result OnClickAddFiscalYear()
        {
            Result res = Result.Success;

            // No arguments are passed; the add pop-up needs nothing from this screen, and its
            // close handler reloads the grid.
            res += CallChildApplet(m_FISCALYEAR_ADDApplet, new Welririx.UI.Web.Events.EventDelegate(OnCloseAddFiscalYearPopup), null);

            return res;
        }

        /// <summary>
        /// Handles working the FiscalYear Add Applet after it closes
        /// </summary>
        public Result OnCloseAddFiscalYearPopup(params object[] p_ArrInfo)
        {
            Result res = Result.Success;

            // After an add the grid is reloaded without a year filter and the buttons are
            // re-evaluated, since the first fiscal year may have just been created.
            res += LoadAccountingPeriods(NullDefault.IntDefault, true);
            if (res.IsSuccess)
                FiscalYear = NullDefault.IntDefault;

            return res;
        }

        /// <summary>
        /// Opens the FiscalYear Delete applet
        /// </summary>
        public Result OnClickDeleteFiscalYear()
        {
            Result res = Result.Success;

            // The delete pop-up also opens with no arguments; its close handler reloads the grid.
            res += CallChildApplet(m_FISCALYEAR_DELETEApplet, new Welririx.UI.Web.Events.EventDelegate(OnCloseDeleteFiscalYearPopup), null);

            return res;
        }

        /// <summary>
        /// Handles working the FiscalYear Delete Applet after it closes
        /// </summary>
        public Result OnCloseDeleteFiscalYearPopup(params object[] p_ArrInfo)
        {
            Result res = Result.Success;

            // After a delete the grid is reloaded without a year filter and the buttons are
            // re-evaluated, since the last year may have been removed and the grid may now be
            // empty.
            res += LoadAccountingPeriods(NullDefault.IntDefault, true);
            if (res.IsSuccess)
                FiscalYear = NullDefault.IntDefault;

            return res;
        }

        /// <summary>
        /// Loads accounting periods for selected fiscal year
        /// </summary>
        public Result OnClickLoadFiscalYear()
        {
            Result res = Result.Success;

            // An invalid year in the edit box stops the load entirely, so the grid keeps its
            // previous contents.
            if (ValidatePageControls())
            {
                // False leaves the button state untouched; an explicit load does not disable Load
                // or Delete even when it finds nothing.
                res += LoadAccountingPeriods(FiscalYear, false);
            }

            return res;
        }

        /// <summary>
        /// Opens the FiscalYear Select applet
        /// </summary>
        public Result OnClickSelectFiscalYear()
        {
            Result res = Result.Success;

            // The current year, possibly the null-default int, is handed to the select pop-up,
            // which stores it and uses it to load its list.
            res += CallChildApplet(m_FISCALYEAR_SELECTApplet, new Welririx.UI.Web.Events.EventDelegate(OnCloseSelectFiscalYearPopup), new object[] { this.FiscalYear });

            return res;
        }

        /// <summary>
        /// Handles working the FiscalYear Select Applet after it closes
        /// </summary>
        public Result OnCloseSelectFiscalYearPopup(params object[] p_objGridState)
        {
            Result res = Result.Success;

            // The pop-up closes with its grid state as the first argument; any other shape, or no
            // selection, leaves the year box unchanged.
            if (p_objGridState != null && p_objGridState.Length > 0 && p_objGridState[0] is GridState)
            {
                GridState gsFiscalYears = (GridState)p_objGridState[0];
                if (gsFiscalYears.SelectedRows.Count > 0)
                {
                    // Only the first selected row is used, and its "gcFiscalYear" cell must match
                    // the column name the select pop-up builds.
                    this.FiscalYear = Converter.CastToInt(gsFiscalYears.SelectedRows[0].Cells["gcFiscalYear"].Value);
                }
            }

            return res;
        }
        #endregion Client methods

        #region Internal methods
        /// <summary>
        /// Binds the accounting periods data to the grid.
        /// </summary>
        /// <param name="p_dtAccountingPeriods">Accounting periods data</param>
        private Result BindAccountingPeriods(DataTable p_dtAccountingPeriods)
        {
            Result res = Result.Success;

            Grid grdAccountingPeriods = (Grid)FindControl(m_ACCOUNTINGPERIODGrid);
            // A missing grid is reported as an error result instead of throwing, so the caller's
            // chain stops at the next IsSuccess check.
            if (grdAccountingPeriods != null)
                res += grdAccountingPeriods.AddData(p_dtAccountingPeriods);
            else
                res += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to get AccountingPeriods grid in BindAccountingPeriods().");

            return res;
        }

        /// <summary>
        /// Displays the validation message.
        /// </summary>
        /// <param name="p_strMsgID">Message ID from resource</param>
        /// <param name="p_iFiscalYear">Fiscal year shown in the message</param>
        /// <param name="p_strControlID">Control ID</param>
        private Result DisplayMessage(string p_strMsgID, int p_iFiscalYear, string p_strControlID)
        {
            Result res = Result.Success;
            string strMsg = NullDefault.StringDefault;

            // The loaded text is a format string whose {0} receives the fiscal year, e.g. a
            // message ending "{0}" with year 2015 ends in "2015".
            res += ServerApplication.Strings.LoadLocalString(ref strMsg, this, p_strMsgID);
            // Formatting is skipped for an empty message so an empty resource does not reach
            // string.Format.
            if (strMsg != NullDefault.StringDefault && strMsg.Length > 0)
                strMsg = string.Format(strMsg, p_iFiscalYear);

            if (res.IsSuccess)
            {
                // The null-default string as control ID means a message box; any other ID attaches
                // the message to that control as a validation message.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                    res += OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxType.Information);
                else
                    res += this.Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strMsg));
            }
            else
                res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");

            return res;
        }

        /// <summary>
        /// Enable or disable the Load and Delete button.
        /// </summary>
        /// <param name="p_bDisable">True or False</param>
        private Result EnableDisableLoadAndDeleteButton(bool p_bDisable)
        {
            Result res = Result.Success;

            // Both buttons always get the same state, because Load and Delete only make sense when
            // periods exist.
            res += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_LOADButton, p_bDisable));
            res += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_DELETEButton, p_bDisable));

            return res;
        }

        /// <summary>
        /// Load FiscalYear for given Fiscal Year.
        /// </summary>
        /// <param name="p_iFiscalYear">FiscalYear value</param>
        /// <param name="p_bValidateLoadButton">To enable or disable load button</param>
        private Result LoadAccountingPeriods(int p_iFiscalYear, bool p_bValidateLoadButton)
        {
            Result res = Result.Success;

            IAccountingPeriodCollection coll = NewComponent(m_ACCOUNTINGPERIODSMoniker, CurrentUser)
                as IAccountingPeriodCollection;
            if (coll != null)
            {
                DataSetPager dsAccountingPeriods = null;
                // The pager is filled by the collection; with the null-default year it is asked
                // for periods without a specific year.
                res += coll.LoadAccountPeriods(p_iFiscalYear, ref dsAccountingPeriods);

                if (res.IsSuccess)
                {
                    // A specific year that returns no rows is reported on the year box and the
                    // grid is left as it was.
                    if (p_iFiscalYear != NullDefault.IntDefault && dsAccountingPeriods.Tables[0].Rows.Count < 1)
                    {
                        res += DisplayMessage("INVALIDFiscalYearForDate", p_iFiscalYear, m_FISCALYEAREditBox);
                    }
                    else
                    {
                        bool bDateAfterFiscalYear = false;
                        if (p_iFiscalYear != NullDefault.IntDefault && dsAccountingPeriods.Tables[0].Rows.Count > 0)
                        {
                            // The first row's fiscal year is compared with the requested one; a
                            // request earlier than it is rejected with that year in the message,
                            // e.g. asking for 2010 when the first row is 2012 names 2012.
                            int iFY = ServerApplication.GetInt(dsAccountingPeriods.Tables[0].Rows[0]["FISCALYEAR"]);

                            if (p_iFiscalYear < iFY)
                            {
                                res += DisplayMessage("INVALIDFiscalYearAfterDate", iFY, m_FISCALYEAREditBox);
                                bDateAfterFiscalYear = true;
                            }
                        }

                        // The grid is only swapped in and rebound when the requested year passed
                        // the check above.
                        if (!bDateAfterFiscalYear)
                        {
                            DataTable dtAccountingPeriods = null;

                            // The raw rows are reshaped into the grid's own column names before
                            // binding.
                            res += ProcessAccountingPeriods(dsAccountingPeriods, out dtAccountingPeriods);

                            if (res.IsSuccess)
                            {
                                // The list view is placed into the container before binding so the
                                // grid being bound exists in the page.
                                res += SwapAccountingPeriods();
                            }

                            if (res.IsSuccess)
                            {
                                res += BindAccountingPeriods(dtAccountingPeriods);
                            }
                        }
                    }

                    if (res.IsSuccess)
                    {
                        if (p_bValidateLoadButton)
                        {
                            // With no periods at all, Load and Delete are disabled; any row
                            // enables them.
                            if (dsAccountingPeriods.Tables[0].Rows.Count > 0)
                                res += EnableDisableLoadAndDeleteButton(false);
                            else
                                res += EnableDisableLoadAndDeleteButton(true);
                        }
                    }
                }
                else
                    res += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load AccountingPeriodCollection component in LoadAccountingPeriods().");
            }
            else
                res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create AccountingPeriodCollection component from the complist in LoadAccountingPeriods().");

            return res;
        }

        /// <summary>
        /// Formats accounting periods display
        /// </summary>
        /// <param name="p_dsAccountingPeriods">DataSetPager of accounting periods data</param>
        /// <param name="p_dtAccountingPeriods">DataTable of accounting periods data</param>
        private Result ProcessAccountingPeriods(DataSetPager p_dsAccountingPeriods, out DataTable p_dtAccountingPeriods)
        {
            Result res = Result.Success;

            p_dtAccountingPeriods = new DataTable();
            p_dtAccountingPeriods.Columns.Add(new DataColumn("gcAccountingPeriodKey", typeof(string)));
            p_dtAccountingPeriods.Columns.Add(new DataColumn("gcFiscalYear", typeof(string)));
            p_dtAccountingPeriods.Columns.Add(new DataColumn("gcFiscalYearStartDate", typeof(string)));
            p_dtAccountingPeriods.Columns.Add(new DataColumn("gcAccountingPeriodStartDate", typeof(string)));
            p_dtAccountingPeriods.Columns.Add(new DataColumn("gcAccountingPeriod", typeof(string)));

            try
            {
                foreach (DataRow row in p_dsAccountingPeriods.Tables[0].Rows)
                {
                    // Both start dates go through a string and back so any stored form that
                    // DateTime.Parse accepts is read; an unparsable value lands in the catch
                    // below.
                    DateTime dtmSTARTDATE = DateTime.Parse(Converter.CastToString(row["STARTDATE"]));
                    // Dates are cut to short date strings, dropping the time, and go into the
                    // grid's text columns as they are.
                    string strSTARTDATE = dtmSTARTDATE.ToShortDateString();

                    DateTime dtmSTARTDATE1 = DateTime.Parse(Converter.CastToString(row["STARTDATE1"]));
                    string strSTARTDATE1 = dtmSTARTDATE1.ToShortDateString();

                    p_dtAccountingPeriods.Rows.Add(new object[] { Converter.CastToString(row["ACCOUNTINGPERIODKEY"]), 
                                                                Converter.CastToString(row["FISCALYEAR"]),
                                                                strSTARTDATE,
                                                                strSTARTDATE1,
                                                                Converter.CastToString(row["PERIOD"]).PadLeft(2, '0')});
                }
                // AcceptChanges marks every row as unchanged, so the grid receives the rows as
                // loaded data rather than pending additions.
                p_dtAccountingPeriods.AcceptChanges();
            }
            catch (Exception e)
            {
                // Any failure while reshaping returns an error result with the exception text; the
                // partly filled table is still handed back through the out parameter.
                res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, Converter.CastToString(e));
            }

            return res;
        }

        /// <summary>
        /// Sets the child control to show the accounting periods.
        /// </summary>
        private Result SwapAccountingPeriods()
        {
            Result res = Result.Success;

            // The list user control is shown inside the container each time periods are bound.
            res += SwapView(m_ACCOUNTINGPERIODUserControlContainer, this.PagePath + "/" + m_LISTFiscalYear);

            return res;
        }
        #endregion Internal methods
    }
}
