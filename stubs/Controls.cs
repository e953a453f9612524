// Stand-in for the maker's framework (Welririx.UI.Web.Controls): not the real framework, only the
// members that src/ calls, written from their callers. The controls render as plain HTML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A view page: binds the active applet, calls its InitialLoad on a first load and, on a post,
	/// the applet method that the posted button or grid event names.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		/// <summary>Marks the post that brings the browser back from a closed child.</summary>
		private const string m_RETURNField = "__RETURN";
		/// <summary>The close box of a modal window.</summary>
		private const string m_CLOSEField = "__CLOSE";

		private VisualApplet m_Applet;
		internal readonly Dictionary<string, string> m_ValidationMsgs = new Dictionary<string, string>();
		/// <summary>When set, sent in place of the page.</summary>
		private string m_Output;

		internal VisualApplet Applet
		{
			get { return m_Applet; }
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			List<VisualApplet> applets = VisualApplet.Applets;
			m_Applet = applets.LastOrDefault();
			if (m_Applet == null || m_Applet.m_ViewPage == null
				|| !string.Equals(VirtualPathUtility.ToAbsolute(m_Applet.m_ViewPage), Request.Path, StringComparison.OrdinalIgnoreCase))
			{
				m_Applet = null;
				if (Request.HttpMethod != "GET")
				{
					ShowBox("error", "This page is not open.");
					return;
				}
				foreach (VisualApplet applet in applets)
					applet.CleanUp();
				applets.Clear();

				// The applet of a page is named after its code-behind class.
				Type type = GetType().BaseType;
				type = type.Assembly.GetType(type.FullName + "Applet");
				if (type == null)
				{
					ShowBox("error", "No applet starts this page.");
					return;
				}
				m_Applet = (VisualApplet)Activator.CreateInstance(type);
				applets.Add(m_Applet);
				m_Applet.Page = this;
				Report(m_Applet.Start());
			}
			m_Applet.Page = this;

			ChildVisualApplet child = m_Applet as ChildVisualApplet;
			if (child != null && child.m_Title != null)
			{
				Form.Controls.AddAt(0, new LiteralControl(string.Format("<div class=\"modal\" style=\"width:{0}px;height:{1}px;border:1px solid\"><div class=\"title\">{2} <input type=\"submit\" name=\"{3}\" value=\"X\" /></div>",
					child.m_Width, child.m_Height, HttpUtility.HtmlEncode(child.m_Title), m_CLOSEField)));
				Form.Controls.Add(new LiteralControl("</div>"));
			}
			foreach (KeyValuePair<string, string> view in m_Applet.m_Views)
				((UserControlContainer)m_Applet.FindControl(view.Key)).LoadView(view.Value);
			if (Request.HttpMethod == "POST" && Request.Form[m_RETURNField] == null)
				m_Applet.m_LastForm = new NameValueCollection(Request.Form);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (m_Applet == null)
				return;

			if (!IsPostBack)
				Report(m_Applet.Load());
			else if (Request.Form[m_CLOSEField] != null && m_Applet is ChildVisualApplet)
				Report(((ChildVisualApplet)m_Applet).CloseModalView());
			else if (Request.Form[m_RETURNField] != null && m_Applet.m_OnReturn != null)
			{
				EventDelegate onReturn = m_Applet.m_OnReturn;
				m_Applet.m_OnReturn = null;
				Report(onReturn(m_Applet.m_ReturnArgs));
			}
		}

		/// <summary>Calls the public applet method of that name; the return post raises nothing.</summary>
		internal void Raise(string p_strMethod)
		{
			if (m_Applet == null || Request.Form[m_RETURNField] != null)
				return;
			MethodInfo method = m_Applet.GetType().GetMethod(p_strMethod, Type.EmptyTypes);
			Report(method == null ? new Result(this, 0L, ResultSeverity.Error, "No applet method " + p_strMethod + ".")
				: (Result)method.Invoke(m_Applet, null));
		}

		public Result AddCommand(Command p_Command)
		{
			p_Command.Apply(this);
			return Result.Success;
		}

		/// <summary>Shows the messages of a failed result.</summary>
		internal void Report(Result p_Result)
		{
			foreach (ResultMessage msg in p_Result.m_Messages)
				if (msg.Severity == ResultSeverity.Error)
					ShowBox("error", msg.Text);
		}

		internal void ShowBox(string p_strClass, string p_strText)
		{
			Form.Controls.Add(new LiteralControl("<div class=\"" + p_strClass + "\">" + HttpUtility.HtmlEncode(p_strText) + "</div>"));
		}

		internal void RenderValidationMsg(HtmlTextWriter p_Writer, string p_strControlID)
		{
			string strMsg;
			if (m_ValidationMsgs.TryGetValue(p_strControlID, out strMsg))
				p_Writer.Write("<span class=\"validation\">" + HttpUtility.HtmlEncode(strMsg) + "</span>");
		}

		/// <summary>Answers with the parent's last form, posted back to its page at once.</summary>
		internal void ReturnTo(VisualApplet p_Parent)
		{
			StringBuilder sb = new StringBuilder("<html><body><form id=\"" + m_RETURNField + "\" method=\"post\" action=\""
				+ VirtualPathUtility.ToAbsolute(p_Parent.m_ViewPage) + "\">");
			foreach (string strKey in p_Parent.m_LastForm)
				sb.Append("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(strKey) + "\" value=\""
					+ HttpUtility.HtmlAttributeEncode(p_Parent.m_LastForm[strKey]) + "\" />");
			sb.Append("<input type=\"hidden\" name=\"" + m_RETURNField + "\" value=\"1\" /></form><script>document.forms[0].submit();</script></body></html>");
			m_Output = sb.ToString();
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			if (m_Output != null)
				p_Writer.Write(m_Output);
			else if (!Response.IsRequestBeingRedirected)
				base.Render(p_Writer);
		}
	}

	/// <summary>A text box; the markup may ask for a value (Required) or a whole number (WholeNumber).</summary>
	public class EditBox : TextBox
	{
		public bool Required { get; set; }
		public bool WholeNumber { get; set; }

		protected override void Render(HtmlTextWriter p_Writer)
		{
			base.Render(p_Writer);
			((Page)Page).RenderValidationMsg(p_Writer, ID);
		}
	}

	public class DropDownItem
	{
		public readonly string Text;
		public readonly string Value;

		public DropDownItem(string p_strText, string p_strValue, string p_strImage)
		{
			Text = p_strText;
			Value = p_strValue;
		}
	}

	public class DropDownBox : DropDownList
	{
		public void AddItem(DropDownItem p_Item)
		{
			Items.Add(new ListItem(p_Item.Text, p_Item.Value));
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			base.Render(p_Writer);
			((Page)Page).RenderValidationMsg(p_Writer, ID);
		}
	}

	public class RadioButtonArray : RadioButtonList
	{ }

	public class Label : System.Web.UI.WebControls.Label
	{ }

	public class CheckBox : System.Web.UI.WebControls.CheckBox
	{ }

	public class GroupArea : Panel
	{ }

	public class NavigationBar : Panel
	{ }

	/// <summary>A button; its CommandName names the applet method that a click calls.</summary>
	public class Button : System.Web.UI.WebControls.Button
	{
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			((Page)Page).Raise(CommandName);
		}
	}

	/// <summary>A grid column; its ID names the column of the bound DataTable.</summary>
	public class GridColumn : Control
	{
		public string Text { get; set; }
	}

	public class GridCell
	{
		public object Value;
	}

	public class GridRow
	{
		public readonly Dictionary<string, GridCell> Cells = new Dictionary<string, GridCell>();
	}

	public class GridState
	{
		public readonly List<GridRow> SelectedRows = new List<GridRow>();
	}

	/// <summary>
	/// A table of rows, one of which may be chosen; DoubleClick names the applet method that a
	/// double click on a row calls.
	/// </summary>
	[ParseChildren(false)]
	public class Grid : WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		private int m_iSelected = -1;
		private string m_strPostBack;

		public string DoubleClick { get; set; }

		private GridColumn[] Columns
		{
			get { return Controls.OfType<GridColumn>().ToArray(); }
		}

		/// <summary>The text of every cell, row after row.</summary>
		private string[] Cells
		{
			get { return (string[])ViewState["Cells"] ?? new string[0]; }
			set { ViewState["Cells"] = value; }
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Table; }
		}

		public Result AddData(DataTable p_dtData)
		{
			List<string> cells = new List<string>();
			foreach (DataRow row in p_dtData.Rows)
				foreach (GridColumn column in Columns)
					cells.Add(Converter.CastToString(row[column.ID]));
			Cells = cells.ToArray();
			m_iSelected = -1;
			return Result.Success;
		}

		public GridState GridState
		{
			get
			{
				GridState state = new GridState();
				GridColumn[] columns = Columns;
				string[] cells = Cells;
				if (m_iSelected >= 0 && (m_iSelected + 1) * columns.Length <= cells.Length)
				{
					GridRow row = new GridRow();
					for (int i = 0; i < columns.Length; i++)
						row.Cells[columns[i].ID] = new GridCell { Value = cells[m_iSelected * columns.Length + i] };
					state.SelectedRows.Add(row);
				}
				return state;
			}
		}

		public bool LoadPostData(string p_strKey, NameValueCollection p_Values)
		{
			m_iSelected = Converter.CastToInt(p_Values[p_strKey]);
			return false;
		}

		public void RaisePostDataChangedEvent()
		{ }

		public void RaisePostBackEvent(string p_strArgument)
		{
			((Page)Page).Raise(DoubleClick);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (DoubleClick != null)
				m_strPostBack = Page.ClientScript.GetPostBackEventReference(this, "");
		}

		protected override void RenderContents(HtmlTextWriter p_Writer)
		{
			GridColumn[] columns = Columns;
			string[] cells = Cells;
			p_Writer.Write("<tr><th></th>");
			foreach (GridColumn column in columns)
				p_Writer.Write("<th>" + HttpUtility.HtmlEncode(column.Text) + "</th>");
			p_Writer.Write("</tr>");
			for (int iRow = 0; columns.Length > 0 && iRow < cells.Length / columns.Length; iRow++)
			{
				p_Writer.Write((DoubleClick == null ? "<tr>" : "<tr ondblclick=\"this.getElementsByTagName('input')[0].checked=true;" + m_strPostBack + "\">")
					+ "<td><input type=\"radio\" name=\""
					+ UniqueID + "\" value=\"" + iRow + "\"" + (iRow == m_iSelected ? " checked=\"checked\"" : "") + " /></td>");
				for (int i = 0; i < columns.Length; i++)
					p_Writer.Write("<td>" + HttpUtility.HtmlEncode(cells[iRow * columns.Length + i]) + "</td>");
				p_Writer.Write("</tr>");
			}
		}
	}

	/// <summary>Holds the user control that an applet swaps in.</summary>
	public class UserControlContainer : PlaceHolder
	{
		internal void LoadView(string p_strUrl)
		{
			Controls.Clear();
			Control view = Page.LoadControl(p_strUrl);
			view.ID = ID + "View";
			Controls.Add(view);
		}
	}
}
