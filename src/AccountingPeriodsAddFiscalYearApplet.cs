/*
 * Runs the add-fiscal-years flow as two steps in a modal window. InitView loads the fiscal-year
 * collection, saves in state whether any year exists, and opens either the initial page or the
 * subsequent page; for the subsequent page it also moves the template one year past the last year.
 * InitialLoad then fills the open page: a year list for the initial case, or year and start-date
 * boxes for the subsequent case. The click handler builds new years from one template FiscalYear,
 * kept in CompList under m_FISCALYEAR, saves them in one call and closes the view.
 * CleanUpStateSettings clears the two state values these steps share.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Resources;
using Welririx.Core.ServerApplication;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Grid;

namespace Welririx.Resources
{
	/// <summary>
	/// Summary description for AccountingPeriodsAddFiscalYearApplet.
	/// </summary>

	public class AccountingPeriodsAddFiscalYearApplet:ChildVisualApplet
	{
		#region Constants.  No action required.
        //Component Monikers
        private const string m_FISCALYEARMoniker = "Welririx.Resources.FiscalYear";
        /// <summary>
        /// Moniker of the collection component. It loads the existing fiscal years in
        /// OpenAddFiscalYearPopup and saves the new ones through AddFiscalYearsAndAccountPeriods.
        /// </summary>
        private const string m_FISCALYEARSMoniker = "Welririx.Resources.FiscalYearCollection";
        
        //Collection Object names    
        private const string m_FISCALYEAR = "FiscalYear";
        /// <summary>
        /// State key for a bool set in OpenAddFiscalYearPopup: true when the loaded collection has
        /// at least one year. InitialLoad and the click handler branch on it, and the click handler
        /// reports a failure when it is missing.
        /// </summary>
        private const string m_SVFiscalYearExists = "FiscalYearExists";
        /// <summary>
        /// State key for entry 0 of the loaded collection. It is saved only on the subsequent-year
        /// path. InitialLoad shows its year, and BuildFiscalYears counts backwards from it when it
        /// creates past years.
        /// </summary>
        private const string m_SVFiscalYearStart = "FiscalYearStart";

		//Add Initial Fiscal Year Page
		private const string m_ADD_InitialFiscalYear = "AccountingPeriodsAddInitialFiscalYear.aspx";
		private const string m_ADD_InitialFiscalYear_TITLE = "Add Years and Periods";
		/// <summary>
		/// Width and height of the initial page's modal window, passed straight to OpenModalWindow.
		/// </summary>
		private const int m_ADD_InitialFiscalYear_WIDTH = 425;
		private const int m_ADD_InitialFiscalYear_HEIGHT = 400;
		
		//Add Subsequent Fiscal Year Page
		private const string m_ADD_SubsequentFiscalYear = "AccountingPeriodsAddSubsequentFiscalYear.aspx";
		private const string m_ADD_SubsequentFiscalYear_TITLE = "Add Years and Periods";
		/// <summary>
		/// Same sizing for the subsequent page's modal window.
		/// </summary>
		private const int m_ADD_SubsequentFiscalYear_WIDTH = 435;
		private const int m_ADD_SubsequentFiscalYear_HEIGHT = 350;
		
		//Control ID names applicable to 
        private const string m_FISCALYEARSTARTDATEEditBox = "ebFiscalYearStartDate";
		/// <summary>
		/// IDs used with GetControlValueContaining or FindControl. The properties in the next
		/// region return a sentinel when a lookup yields null.
		/// </summary>
		private const string m_MONTHDropDownBox = "ddbMonth";
        private const string m_YEARDropDownBox = "ddbYear";
		private const string m_PERIODYEARRadioButtonArray = "rbaPeriodsYear";
		private const string m_TYPEDropDownBox = "ddbType";
		private const string m_YEARSTOCREATEDropDownBox = "ddbYearsToCreate";
        private const string m_FISCALYEARENDDATEEditBox = "ebFiscalYearEndDate";
		/// <summary>
		/// BuildFiscalYears upper-cases this drop-down's value. When it reads PAST, the year count
		/// turns negative, so the new years are created before the saved first year.
		/// </summary>
		private const string m_YEARTYPEDropDownBox = "ddbYearType";

		#endregion

		#region Properties.  No action required.
		/// <summary>
		/// Returns the selected month, or the NullDefault.IntDefault sentinel when the drop-down
		/// has no value. AddInitialFiscalYear treats that sentinel as missing input.
		/// </summary>
		private int Month
		{
			get
			{
				if( GetControlValueContaining( m_MONTHDropDownBox ) == null )
					return NullDefault.IntDefault;
				else
					return Converter.CastToInt( GetControlValueContaining( m_MONTHDropDownBox ) );
			}
        }

        /// <summary>
        /// Same pattern as Month, for the start year. LoadYears fills the list it reads.
        /// </summary>
        private int Year
        {
            get
            {
                if ( GetControlValueContaining( m_YEARDropDownBox ) == null )
                    return NullDefault.IntDefault;
                else
                    return Converter.CastToInt( GetControlValueContaining( m_YEARDropDownBox ) );
            }
        }

		/// <summary>
		/// Chooses which calendar year names a fiscal year that does not start in January. First
		/// uses the year it starts in, and Last uses the following year (see AddInitialFiscalYear).
		/// None stands for no selection.
		/// </summary>
		public enum PeriodYearType
		{
			Last,
			First,
			None
		}

		/// <summary>
		/// Enum.Parse matches the radio value by member name, so text other than Last, First or
		/// None throws. The only caller reads this inside a try block.
		/// </summary>
		private PeriodYearType PeriodYear
		{
			get
			{
				if( GetControlValueContaining( m_PERIODYEARRadioButtonArray ) == null )
					return PeriodYearType.None;
				else
				{
					string strValue = Converter.CastToString( GetControlValueContaining( m_PERIODYEARRadioButtonArray ) );
					return ( PeriodYearType ) Enum.Parse( typeof(PeriodYearType), strValue );
				}
			}
		}

		/// <summary>
		/// A null control value maps to Undefined, which the click handler rejects with a
		/// validation message. Any other text must match an AccountingPeriodType member name, or
		/// Enum.Parse throws.
		/// </summary>
		private AccountingPeriodType PeriodType
		{
			get
			{
				if( GetControlValueContaining( m_TYPEDropDownBox ) == null )
					return AccountingPeriodType.Undefined;
				else
				{

					string strValue = Converter.CastToString( GetControlValueContaining( m_TYPEDropDownBox ) );
					return ( AccountingPeriodType ) Enum.Parse( typeof(AccountingPeriodType), strValue );
				}
			}
		}

        /// <summary>
        /// Number of years to build. BuildFiscalYears negates it for the past direction and reports
        /// the sentinel as a failure.
        /// </summary>
        private int YearsToCreate
        {
            get
            {
                if ( GetControlValueContaining( m_YEARSTOCREATEDropDownBox ) == null )
                    return NullDefault.IntDefault;
                else
                    return Converter.CastToInt( GetControlValueContaining( m_YEARSTOCREATEDropDownBox ) );
            }
        }
        
		#endregion

		#region InitComponents.  No action required.
        public AccountingPeriodsAddFiscalYearApplet()
        {
        }
		#endregion
        
		#region SetDefaultValues.  No action required.
		/// <summary>
        /// Initializes new components, if any.
        /// </summary>
        /// <returns>A <c>Success</c> if all operations processed successfully;
        /// otherwise, a <c>Failure</c> with any Errors that have occured during data setup.</returns>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			// The base defaults run first, and the template component is created only when they
			// succeed.
			result += base.SetDefaultValues();

            if(result.IsSuccess)
            {
                // Creates the template FiscalYear and registers it under m_FISCALYEAR, the ID that
                // LoadFiscalYearAndStartDate, InitialLoad, LoadStartDate and the click handler
                // look up. If NewComponent yields null, nothing is registered and those lookups
                // get null.
                IFiscalYear objFiscalYear = NewComponent( m_FISCALYEARMoniker, CurrentUser ) as IFiscalYear;
                if( objFiscalYear != null )
                {
                    CompList.Add( objFiscalYear, m_FISCALYEAR );
                }
            }
			return result;
		}
		#endregion
		
		#region Cleanup State Settings.  No action required.
		/// <summary>
		/// Allows Applet to clean up state settings before leaving
		/// the page from a non-postback action.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			//Clear all state information
			base.CleanUpStateSettings();
            // remove the FiscalYearExists state
            ClearStateValue( m_SVFiscalYearExists );
			// remove the FiscalYearStart state
            ClearStateValue( m_SVFiscalYearStart );
		}
		#endregion

		#region Init View.  No action required for Accounting code tables.
		/// <summary>
		/// Determines flow.
		/// </summary>
		/// <returns>A <c>Result</c> value indicating the results
		/// of the method.</returns>
		public override Result InitView()
		{
			Result result = Result.Success;

            // OpenAddFiscalYearPopup makes every flow decision, and its result is passed on
            // unchanged.
            result += OpenAddFiscalYearPopup();

			return result;
		}
		#endregion
		
		#region Initial Load.  No action required for Accounting code tables.
		/// <summary>
		/// Loads initial page contents.
		/// </summary>
		/// <returns>A <c>Result</c> value indicating the results
		/// of the method.</returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

            // OpenAddFiscalYearPopup sets this value. When it is absent, neither branch runs and
            // only the base load takes place.
            object oFiscalYearExists = GetStateValue( m_SVFiscalYearExists );

            if( oFiscalYearExists != null )
            {
                // Subsequent-year page: show the range of years that already exist and the start
                // date of the year to be added.
                if ( ( bool ) oFiscalYearExists )
                {
                    // Each box is optional here: when FindControl returns null, that step is
                    // skipped.
                    EditBox objEditBox = (EditBox)FindControl( "ebFiscalYearStart" );

                    if( objEditBox != null )
                    {
                        // The saved first entry of the loaded collection supplies the start of the
                        // existing range. It was saved on this same true path.
                        IFiscalYear objFiscalYear = ( IFiscalYear ) GetStateValue( m_SVFiscalYearStart );
                        objEditBox.Text = objFiscalYear.FiscalYear.ToString();
                    }

                    objEditBox = ( EditBox ) FindControl( "ebFiscalYearEnd" );

                    if( objEditBox != null )
                    {
                        // LoadFiscalYearAndStartDate moved the template one year past the last
                        // loaded year, so subtracting one gives that year back. For example, a
                        // last year of 2020 makes the template 2021, and this box shows 2020.
                        IFiscalYear objFiscalYear = CompList.GetByID( m_FISCALYEAR ) as IFiscalYear;
                        objEditBox.Text = ( objFiscalYear.FiscalYear - 1 ).ToString();
                    }

                    if( result.IsSuccess )
                    {
				        // Runs only if no earlier step failed. It shows the template's start date,
				        // which is the date the first new year will begin.
				        result += LoadStartDate();
                    }
                }
                else
                {
                    if( result.IsSuccess )
                    {
                        // Initial page: no year exists yet, so the year drop-down needs its list
                        // of choices.
                        result += LoadYears();
                    }
                }
            }

			return result;
		}
		#endregion

        #region Handlers.
        public Result OnClickAddFiscalYearAndAccountingPeriods()
        {
            Result result = Result.Success;

            // When page validation fails, nothing is done and the result stays Success.
            if( ValidatePageControls() )
            {
                object oFiscalYearExists = GetStateValue( m_SVFiscalYearExists );

                if( oFiscalYearExists != null )
                {
                    // Decides below whether the template must first be filled from the month and
                    // year drop-downs (false) or already holds the next year (true).
                    bool bFiscalYearExists = ( bool ) oFiscalYearExists;

                    IFiscalYear objFiscalYear = CompList.GetByID( m_FISCALYEAR ) as IFiscalYear;

                    // Both null checks run before the code stops. Either error, or both, can land
                    // in the result, and the work goes on only while the result is still a
                    // success.
                    if( objFiscalYear == null )
                    {
                        result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to get FiscalYear component from the complist in OnClickAddFiscalYearAndAccountingPeriods()." );
                    }

                    IFiscalYearCollection objFiscalYears = NewComponent( m_FISCALYEARSMoniker, CurrentUser ) as IFiscalYearCollection;

                    if( objFiscalYears == null )
                    {
                        result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYearCollection component in OnClickAddFiscalYearAndAccountingPeriods()." );
                    }

                    if( result.IsSuccess )
                    {
                        // The period type is written onto the template before any copies are made,
                        // so the copies BuildFiscalYears makes start from a template that already
                        // has it.
                        objFiscalYear.PeriodType = PeriodType;

                        if( objFiscalYear.PeriodType != AccountingPeriodType.Undefined )
                        {
                            if( ! bFiscalYearExists )
                            {
                                // Needed only on the initial path. On the subsequent path,
                                // LoadFiscalYearAndStartDate has already set the template's year
                                // and start date.
                                result += AddInitialFiscalYear( ref objFiscalYear );
                            }

                            if( result.IsSuccess )
                            {
                                result += BuildFiscalYears( ref objFiscalYears, ref objFiscalYear );
                            }
    			        
                            if( result.IsSuccess)
                            {
                                // An empty collection is reported as a failure, and the window
                                // stays open. This happens for example with zero years to create,
                                // or with a past request that has no saved first year.
                                if( objFiscalYears.Count > 0 )
                                {
                                    // All new years and their accounting periods are saved through
                                    // the collection in one call, and the view closes only if that
                                    // call succeeds.
                                    result += objFiscalYears.AddFiscalYearsAndAccountPeriods();

                                    if( result.IsSuccess)
                                    {
                                        result += CloseModalView();
                                    }
                                }
                                else
                                {
                                    result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to build FiscalYearCollection in OnClickAddFiscalYearAndAccountingPeriods()." );
                                }
                            }
                        }
                        else
                        {
                            // The invalid type is shown as a message next to the type drop-down
                            // instead of as an error result, and the window stays open.
                            result += DisplayMessage( "INVALIDPeriodType", m_TYPEDropDownBox );
                        }
                    }
                }
                else
                {
                    // Reached when the exists flag is not in state, so the handler cannot tell
                    // which path applies.
                    result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to get session value in OnClickAddFiscalYearAndAccountingPeriods()." );
                }
            }

            return result;
        }
		#endregion

        #region Private Functions, Math related.
		/// <summary>
		/// Fills the template from the month and year drop-downs. The start date is day 1 of that
		/// month, and the fiscal year number depends on the month and the PeriodYear choice. For
		/// example, month 7 of 2020 with Last gives fiscal year 2021, and with First gives 2020.
		/// Month 1 takes the drop-down year directly.
		/// </summary>
		private Result AddInitialFiscalYear( ref IFiscalYear p_objFiscalYear )
		{
			Result result = Result.Success;

			// Both values must be present. A sentinel in either one fails the step without
			// touching the template.
			if( ( Month != NullDefault.IntDefault ) && ( Year != NullDefault.IntDefault ) )
			{
				try
				{
					// The DateTime constructor throws for a month outside 1 to 12 or a year it
					// cannot represent. The catch below turns that into a failure result.
					DateTime dtStartDate = new DateTime( Year, Month, 1 );
					// The start date is set before the PeriodYear check, so it stays on the
					// template even when that check fails.
					p_objFiscalYear.StartDate = dtStartDate;
					// A year starting in January lines up with the calendar year, so no PeriodYear
					// choice is needed.
					if( Month > 1 )
					{
						if( PeriodYear == PeriodYearType.First )
						{
							p_objFiscalYear.FiscalYear = Year;
						}
						else if( PeriodYear == PeriodYearType.Last )
						{
							p_objFiscalYear.FiscalYear = Year + 1;
						}
						else
						{
							// None, meaning no radio selection, cannot decide the year number.
							result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to get the PeriodYear Type in AddInitialFiscalYear()." );
						}
					}
					else
					{
						p_objFiscalYear.FiscalYear = Year;
					}
				}
				catch( Exception e )
				{
					// Also catches an Enum.Parse exception from the PeriodYear property. The
					// exception text becomes the error message.
					result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, Converter.CastToString( e ) );
				}
			}
			else
			{
				result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to get the Month and Year in AddInitialFiscalYear()." );
			}
			
			return result;
		}

		/// <summary>
		/// Fills the collection with one copy of the template per year. It runs forward from the
		/// template's own year, or backward from the saved first year when the year type is PAST.
		/// It stops at the first failing step; years already added stay in the collection, but the
		/// caller saves nothing because the result has failed.
		/// </summary>
		private Result BuildFiscalYears( ref IFiscalYearCollection p_objFiscalYears, ref IFiscalYear p_objFiscalYear )
        {
            Result result = Result.Success;

            if( YearsToCreate != NullDefault.IntDefault )
            {
				//Sometimes we need to default create accounting periods for the Past
				//Get Control here and then change the YearsToCreate value if needed.
                int iYearsToCreate = YearsToCreate;
				object oYearType = GetControlValueContaining( m_YEARTYPEDropDownBox );
				// For example, 3 years with PAST becomes -3.
				if( oYearType != null && oYearType.ToString().ToUpper() == "PAST" )
				{
					iYearsToCreate = iYearsToCreate * -1;
				}

                // A count of zero matches neither branch and leaves the collection empty.
                if( iYearsToCreate > 0 )
                {
                    for( int iIndex = 0; iIndex < iYearsToCreate; iIndex++ )
                    {
                        IFiscalYear objFiscalYear = NewComponent( m_FISCALYEARMoniker, CurrentUser ) as IFiscalYear;

                        if( objFiscalYear != null )
                        {
                            // Each year starts as a CopyFrom of the template, then gets its own
                            // year number and start date.
                            result += objFiscalYear.CopyFrom( p_objFiscalYear );

                            // Index 0 keeps the template's year. For example, a template of 2021
                            // starting in month 7 of 2020 with 3 years gives 2021, 2022 and 2023,
                            // each start date one year after the previous one.
                            if( iIndex > 0 )
                            {
                                // go to the next year
                                objFiscalYear.FiscalYear = p_objFiscalYear.FiscalYear + iIndex;
                                objFiscalYear.StartDate = p_objFiscalYear.StartDate.AddYears( iIndex );
                            }

                            result += p_objFiscalYears.Add( objFiscalYear );
                        }
                        else
                        {
                            result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYear component in BuildFiscalYears()." );
                        }
    					
                        // Results accumulate, so any earlier failure ends the loop.
                        if( ! result.IsSuccess )
                        {
                            break;
                        }
                    }
                }
                else if ( iYearsToCreate < 0 )
                {
                    // Past years count back from the first loaded year saved on the subsequent
                    // path. If that state is missing or is not an IFiscalYear, nothing is added,
                    // and the caller reports an empty collection.
                    object oFiscalYearStart = GetStateValue( m_SVFiscalYearStart );
                    if ( oFiscalYearStart != null && oFiscalYearStart is IFiscalYear )
					{
						IFiscalYear objFiscalYearStart = ( IFiscalYear ) oFiscalYearStart;
						// Runs from the negative count up to -1, so the years are added oldest
						// first. For example, a saved first year of 2015 with -2 gives 2013 and
						// then 2014, each start date moved back by the same number of years.
						for( int iIndex = iYearsToCreate; iIndex < 0; iIndex++ )
						{
							IFiscalYear objFiscalYear = NewComponent( m_FISCALYEARMoniker, CurrentUser ) as IFiscalYear;

							if( objFiscalYear != null )
							{
								// The template supplies every value except the year and start
								// date, which are taken from the saved first year.
								result += objFiscalYear.CopyFrom( p_objFiscalYear );

								if( iIndex < 0 )
								{
									// go to the last year
									objFiscalYear.FiscalYear = objFiscalYearStart.FiscalYear + iIndex;
									objFiscalYear.StartDate = objFiscalYearStart.StartDate.AddYears( iIndex );
								}

								result += p_objFiscalYears.Add( objFiscalYear );
							}
							else
							{
								result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYear component in BuildFiscalYears()." );
							}
    					
							if( ! result.IsSuccess )
							{
								break;
							}
						}

					}
                }
            }
            else
            {
                // A missing count is a failure even when the year type is set.
                result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to get the Years to Create in BuildFiscalYears()." );
            }

			return result;
        }
        #endregion

		#region Private Functions.  No action required for Accounting code tables.
		/// <summary>
		/// Displays message using server messages file.
		/// </summary>
        /// <param name="p_strMsgID">
        /// 	Message ID to get from resource.
        /// </param>
        /// <param name="p_strControlID">
        /// 	Control ID to display error message next to.
        /// 	If an empty string is passed, the message displays
        /// 	as a popup message box.
        /// </param>
        /// <returns>
        /// 	A <c>Result</c> value indicating the results
		/// 	of the method.
        /// </returns>
        private Result DisplayMessage( string p_strMsgID, string p_strControlID )
		{
			// Loads the localized text for the message ID. If the load fails, an error is added
			// and nothing is shown.
			Result result = Result.Success;

            string strMessage = NullDefault.StringDefault;

			result += ServerApplication.Strings.LoadLocalString( ref strMessage, this, p_strMsgID );

            if( result.IsSuccess )
            {
                // The control-ID argument decides where the message goes. A value equal to
                // NullDefault.StringDefault opens an OK message box; any other value adds a
                // validation message beside that control.
                if( p_strControlID.Equals( NullDefault.StringDefault ) )
                {
                    result += OpenMessageBox( strMessage, CmdShowMessageBox.MessageBoxType.OK );
                }
                else
                {
                    result += Page.AddCommand( new CmdSetValidationMsg( p_strControlID, strMessage ) );
                }
            }
            else
            {
				result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage()." );
            }
            
			return result;
        }

        /// <summary>
        /// Moves the template one year past the given year and start date. For example, a last year
        /// of 2020 starting in month 7 of 2019 makes the template 2021, starting in month 7 of
        /// 2020.
        /// </summary>
        private Result LoadFiscalYearAndStartDate( int p_iFiscalYear, DateTime p_dtFiscalYearStartDate )
        {
            Result result = Result.Success;		

            IFiscalYear objFiscalYear = CompList.GetByID( m_FISCALYEAR ) as IFiscalYear;
            
            if( objFiscalYear != null )
            {   
                objFiscalYear.FiscalYear = p_iFiscalYear + 1;
                objFiscalYear.StartDate = p_dtFiscalYearStartDate.AddYears( 1 );
            }
            else
            {
                result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to get FiscalYear component from the complist in LoadFiscalYearAndStartDate()." );
            }  

            return result;
        }

        /// <summary>
        /// Writes the template's start date into the start-date box, using ToShortDateString and so
        /// the current culture's short format.
        /// </summary>
        private Result LoadStartDate()
        {
            Result result = Result.Success;		
			
            // Unlike the optional boxes in InitialLoad, a missing start-date box counts as an
            // error here.
            EditBox eb = ( EditBox ) FindControl( m_FISCALYEARSTARTDATEEditBox );

            if ( eb != null )
            {
                IFiscalYear objFiscalYear = CompList.GetByID( m_FISCALYEAR ) as IFiscalYear;
                
                if( objFiscalYear != null )
                {   
			        eb.Text = objFiscalYear.StartDate.ToShortDateString();
                }
                else
                {
                    result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to get FiscalYear component from the complist in LoadStartDate()." );
                }    
            }
            else
            {
                result += new Result( this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to get FiscalYear StartDate EditBox in LoadStartDate()." );
            }

            return result;
        }

        /// <summary>
        /// Fills the year drop-down with consecutive years around today's year. If the current year
        /// is Y, the items run from Y-50 through Y+50, 101 in all, each with the same text and
        /// value.
        /// </summary>
        private Result LoadYears()
        {
            Result result = Result.Success;		
			
            DropDownBox ddb = ( DropDownBox ) FindControl( m_YEARDropDownBox );

            if ( ddb != null )
            {
				//Description below is specific to back calculating our Year Value
				//Go back 50 years from today's date year.
				//Offer 100 years
                int iStartYear = System.DateTime.Today.Year;
                iStartYear = iStartYear - 50;

                for( int iIndex = iStartYear; iIndex <= ( iStartYear + 100 ); iIndex++ )
                {
                    ddb.AddItem( new DropDownItem( Converter.CastToString( iIndex ), Converter.CastToString( iIndex ), NullDefault.StringDefault ) );
                }
            }
            else
            {
                result += new Result( this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to get Year DropDownBox in LoadYears()." );
            }

            return result;
        }

        /// <summary>
        /// Loads fiscal years with the sentinel year argument and picks the page from the count.
        /// With at least one year, it records true, opens the subsequent page and, if that
        /// succeeds, prepares the template and the saved first year. With none, it records false
        /// and opens the initial page.
        /// </summary>
        private Result OpenAddFiscalYearPopup()
        {
            Result result = Result.Success;

            IFiscalYearCollection objFiscalYears = NewComponent( m_FISCALYEARSMoniker ) as IFiscalYearCollection;

            if( objFiscalYears != null )
            {                          
				result += objFiscalYears.LoadFiscalYears( NullDefault.IntDefault );

				if( result.IsSuccess )
				{
					if( objFiscalYears.Count > 0 )
					{
						// The flag is saved before the window opens, so it is in state even if
						// opening fails.
						SaveStateValue( m_SVFiscalYearExists, true );
                        result += OpenModalWindow(	PagePath + "/" + m_ADD_SubsequentFiscalYear, m_ADD_SubsequentFiscalYear_WIDTH, m_ADD_SubsequentFiscalYear_HEIGHT, m_ADD_SubsequentFiscalYear_TITLE );
					
                        if( result.IsSuccess )
                        {
                            // The last entry is used as the latest year, and the template is built
                            // from it. Entry 0 is the one saved as the first year.
                            int iFiscalYearLast = objFiscalYears[objFiscalYears.Count - 1].FiscalYear;
                            DateTime dtFiscalYearStartDate = objFiscalYears[objFiscalYears.Count - 1].StartDate;

                            SaveStateValue( m_SVFiscalYearStart, objFiscalYears[ 0 ] );
                            result += LoadFiscalYearAndStartDate( iFiscalYearLast, dtFiscalYearStartDate );
                        }
					}
					else
					{
						SaveStateValue( m_SVFiscalYearExists, false );
                        result += OpenModalWindow(	PagePath + "/" + m_ADD_InitialFiscalYear, m_ADD_InitialFiscalYear_WIDTH, m_ADD_InitialFiscalYear_HEIGHT, m_ADD_InitialFiscalYear_TITLE );
					}
				}
				else
				{
                    result += new Result( this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load AccountingPeriodCollection component in ValidatesFiscalYear()." );
				}
            }
            else
            {
                result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYearCollection component in ValidatesFiscalYear()." );
            }
            
			return result;
        }
		#endregion

		#region ResultCodes.  No action required for Accounting code tables.
		/// <summary>
		/// Contains list of ResultCodes specific to AccountingPeriodsAddFiscalYearApplet.
		/// </summary>
		public struct ResultCodesApplet
		{
            /// <summary>
			/// The variable of the component is not expected to be null.
            /// </summary>
            public const long NULLComponent = 0;

			/// <summary>
			/// The operation failed to load an applicable resource.
			/// </summary>
            public const long FAILEDLoad = 1;

			/// <summary>
			/// The operation failed to find applicable data.
			/// </summary>
            public const long NOTFOUNDData = 2;

			/// <summary>
			/// The operation failed to find applicable control on the page.
			/// </summary>
            public const long NOTFOUNDControl = 3;
			
			/// <summary>
			/// The operation failed to perform the correct function.
			/// </summary>
			public const long FAILEDOperation = 4;
		}
		#endregion
    }
}
