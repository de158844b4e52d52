/*
 * Provides a text box followed by an image button that opens a centered popup window at PopupUrl.
 * The popup gets the form ID and the box's client ID in its query string. OnPreRender registers
 * one shared client function per page, and Render writes the button that calls it with this box's
 * URL, id and size.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class PopupTextBox : TextBox
	{
		/// <summary>
		/// These are plain fields, not view state, so values set from code are not kept across
		/// postbacks.
		/// </summary>
		private string _PopupUrl;
		private int _PopupWidth;
		private int _PopupHeight;
		private string _ButtonImageUrl;

		[Description("Url to display when popup button is clicked.")]
		[Category( "Behavior" )]
		[DefaultValue("")]
		[Bindable( true )]
		public string PopupUrl
		{
			get { return _PopupUrl; }
			set { _PopupUrl = value; }
		}

		[Category( "Behavior" ), Bindable( true ), DefaultValue(""), Description("Width of popup window.")]
		public int PopupWidth
		{
			get { return _PopupWidth; }
			set { _PopupWidth = value; }
		}

		[Category( "Behavior" ), Bindable( true ), Description("Height of popup window."), DefaultValue("")]
		public int PopupHeight
		{
			get { return _PopupHeight; }
			set { _PopupHeight = value; }
		}

    	[DefaultValue("")]
		[Bindable(true)]
		[Category("Appearance")]
		[Description("Url of image to display in pupup button.")]
		public string ButtonImageUrl
		{
			get { return _ButtonImageUrl; }
			set { _ButtonImageUrl = value; }
		}

		public PopupTextBox()
			: base()
		{
			_PopupWidth = _PopupHeight = 400;
		}

		protected override void OnPreRender(EventArgs e)
		{
			// find the form
			Control ctrl = this.Parent;
			// The box must sit inside a server form; without one, the walk reaches a null parent
			// and throws.
			while(!(ctrl is HtmlForm))
				ctrl = ctrl.Parent;

			StringBuilder script = new StringBuilder();
			script.Append("<script language=\"javascript\">\r\n");
			script.Append("<!--\r\n");
			script.Append("function __doTextBoxPopup( url, field, w, h ) {\r\n");
			script.Append(" var popupWin, left, top;\r\n");
			// Example: a 1280 by 1024 screen and a 400 by 400 window give left 440 and top 312.
			script.Append(" left = ((screen.width - w) / 2);\r\n");
			script.Append(" top = ((screen.height - h) /2);\r\n");
			script.Append(" popupWin = window.open(url+(url.indexOf('?') < 0 ? '?' : '&')+'");
			// The popup gets the form ID and field ID as "formnameSt=form.field" so it can write
			// back into this text box; a URL that already has a query string gets it after '&'.
			script.Append("formnameSt=");
			script.Append(ctrl.ID);
			script.Append(".'+ field,'PopupWindow','width='+w+',height='+h+',left='+left+',top='+top);\r\n");
			script.Append("try {\r\n");
			script.Append(" popupWin.focus();\r\n");
			script.Append("} catch(err) {\r\n");
			script.Append("alert(\"Unable to open popup window. Please configure any popup blocker to allow popups from this site.\");\r\n");
			script.Append("}\r\n");
			// Returning false stops the image input's click from submitting the form.
			script.Append("return false;\r\n");
			script.Append("}\r\n-->\r\n</script>");

			// Registration is keyed by type and name, so with several boxes the script is added
			// once, built from the form of the first box to register.
			this.Page.ClientScript.RegisterClientScriptBlock(GetType(), "__doTextBoxPopup", script.ToString());

			base.OnPreRender (e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render (writer);
			writer.Write("&nbsp;<INPUT onclick='return __doTextBoxPopup(\"");
			// The URL is JavaScript-escaped for the string literal, then HTML-attribute-escaped,
			// because the literal sits inside an attribute that the browser decodes first.
			writer.Write(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(_PopupUrl)));
			writer.Write("\",\"");
			// ClientID, the id the field renders with, is sent, so the popup finds the field inside
			// the form also when the box sits in a naming container.
			writer.Write(this.ClientID);
			writer.Write("\", ");
			writer.Write(_PopupWidth);
			writer.Write(", ");
			writer.Write(_PopupHeight);
			writer.Write(")' type=\"image\" src=\"");
			writer.Write(HttpUtility.HtmlAttributeEncode(_ButtonImageUrl));
			writer.Write("\" align=\"absMiddle\" value=\"...\">");
		}
	}
}
