using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Mono.Data.Sqlite;
using Welririx.Core;

namespace Welririx.Resources
{
	/// <summary>
	/// Fiscal years, ascending by year.
	/// </summary>
	public interface IFiscalYearCollection : IEnumerable
	{
		int Count { get; }
		IFiscalYear this[int p_iIndex] { get; }
		Result LoadFiscalYears(int p_iFiscalYear);
		Result Add(IFiscalYear p_objFiscalYear);
		Result AddFiscalYearsAndAccountPeriods();
		Result DeleteFiscalYearsAndAccountPeriods(int p_iFiscalYear, ref bool p_bReferenced);
	}

	/// <summary>
	/// Reads and writes the FISCALYEAR table and the accounting periods of each year.
	/// </summary>
	public class FiscalYearCollection : IFiscalYearCollection
	{
		/// <summary>Result codes of this component.</summary>
		public struct ResultCodes
		{
			public const long FAILEDLoad = 0L;
			public const long FAILEDOperation = 1L;
		}

		private const string m_DATEFormat = "yyyy-MM-dd";

		private readonly List<IFiscalYear> m_FiscalYears = new List<IFiscalYear>();

		public int Count
		{
			get { return m_FiscalYears.Count; }
		}

		public IFiscalYear this[int p_iIndex]
		{
			get { return m_FiscalYears[p_iIndex]; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_FiscalYears.GetEnumerator();
		}

		public Result Add(IFiscalYear p_objFiscalYear)
		{
			m_FiscalYears.Add(p_objFiscalYear);
			return Result.Success;
		}

		/// <summary>
		/// Loads the years from p_iFiscalYear on; the null-default year, the lowest int, loads
		/// them all.
		/// </summary>
		public Result LoadFiscalYears(int p_iFiscalYear)
		{
			try
			{
				using (SqliteConnection con = OpenConnection())
				using (SqliteDataReader reader = NewCommand(con, "SELECT FISCALYEARKEY, FISCALYEAR, STARTDATE, PERIODTYPE FROM FISCALYEAR WHERE FISCALYEAR >= ? ORDER BY FISCALYEAR", p_iFiscalYear).ExecuteReader())
				{
					while (reader.Read())
					{
						IFiscalYear objFiscalYear = new FiscalYear { FiscalYearKey = reader.GetInt32(0), StartDate = DateTime.ParseExact(reader.GetString(2), m_DATEFormat, CultureInfo.InvariantCulture),
							PeriodType = (AccountingPeriodType)Enum.Parse(typeof(AccountingPeriodType), reader.GetString(3)) };
						objFiscalYear.FiscalYear = reader.GetInt32(1);
						m_FiscalYears.Add(objFiscalYear);
					}
				}
			}
			catch (Exception e)
			{
				return new Result(this, ResultCodes.FAILEDLoad, ResultSeverity.Error, Converter.CastToString(e));
			}
			return Result.Success;
		}

		/// <summary>
		/// Writes each year of the collection with its periods, in one transaction.
		/// </summary>
		public Result AddFiscalYearsAndAccountPeriods()
		{
			try
			{
				using (SqliteConnection con = OpenConnection())
				using (SqliteTransaction tran = con.BeginTransaction())
				{
					foreach (IFiscalYear objFiscalYear in m_FiscalYears)
					{
						object objKey = NewCommand(con, "INSERT INTO FISCALYEAR (FISCALYEAR, STARTDATE, PERIODTYPE) VALUES (?, ?, ?); SELECT last_insert_rowid();",
							objFiscalYear.FiscalYear, objFiscalYear.StartDate.ToString(m_DATEFormat, CultureInfo.InvariantCulture), objFiscalYear.PeriodType.ToString()).ExecuteScalar();
						int iPeriods = objFiscalYear.PeriodType == AccountingPeriodType.Quarterly ? 4 : 12;
						for (int iPeriod = 0; iPeriod < iPeriods; iPeriod++)
							NewCommand(con, "INSERT INTO ACCOUNTINGPERIOD (FISCALYEARKEY, PERIOD, STARTDATE) VALUES (?, ?, ?)", objKey, iPeriod + 1,
								objFiscalYear.StartDate.AddMonths(iPeriod * 12 / iPeriods).ToString(m_DATEFormat, CultureInfo.InvariantCulture)).ExecuteNonQuery();
					}
					tran.Commit();
				}
			}
			catch (Exception e)
			{
				return new Result(this, ResultCodes.FAILEDOperation, ResultSeverity.Error, Converter.CastToString(e));
			}
			return Result.Success;
		}

		/// <summary>
		/// Deletes p_iFiscalYear and every later year with their periods, in one transaction.
		/// Where other records still point at those periods, nothing is deleted and
		/// p_bReferenced is set.
		/// </summary>
		public Result DeleteFiscalYearsAndAccountPeriods(int p_iFiscalYear, ref bool p_bReferenced)
		{
			try
			{
				using (SqliteConnection con = OpenConnection())
				using (SqliteTransaction tran = con.BeginTransaction())
				{
					try
					{
						NewCommand(con, "DELETE FROM ACCOUNTINGPERIOD WHERE FISCALYEARKEY IN (SELECT FISCALYEARKEY FROM FISCALYEAR WHERE FISCALYEAR >= ?)", p_iFiscalYear).ExecuteNonQuery();
						NewCommand(con, "DELETE FROM FISCALYEAR WHERE FISCALYEAR >= ?", p_iFiscalYear).ExecuteNonQuery();
						tran.Commit();
					}
					catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.Constraint)
					{
						tran.Rollback();
						p_bReferenced = true;
					}
				}
			}
			catch (Exception e)
			{
				return new Result(this, ResultCodes.FAILEDOperation, ResultSeverity.Error, Converter.CastToString(e));
			}
			return Result.Success;
		}

		/// <summary>
		/// Opens the module's database, with foreign keys enforced.
		/// </summary>
		internal static SqliteConnection OpenConnection()
		{
			SqliteConnection con = new SqliteConnection(ConfigurationManager.ConnectionStrings["AccountingPeriods"].ConnectionString);
			con.Open();
			NewCommand(con, "PRAGMA foreign_keys = ON").ExecuteNonQuery();
			return con;
		}

		/// <summary>
		/// A command whose ? placeholders take p_Values in order.
		/// </summary>
		internal static SqliteCommand NewCommand(SqliteConnection p_Connection, string p_strSql, params object[] p_Values)
		{
			SqliteCommand cmd = new SqliteCommand(p_strSql, p_Connection);
			foreach (object objValue in p_Values)
				cmd.Parameters.Add(new SqliteParameter { Value = objValue });
			return cmd;
		}
	}
}
