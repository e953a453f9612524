using System;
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
	/// Summary description for AccountingPeriodsDeleteFiscalYearApplet.
	/// </summary>
	public class AccountingPeriodsDeleteFiscalYearApplet:ChildVisualApplet
	{
		#region Constants.  No action required.
        // Component Monikers
        private const string m_FISCALYEARSMoniker = "Welririx.Resources.FiscalYearCollection";

		// Page Information
		private const string m_FISCALYEAR_SELECTApplet = "Welririx.Resources.AccountingPeriodsSelectFiscalYearApplet";
	
        /// <summary>
        /// Popup page opened by InitView and returned by PageUrl.
        /// </summary>
        private const string m_DELETEFiscalYear = "AccountingPeriodsDeleteFiscalYear.aspx";

        private const string m_DELETEFiscalYear_TITLE = "Delete Accounting Periods";
		private const int m_DELETEFiscalYear_WIDTH = 420;
		private const int m_DELETEFiscalYear_HEIGHT = 250;

		// Control ID for the Fiscal Year EditBox
		private const string m_FISCALYEAREditBox = "ebFiscalYear";
		#endregion
		
		/// <summary>
        /// Gets the URL for the delete fiscal year page.  
        /// This hides all library application references.
        ///</summary>
        ///<value>URL of delete fiscal year page.</value>
        protected override string PageUrl
        {
            get { return PagePath + "/" + m_DELETEFiscalYear; }
        }

        /// <summary>
        /// Sets/Gets the Fiscal Year value.  The value is typed as an
		/// integer (Fisal Year value in the database).
        /// </summary>
        protected int FiscalYear
        {
			get
			{
				// A missing control reads as IntDefault, which the delete handler rejects.
				if( GetControlValueContaining( m_FISCALYEAREditBox ) == null )
					return NullDefault.IntDefault;
				else
					return Converter.CastToInt( GetControlValueContaining( m_FISCALYEAREditBox ) );
			}
			set
			{
				// IntDefault clears the edit box instead of writing the sentinel number into it.
				if(value != NullDefault.IntDefault)
				{
					SetControlValueContaining( m_FISCALYEAREditBox, value );
				}
				else
				{
                    // there is an issues with the SetCommandResults in InitialLoad
                    // not clearing out the value if they pass nothing.  so set it to empty here.
					EditBox eb = ( EditBox ) FindControl( m_FISCALYEAREditBox );
					if( eb != null )
					{
						eb.Text = NullDefault.StringDefault;
					}
					else
					{
						SetControlValueContaining( m_FISCALYEAREditBox, NullDefault.StringDefault );
					}
				}
			}
        }

		#region InitComponents.  No action required.
        public AccountingPeriodsDeleteFiscalYearApplet()
        {
        }
		#endregion
		
		#region Init View.  No action required.
		/// <summary>
		/// Determines flow.
		/// </summary>
		/// <returns>A <c>Result</c> value indicating the results
		/// of the method.</returns>
		public override Result InitView()
		{
			Result result = Result.Success;

			result += OpenModalWindow( PageUrl, m_DELETEFiscalYear_WIDTH, m_DELETEFiscalYear_HEIGHT, m_DELETEFiscalYear_TITLE );

			return result;
		} 
		#endregion
		
		#region Initial Load.  No action necessary.
		/// <summary>
		/// Loads initial page contents.
		/// </summary>
		/// <returns>A <c>Result</c> value indicating the results
		/// of the method.</returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

		    if ( result.IsSuccess )
		    {
				// set the fiscal year to show default text
				FiscalYear = NullDefault.IntDefault;
		    }

			return result;
		}
		#endregion
        
		#region Handlers.
		/// <summary>
		/// Event delegate for Delete Fiscal Year Buttons.
		/// </summary>
        public Result OnClickDeleteFiscalYearAndAccountingPeriods()
        {
			Result result = Result.Success;

			if( ValidatePageControls() )
			{
				IFiscalYearCollection objFiscalYears = NewComponent( m_FISCALYEARSMoniker, CurrentUser ) as IFiscalYearCollection;

				if( objFiscalYears != null )
				{				
					// Read once, so the checks and the delete all use the same value.
					int iFiscalYear = FiscalYear;

					if( iFiscalYear != NullDefault.IntDefault  )
					{
						// Loads the fiscal years that match the entered year; an empty result
						// means the year is unknown and is reported next to the field.
						result += objFiscalYears.LoadFiscalYears( iFiscalYear );

						if( result.IsSuccess )
						{
							if( objFiscalYears.Count > 0 )							
							{
								bool bBailout = false;
								// When the entered year is below the first loaded year, the delete
								// is refused and that year is named in the message.
								int iFiscalYearAfter = objFiscalYears[0].FiscalYear;

								if( iFiscalYear < iFiscalYearAfter )
								{
									result += DisplayMessage( "INVALIDFiscalYearAfterDate", iFiscalYearAfter, m_FISCALYEAREditBox );							
									bBailout = true;
								}
                        
								if( ! bBailout )
								{
									bool bReferenced = false;
									// bReferenced comes back true when other records still use the
									// year; the popup then stays open with a message.
									result += objFiscalYears.DeleteFiscalYearsAndAccountPeriods( iFiscalYear, ref bReferenced );

									if( result.IsSuccess )
									{
										if( ! bReferenced )
										{
											result += CloseModalView();
										}
										else
										{
											result += DisplayMessage( "REFERENCEDFiscalYear", NullDefault.IntDefault, NullDefault.StringDefault );
										}
									}
								}
							}
							else
							{
								result += DisplayMessage( "INVALIDFiscalYearForDate", iFiscalYear, m_FISCALYEAREditBox );
							}
						}
						else
						{
							result += new Result( this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load FiscalYearCollection in OnClickDeleteFiscalYearAndAccountingPeriods()." );
						}
					}
					else
					{
						result += new Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to get FiscalYear in OnClickDeleteFiscalYearAndAccountingPeriods()." );
					}
				}
				else
				{
					result += new Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create FiscalYearCollection component in OnClickDeleteFiscalYearAndAccountingPeriods()." );
				}
			}

			return result;
		}

        public Result OnClickSelectFiscalYear()        
        {
			Result result = Result.Success;

			// The current FiscalYear value is passed to the selection applet; the chosen row comes
			// back through OnCloseSelectFiscalYearPopup.
			result += CallChildApplet( m_FISCALYEAR_SELECTApplet,
									new EventDelegate( OnCloseSelectFiscalYearPopup ), 
									FiscalYear );

			return result;
		}

		/// <summary>
		/// This is called when ChildApplet closes.  GridState holds the result of the child
		/// grid.
		/// </summary>
		/// <param name="p_objGridState">Grid state of the child grid.</param>
		public Result OnCloseSelectFiscalYearPopup( params object[] p_objGridState)
		{
			Result result = Result.Success;
			// Closing without a GridState or with no selected row leaves FiscalYear unchanged.
			if(p_objGridState != null && p_objGridState.Length > 0 && p_objGridState[0] is GridState)
			{
				GridState state = (GridState) p_objGridState[0];
				if(state.SelectedRows.Count > 0)
				{
					// Only the first selected row is used, read from its gcFiscalYear cell.
					FiscalYear = Converter.CastToInt( state.SelectedRows[0].Cells["gcFiscalYear"].Value );
				}
			}

			return result;
		}
		#endregion

		#region Private Functions.
		/// <summary>
		/// Displays message using server messages file.
		/// </summary>
        /// <param name="p_strMsgID">
        /// 	Message ID to get from resource.
        /// </param>
		/// <param name="p_iFiscalYear">
		/// 	FiscalYear to put into the Message ID.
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
        private Result DisplayMessage( string p_strMsgID, int p_iFiscalYear, string p_strControlID )
		{
			Result result = Result.Success;

            string strMessage = NullDefault.StringDefault;

			result += ServerApplication.Strings.LoadLocalString( ref strMessage, this, p_strMsgID );

            if( result.IsSuccess )
            {
				// Replace the {0} in the message with the fiscal year.
				if( strMessage != NullDefault.StringDefault && strMessage.Length > 0 )
				{
					strMessage = String.Format( strMessage, p_iFiscalYear );
				}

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
		#endregion

		#region ResultCodes.  No action required for Accounting code tables.
		/// <summary>
		/// Contains list of ResultCodes specific to AccountingPeriodsDeleteFiscalYearApplet.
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
			/// The operation failed to perform the correct function.
			/// </summary>
			public const long FAILEDOperation = 2;
		}
		#endregion
    }
}
