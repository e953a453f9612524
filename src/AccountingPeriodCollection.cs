using System;
using Mono.Data.Sqlite;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.Resources
{
	/// <summary>
	/// The accounting periods of the fiscal years.
	/// </summary>
	public interface IAccountingPeriodCollection
	{
		Result LoadAccountPeriods(int p_iFiscalYear, ref DataSetPager p_dsAccountingPeriods);
	}

	/// <summary>
	/// Reads the ACCOUNTINGPERIOD table.
	/// </summary>
	public class AccountingPeriodCollection : IAccountingPeriodCollection
	{
		/// <summary>Result codes of this component.</summary>
		public struct ResultCodes
		{
			public const long FAILEDLoad = 0L;
		}

		/// <summary>
		/// Loads the periods of the years from p_iFiscalYear on, by year and period; the
		/// null-default year, the lowest int, loads them all. STARTDATE is the year's start,
		/// STARTDATE1 the period's.
		/// </summary>
		public Result LoadAccountPeriods(int p_iFiscalYear, ref DataSetPager p_dsAccountingPeriods)
		{
			p_dsAccountingPeriods = new DataSetPager();
			try
			{
				using (SqliteConnection con = FiscalYearCollection.OpenConnection())
				using (SqliteDataAdapter adapter = new SqliteDataAdapter(FiscalYearCollection.NewCommand(con,
					"SELECT P.ACCOUNTINGPERIODKEY, F.FISCALYEAR, F.STARTDATE, P.STARTDATE AS STARTDATE1, P.PERIOD FROM ACCOUNTINGPERIOD P "
					+ "JOIN FISCALYEAR F ON F.FISCALYEARKEY = P.FISCALYEARKEY WHERE F.FISCALYEAR >= ? ORDER BY F.FISCALYEAR, P.PERIOD", p_iFiscalYear)))
				{
					adapter.Fill(p_dsAccountingPeriods);
				}
			}
			catch (Exception e)
			{
				return new Result(this, ResultCodes.FAILEDLoad, ResultSeverity.Error, Converter.CastToString(e));
			}
			return Result.Success;
		}
	}
}
