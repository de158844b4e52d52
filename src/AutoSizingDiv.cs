/*
 * Renders a panel whose width, height or both are adjusted in the browser to follow the window
 * size. During pre-render it includes the shared embedded script and registers a JavaScript
 * function for this control. That function calls AutoResize with this control's client ID, the two
 * flags and the two paddings. A startup block then calls the function once and again on every
 * window resize. All four settings live in ViewState, so they survive postbacks, and each defaults
 * to false or 0 when unset.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace LanraZo.Web {
	[DefaultProperty("Text"), ToolboxData("<{0}:AutoSizingDiv runat=server></{0}:AutoSizingDiv>")]
	public class AutoSizingDiv : System.Web.UI.WebControls.Panel {

		[DefaultValue(false), Category("Behavior"), 
		Description("The width is resized automatically as the screen width changes."), Bindable(true)]
		public bool AutoResizeWidth {
			get {
				if(ViewState["AutoResizeWidth"] != null)
					return (bool) ViewState["AutoResizeWidth"];
				else
					return false;
			}
			set {
				ViewState["AutoResizeWidth"] = value;
			}
		}

		[DefaultValue(false), Bindable(true), Category("Behavior"), 
		Description("The height is resized automatically as the screen height changes.")]
		public bool AutoResizeHeight {
			get {
				if(ViewState["AutoResizeHeight"] != null)
					return (bool) ViewState["AutoResizeHeight"];
				else
					return false;
			}
			set {
				ViewState["AutoResizeHeight"] = value;
			}
		}

		[DefaultValue(""), Bindable(true), Category("Appearance"), 
		Description("Number of pixels subtracted from the height adjustment.")]
		public int HeightPadding {
			get {
				if(ViewState["HeightPadding"] != null)
					return Convert.ToInt32(ViewState["HeightPadding"]);
				else
					return 0;
			}
			set {
				ViewState["HeightPadding"] = value;
			}
		}


		[DefaultValue(""), Bindable(true), Category("Appearance"), 
		Description("Number of pixels subtracted from the width adjustment.")]
		public int WidthPadding {
			get {
				if(ViewState["WidthPadding"] != null)
					return Convert.ToInt32(ViewState["WidthPadding"]);
				else
					return 0;
			}
			set {
				ViewState["WidthPadding"] = value;
			}
		}

		protected override void OnPreRender(EventArgs e) {
			// The include is keyed "LanraZo.Web.Common", the same key ConfirmButton uses, so the
			// script file is emitted once per page however many of these controls exist.
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", Page.ClientScript.GetWebResourceUrl(this.GetType(), "LanraZo.Web.Common.js"));
			
			// For ClientID ctl00_Body with only width resizing and WidthPadding 20 this builds
			// function Resizectl00_Body() { AutoResize('ctl00_Body',true,false,20,0); }, so each
			// instance gets its own uniquely named function.
			string resizeScript = "function Resize" + ClientID + "() {\r\n" + "AutoResize('" + ClientID + "'," +
				// AutoResizeWidth
				(AutoResizeWidth ? "true" : "false") + "," + 
				// AutoResizeHeight
				(AutoResizeHeight ? "true" : "false") + "," + 
				// Width Padding
				WidthPadding + "," +
				// Height Padding				
				HeightPadding + 
				"); }\r\n";

			// Keying by ClientID keeps two instances from overwriting each other's function; the
			// final true makes the framework wrap the text in script tags.
			this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "Resize" + this.ClientID, resizeScript, true);

			StringBuilder loadScript = new StringBuilder();
			loadScript.Append("<script type=\"text/javascript\">\r\n");
			loadScript.Append("Resize"); loadScript.Append(this.ClientID); loadScript.Append("();\r\n");
			// Reposition when window is resized; attachEvent serves browsers without addEventListener.
			loadScript.Append("if(window.addEventListener) window.addEventListener('resize',Resize"); loadScript.Append(this.ClientID); loadScript.Append(");\r\n");
			loadScript.Append("else window.attachEvent('onresize',Resize"); loadScript.Append(this.ClientID); loadScript.Append(")"); loadScript.Append(";\r\n</script>");

			// Startup scripts are written near the end of the form, after this panel's markup, so
			// the element exists when the first resize call runs.
			Page.ClientScript.RegisterStartupScript(this.GetType(), "Load" + this.ClientID, loadScript.ToString());

			base.OnPreRender(e);
		}

	}
}
