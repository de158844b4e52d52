/*
 * Shows its Text as a browser alert through a startup script instead of rendering it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class MessageBox: Literal
	{
		private ClientScriptProxy _ClientScriptProxy;

		protected override void OnInit(EventArgs e)
		{
			_ClientScriptProxy = ClientScriptProxy.Current;
			base.OnInit (e);
		}

		protected override void Render(HtmlTextWriter output)
		{
			// nada
		}

		protected override void OnPreRender(EventArgs e)
		{
			if(this.Text != null && this.Text.Length > 0)
			{
				// Backslashes are doubled first, so the backslashes added by later replacements
				// are not doubled again.
				string msg = this.Text.Replace("\\", "\\\\").Replace("\"", "\\\"");
				msg = msg.Replace("\r\n", "\n").Replace("\n", "\\n").Replace("\r", "\\r");
				msg = msg.Replace("<", "\\u003c").Replace(">", "\\u003e").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
				_ClientScriptProxy.RegisterStartupScript(
					this, this.GetType(), 
					"__showMsgBox", "alert(\"" + msg + "\");",
					true);
			}
		}

		/// <summary>
		/// Because view state is skipped, text set on an earlier request is not restored, and the
		/// alert shows only on the request that sets it.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			// do nothing
		}
	}
}
