/*
 * A button that asks for confirmation before its click proceeds: at pre-render it includes the
 * shared embedded script and sets onclick to return ConfirmButtonClick with the escaped
 * ConfirmText.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Compilation;


[assembly:WebResource("LanraZo.Web.Common.js", "text/javascript")]

namespace LanraZo.Web {
	public class ConfirmButton : Button {

		/// <summary>
		/// Held in a plain field, not ViewState, so it must be set again on every request.
		/// </summary>
		private string _ConfirmText;

		[Bindable(true), Category("Behavior"), DefaultValue(""), Description("Text to display in confirmation whenever the button is clicked.")]
		public string ConfirmText {
			get { return _ConfirmText; }
			set { _ConfirmText = value; } 
		}
				
		public ConfirmButton() {}

		protected override void OnPreRender(EventArgs e) {
			// Register the common client script.
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", Page.ClientScript.GetWebResourceUrl(this.GetType(), "LanraZo.Web.Common.js"));

			// Attach the client-side confirmation.
			string confirmText = _ConfirmText == null ? string.Empty : _ConfirmText.Replace("\\", "\\\\").Replace("'", "\\'");
			// Backslashes are doubled before apostrophes are escaped, since the reverse order
			// would double the backslash just inserted; It's becomes It\'s. A false return from
			// onclick stops the click.
			this.Attributes["onclick"] = "return ConfirmButtonClick(this, '" + confirmText + "');";

			// call base class method
			base.OnPreRender(e);
		}

	}
}
