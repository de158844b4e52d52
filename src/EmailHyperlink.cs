/*
 * Renders a hyperlink that holds an email address as a local part and a domain part in view state.
 * It hands both, escaped, to a client function in the shared embedded script on mouse-over.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class EmailHyperlink : HyperLink
	{
		[Description("Local part of the email address (i.e. the part before the @)."), Bindable(true), DefaultValue(""), Category("Behavior")]
		public string EmailAddressLocalPart
		{
			get { return (this.ViewState["EmailAddressLocalPart"] != null ? this.ViewState["EmailAddressLocalPart"].ToString() : String.Empty); }
			set { this.ViewState["EmailAddressLocalPart"] = value; }
		}

		[Description("Domain part of the email address (i.e. the part after the @)."), Bindable(true), DefaultValue(""), Category("Behavior")]
		public string EmailAddressDomainPart
		{
			get { return (this.ViewState["EmailAddressDomainPart"] != null ? this.ViewState["EmailAddressDomainPart"].ToString() : String.Empty); }
			set { this.ViewState["EmailAddressDomainPart"] = value; }
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", this.Page.ClientScript.GetWebResourceUrl(GetType(), "LanraZo.Web.Common.js"));

			// The domain part is the first argument and the local part the second.
			this.Attributes["onmouseover"] =  "EmailHyperlinkMailOver(this,'" + JsStringEncode(EmailAddressDomainPart) + "','" + JsStringEncode(EmailAddressLocalPart) + "');";
			this.Attributes["rel"] = "nofollow";

			base.OnPreRender (e);
		}

		private static string JsStringEncode(string value)
		{
			StringBuilder sb = new StringBuilder(value.Length);
			foreach(char c in value)
			{
				if((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '_' || c == '@')
					sb.Append(c);
				else
					sb.Append("\\u").Append(((int)c).ToString("x4"));
			}
			return sb.ToString();
		}
	}
}
