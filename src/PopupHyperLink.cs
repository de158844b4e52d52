/*
 * Provides a hyperlink whose click handler calls a client function from the shared embedded
 * script. The call passes the resolved target URL, the window size, the modal flag and a
 * window-options string. The size and flags are plain fields that default to 400 by 400 with every
 * flag off.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class PopupHyperLink : HyperLink
	{
		private int _PopupWidth;
		private int _PopupHeight;
		private bool _Modal;
		private bool _Resizable;
		private bool _Scrollbars;

		[Bindable(true), Category("Behavior"), DefaultValue(""), Description("Width of popup window.")]
		public int PopupWidth
		{
			get { return _PopupWidth; }
			set { _PopupWidth = value; }
		}

		[Bindable(true), Category("Behavior"), Description("Height of popup window."), DefaultValue("")]
		public int PopupHeight
		{
			get { return _PopupHeight; }
			set { _PopupHeight = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(false), Description("Popup window is modal.")]
		public bool PopupModal
		{
			get { return _Modal; }
			set { _Modal = value; }
		}
		
		[Bindable(true), Category("Behavior"), DefaultValue(false), Description("Popup window is resizable.")]
		public bool PopupResizable
		{
			get { return _Resizable; }
			set { _Resizable = value; }
		}
		
		[Bindable(true), Category("Behavior"), DefaultValue(false), Description("Popup window has scrollbars when necessary.")]
		public bool PopupScrollbars
		{
			get { return _Scrollbars; }
			set { _Scrollbars = value; }
		}

		public PopupHyperLink()
			: base()
		{
			_PopupWidth = _PopupHeight = 400;
			_Modal = false;
			_Resizable = false;
			_Scrollbars = false;
		}

		protected override void OnPreRender(EventArgs e)
		{
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", this.Page.ClientScript.GetWebResourceUrl(GetType(), "LanraZo.Web.Common.js"));

			StringBuilder sb = new StringBuilder();
			sb.Append("return PopupHyperlinkClick(\"");

			// ResolveUrl turns an app-relative "~/" path into one the browser can use.
			sb.Append(this.ResolveUrl(this.NavigateUrl));
			
			sb.Append("\", ");
			sb.Append(_PopupWidth);
			sb.Append(", ");
			sb.Append(_PopupHeight);
			sb.Append(", ");
			
			sb.Append(_Modal ? "true":"false");
			sb.Append(",\"");

			// Each option begins with its own comma, so the string is empty when neither flag is
			// on, or ",resizable=yes,scrollbars=yes" when both are.
			StringBuilder options = new StringBuilder();
			if(this._Resizable) options.Append(",resizable=yes");
			if(this._Scrollbars) options.Append(",scrollbars=yes");
			sb.Append(options.ToString());

			// With the defaults and NavigateUrl "~/a.aspx" in an application at the site root, the
			// handler reads: return PopupHyperlinkClick("/a.aspx", 400, 400, false,"").
			sb.Append("\")");


			this.Attributes.Add("onclick", sb.ToString());

			base.OnPreRender (e);
		}

	}
}
