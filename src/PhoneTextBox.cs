/*
 * Provides a text box that formats phone input on focus through a client function. Its Phone
 * property gives a server-side formatted copy of the text.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class PhoneTextBox : TextBox
	{
		private Boolean _AllowExtension;
		
		[Description("Allow phone extension digits."), Bindable(true), DefaultValue(true), Category("Behavior")]
		public Boolean AllowExtension
		{
			get { return _AllowExtension; }
			set { _AllowExtension = value; }
		}

		// is actually formatted
		public string Phone
		{
			get
			{
				StringBuilder buff = new StringBuilder();

				// clean
				string s = this.Text.ToUpper();
				foreach(char m in s)
				{
					// An X after ten characters is the extension marker written below.
					if(m == 'X' && buff.Length >= 10)
						continue;
					if(('A' <= m && m <= 'Z') || ('0' <= m && m <= '9'))
						buff.Append(m);
				}
				// Example: "1-555-123-4567 x89" is cleaned to "1555123456789", loses its leading
				// 1, and ends as "(555) 123-4567 x89".
				if(buff.Length > 10 && buff[0] == '1')
					buff.Remove(0, 1);
				
				// may be incomplete
				if(buff.Length < 10) return buff.ToString();

				// format remainder of number
				buff.Insert(0, '(');
				buff.Insert(4, ") ");
				buff.Insert(9, '-');

				// and extension if necessary
				if(buff.Length > 14) buff.Insert(14, " x");
				return buff.ToString();
			}
		}

		public PhoneTextBox()
		{
			this._AllowExtension = true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", this.Page.ClientScript.GetWebResourceUrl(GetType(), "LanraZo.Web.Common.js"));

			// bool.ToString gives "True" or "False"; lower-casing turns it into a JavaScript
			// literal. AllowExtension only reaches this client call, not Phone.
			string script = "PhoneTextBoxFormat(this," + _AllowExtension.ToString().ToLower() + ");";
			const string tag = "onfocus";
			// The "javascript:" prefix is added only when no handler exists; otherwise the call is
			// appended to the existing one.
			if(this.Attributes[tag] == null)
				this.Attributes[tag] = "javascript:" + script;
			else
				this.Attributes[tag] += script;

			base.OnPreRender(e);
		}
	}	
}
