// Stand-in for the maker's framework (Welririx.UI.Web…): not the real framework, only the members
// that src/ calls, written from their callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	/// <summary>The components an applet keeps under an ID.</summary>
	public class ComponentList
	{
		private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

		public void Add(object p_objComponent, string p_strID)
		{
			m_Components[p_strID] = p_objComponent;
		}

		public object GetByID(string p_strID)
		{
			object obj;
			return m_Components.TryGetValue(p_strID, out obj) ? obj : null;
		}
	}

	/// <summary>
	/// The controller of a view page. The applets of a session are kept in it, the last one being
	/// the active applet, whose page the browser shows.
	/// </summary>
	public class VisualApplet
	{
		private const string m_SESSIONApplets = "Welririx.UI.Web.Applets";

		private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
		private readonly ComponentList m_CompList = new ComponentList();
		/// <summary>The user control swapped into each container of the view page.</summary>
		internal readonly Dictionary<string, string> m_Views = new Dictionary<string, string>();
		internal string m_ViewPage;
		/// <summary>The form of this applet's page as last posted.</summary>
		internal NameValueCollection m_LastForm;
		/// <summary>Set when a child closes: what runs on the next post of this applet's page.</summary>
		internal EventDelegate m_OnReturn;
		internal object[] m_ReturnArgs;

		/// <summary>The page that the current request renders.</summary>
		public Controls.Page Page { get; internal set; }

		/// <summary>The applets of the session, the active one last.</summary>
		internal static List<VisualApplet> Applets
		{
			get
			{
				List<VisualApplet> applets = HttpContext.Current.Session[m_SESSIONApplets] as List<VisualApplet>;
				if (applets == null)
					HttpContext.Current.Session[m_SESSIONApplets] = applets = new List<VisualApplet>();
				return applets;
			}
		}

		protected ComponentList CompList
		{
			get { return m_CompList; }
		}

		protected string PagePath
		{
			get { return "~"; }
		}

		protected object CurrentUser
		{
			get { return HttpContext.Current.User; }
		}

		protected virtual string PageUrl
		{
			get { return null; }
		}

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public virtual Result InitView()
		{
			return Result.Success;
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected virtual void CleanUpStateSettings()
		{ }

		public virtual Result DefaultSelectRule()
		{
			return Result.Success;
		}

		/// <summary>SetDefaultValues, then InitView: the plain one without args, else the overload that takes them.</summary>
		internal Result Start(params object[] p_Args)
		{
			Result res = SetDefaultValues();
			if (res.IsSuccess)
				res += p_Args == null || p_Args.Length == 0 ? InitView()
					: (Result)GetType().GetMethod("InitView", Type.GetTypeArray(p_Args)).Invoke(this, p_Args);
			return res;
		}

		internal Result Load()
		{
			return InitialLoad();
		}

		internal void CleanUp()
		{
			CleanUpStateSettings();
		}

		protected Result SetViewPage(string p_strUrl)
		{
			m_ViewPage = p_strUrl;
			return Result.Success;
		}

		/// <summary>An instance of the type named by the moniker, null if there is none.</summary>
		protected object NewComponent(string p_strMoniker, object p_objUser = null)
		{
			Type type = typeof(VisualApplet).Assembly.GetType(p_strMoniker);
			return type == null ? null : Activator.CreateInstance(type);
		}

		protected void SaveStateValue(string p_strKey, object p_objValue)
		{
			m_State[p_strKey] = p_objValue;
		}

		protected object GetStateValue(string p_strKey)
		{
			object obj;
			return m_State.TryGetValue(p_strKey, out obj) ? obj : null;
		}

		protected void ClearStateValue(string p_strKey)
		{
			m_State.Remove(p_strKey);
		}

		/// <summary>The control of that ID anywhere in the page, swapped user controls included.</summary>
		public Control FindControl(string p_strID)
		{
			return AllControls(Page).FirstOrDefault(c => c.ID == p_strID);
		}

		private static IEnumerable<Control> AllControls(Control p_Control)
		{
			yield return p_Control;
			foreach (Control child in p_Control.Controls)
				foreach (Control control in AllControls(child))
					yield return control;
		}

		/// <summary>The value of the control, null where there is no such control or nothing is chosen.</summary>
		protected object GetControlValueContaining(string p_strID)
		{
			Control control = FindControl(p_strID);
			if (control is TextBox)
				return ((TextBox)control).Text;
			if (control is ListControl)
				return ((ListControl)control).SelectedIndex < 0 ? null : ((ListControl)control).SelectedValue;
			if (control is Controls.Grid)
				return ((Controls.Grid)control).GridState;
			return null;
		}

		protected void SetControlValueContaining(string p_strID, object p_objValue)
		{
			Control control = FindControl(p_strID);
			if (control is TextBox)
				((TextBox)control).Text = Converter.CastToString(p_objValue);
			else if (control is ListControl)
				((ListControl)control).SelectedValue = Converter.CastToString(p_objValue);
		}

		/// <summary>Checks what the markup asks of each edit box; a failing box gets a message beside it.</summary>
		protected bool ValidatePageControls()
		{
			bool bValid = true;
			foreach (Controls.EditBox eb in AllControls(Page).OfType<Controls.EditBox>())
			{
				string strText = eb.Text.Trim();
				int iValue;
				string strMsg = eb.Required && strText.Length == 0 ? "A value is required."
					: eb.WholeNumber && strText.Length > 0 && !int.TryParse(strText, out iValue) ? "Enter a whole number." : null;
				if (strMsg != null)
				{
					Page.AddCommand(new CmdSetValidationMsg(eb.ID, strMsg));
					bValid = false;
				}
			}
			return bValid;
		}

		protected Result OpenMessageBox(string p_strText, CmdShowMessageBox.MessageBoxType p_Type)
		{
			return Page.AddCommand(new CmdShowMessageBox(p_strText, p_Type));
		}

		/// <summary>Loads the user control into the container, now and on every later post of this page.</summary>
		protected Result SwapView(string p_strContainerID, string p_strUrl)
		{
			Controls.UserControlContainer ucc = FindControl(p_strContainerID) as Controls.UserControlContainer;
			if (ucc == null)
				return new Result(this, 0L, ResultSeverity.Error, "No container " + p_strContainerID + " on the page.");
			m_Views[p_strContainerID] = p_strUrl;
			ucc.LoadView(p_strUrl);
			return Result.Success;
		}

		/// <summary>Starts a child applet; p_OnClose gets the results it closes with.</summary>
		protected Result CallChildApplet(string p_strMoniker, EventDelegate p_OnClose, params object[] p_Args)
		{
			ChildVisualApplet child = NewComponent(p_strMoniker) as ChildVisualApplet;
			if (child == null)
				return new Result(this, 0L, ResultSeverity.Error, "Unable to create applet " + p_strMoniker + ".");
			child.Page = Page;
			child.m_OnClose = p_OnClose;
			return child.Start(p_Args);
		}
	}

	/// <summary>An applet that a parent starts, shown in a modal window.</summary>
	public class ChildVisualApplet : VisualApplet
	{
		internal EventDelegate m_OnClose;
		internal string m_Title;
		internal int m_Width;
		internal int m_Height;

		/// <summary>Makes this applet the active one and sends the browser to its page.</summary>
		protected Result OpenModalWindow(string p_strUrl, int p_iWidth, int p_iHeight, string p_strTitle)
		{
			m_Title = p_strTitle;
			m_Width = p_iWidth;
			m_Height = p_iHeight;
			SetViewPage(p_strUrl);
			if (!Applets.Contains(this))
				Applets.Add(this);
			Page.Response.Redirect(VirtualPathUtility.ToAbsolute(p_strUrl), false);
			return Result.Success;
		}

		/// <summary>Drops this applet and brings the browser back to the parent, whose close handler gets the results.</summary>
		protected internal Result CloseModalView(params object[] p_Results)
		{
			CleanUpStateSettings();
			Applets.Remove(this);
			if (Applets.Count > 0)
			{
				VisualApplet parent = Applets[Applets.Count - 1];
				parent.m_OnReturn = m_OnClose;
				parent.m_ReturnArgs = p_Results;
				Page.ReturnTo(parent);
			}
			return Result.Success;
		}
	}

	/// <summary>A command that the page carries out on the response it renders.</summary>
	public abstract class Command
	{
		internal abstract void Apply(Controls.Page p_Page);
	}

	public class CmdSetValidationMsg : Command
	{
		private readonly string m_ControlID;
		private readonly string m_Text;

		public CmdSetValidationMsg(string p_strControlID, string p_strText)
		{
			m_ControlID = p_strControlID;
			m_Text = p_strText;
		}

		internal override void Apply(Controls.Page p_Page)
		{
			p_Page.m_ValidationMsgs[m_ControlID] = m_Text;
		}
	}

	public class CmdSetInternalButtonDisabled : Command
	{
		private readonly string m_ButtonID;
		private readonly bool m_Disabled;

		public CmdSetInternalButtonDisabled(string p_strButtonID, bool p_bDisabled)
		{
			m_ButtonID = p_strButtonID;
			m_Disabled = p_bDisabled;
		}

		internal override void Apply(Controls.Page p_Page)
		{
			WebControl button = p_Page.Applet.FindControl(m_ButtonID) as WebControl;
			if (button != null)
				button.Enabled = !m_Disabled;
		}
	}

	public class CmdShowMessageBox : Command
	{
		public enum MessageBoxType
		{
			OK,
			Information
		}

		private readonly string m_Text;
		private readonly MessageBoxType m_Type;

		public CmdShowMessageBox(string p_strText, MessageBoxType p_Type)
		{
			m_Text = p_strText;
			m_Type = p_Type;
		}

		internal override void Apply(Controls.Page p_Page)
		{
			p_Page.ShowBox("msgbox " + m_Type, m_Text);
		}
	}
}
