using System;
using Welririx.Core;

namespace Welririx.Resources
{
	/// <summary>
	/// How a fiscal year is cut into accounting periods: 12 periods a month apart, or 4 three
	/// months apart, from the year's start date.
	/// </summary>
	public enum AccountingPeriodType
	{
		Undefined,
		Monthly,
		Quarterly
	}

	/// <summary>
	/// A fiscal year: its number, start date and period type.
	/// </summary>
	public interface IFiscalYear
	{
		int FiscalYearKey { get; }
		int FiscalYear { get; set; }
		DateTime StartDate { get; set; }
		AccountingPeriodType PeriodType { get; set; }
		Result CopyFrom(IFiscalYear p_objFiscalYear);
	}

	/// <summary>
	/// A row of the FISCALYEAR table.
	/// </summary>
	public class FiscalYear : IFiscalYear
	{
		private int m_iFiscalYear;

		public int FiscalYearKey { get; set; }

		int IFiscalYear.FiscalYear
		{
			get { return m_iFiscalYear; }
			set { m_iFiscalYear = value; }
		}

		public DateTime StartDate { get; set; }

		public AccountingPeriodType PeriodType { get; set; }

		/// <summary>
		/// Copies everything but the key.
		/// </summary>
		public Result CopyFrom(IFiscalYear p_objFiscalYear)
		{
			m_iFiscalYear = p_objFiscalYear.FiscalYear;
			StartDate = p_objFiscalYear.StartDate;
			PeriodType = p_objFiscalYear.PeriodType;
			return Result.Success;
		}
	}
}
