using System;
using System.Web.UI;

namespace LanraZo.Web
{
	/// <summary>
	/// Registers client script on the page of the control it is given.
	/// </summary>
	public class ClientScriptProxy
	{
		private static ClientScriptProxy _Current = new ClientScriptProxy();

		public static ClientScriptProxy Current
		{
			get { return _Current; }
		}

		public void RegisterStartupScript(Control control, Type type, string key, string script, bool addScriptTags)
		{
			control.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
		}
	}
}
