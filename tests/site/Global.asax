<%@ Application Language="C#" %>
<%@ Import Namespace="LanraZo.Web" %>
<script runat="server">
	protected void Application_Start(object sender, EventArgs e)
	{
		SessionUserInfoList.Application_Start();
	}

	protected void Application_AuthenticateRequest(object sender, EventArgs e)
	{
		WebUtil.RetrieveLoggedInUserRoles();
	}

	protected void Session_Start(object sender, EventArgs e)
	{
		SessionUserInfoList.Session_Start();
	}

	protected void Session_End(object sender, EventArgs e)
	{
		SessionUserInfoList.Session_End(Application, Session);
	}

	protected void Application_PostRequestHandlerExecute(object sender, EventArgs e)
	{
		SessionUserInfoList.Application_PostRequestHandlerExecute();
	}
</script>
