// Stand-in for the maker's framework (Welririx.Core…): not the real framework, only the members
// that src/ calls, written from their callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;

namespace Welririx.Core
{
	/// <summary>How grave a result message is.</summary>
	public enum ResultSeverity
	{
		Error
	}

	/// <summary>One message of a Result.</summary>
	public class ResultMessage
	{
		public object Source;
		public long Code;
		public ResultSeverity Severity;
		public string Text;
	}

	/// <summary>The outcome of an operation: the messages it gathered; without an error it is a success.</summary>
	public class Result
	{
		internal readonly List<ResultMessage> m_Messages = new List<ResultMessage>();

		public Result()
		{ }

		public Result(object p_objSource, long p_lCode, ResultSeverity p_Severity, string p_strText)
		{
			m_Messages.Add(new ResultMessage { Source = p_objSource, Code = p_lCode, Severity = p_Severity, Text = p_strText });
		}

		/// <summary>A new, empty result.</summary>
		public static Result Success
		{
			get { return new Result(); }
		}

		public bool IsSuccess
		{
			get { return !m_Messages.Exists(m => m.Severity == ResultSeverity.Error); }
		}

		public static Result operator +(Result p_resLeft, Result p_resRight)
		{
			Result res = new Result();
			res.m_Messages.AddRange(p_resLeft.m_Messages);
			res.m_Messages.AddRange(p_resRight.m_Messages);
			return res;
		}
	}

	/// <summary>Conversions that map missing values to the null defaults.</summary>
	public static class Converter
	{
		public static int CastToInt(object p_objValue)
		{
			int iValue;
			return int.TryParse(CastToString(p_objValue), out iValue) ? iValue : Business.NullDefault.IntDefault;
		}

		public static string CastToString(object p_objValue)
		{
			return p_objValue == null ? Business.NullDefault.StringDefault : p_objValue.ToString();
		}
	}
}

namespace Welririx.Core.Business
{
	/// <summary>The values that stand for "no value".</summary>
	public static class NullDefault
	{
		public const int IntDefault = int.MinValue;
		public const string StringDefault = "";
	}

	public class ServerApplication
	{
		public static int GetInt(object p_objValue)
		{
			return Converter.CastToInt(p_objValue);
		}

		/// <summary>The messages of the server application.</summary>
		public class Strings : global::Welririx.Core.ServerApplication.Strings
		{ }
	}
}

namespace Welririx.Core.ServerApplication
{
	public class Strings
	{
		/// <summary>Reads message p_strID from the messages file (Strings.resx) of p_objOwner's namespace.</summary>
		public static Result LoadLocalString(ref string p_strText, object p_objOwner, string p_strID)
		{
			Type type = p_objOwner.GetType();
			string strText = new ResourceManager(type.Namespace + ".Strings", type.Assembly).GetString(p_strID);
			if (strText == null)
				return new Result(p_objOwner, 0L, ResultSeverity.Error, "No message " + p_strID + " in the messages file.");
			p_strText = strText;
			return Result.Success;
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	/// <summary>A DataSet that a component fills with one page of rows.</summary>
	public class DataSetPager : DataSet
	{ }
}

// Namespaces that src/ imports but takes nothing from.
namespace Welririx.Core.Data.Exceptions { }
namespace Welririx.Core.Resources { }
namespace Welririx.Core.Util { }
namespace Welririx.UI.Web.Grid { }
