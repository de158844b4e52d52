<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="LanraZo.Web" %>
<script runat="server">
	protected string Out = "";

	protected void Page_Load(object sender, EventArgs e)
	{
		string q = Request.QueryString["q"];
		switch(Request.QueryString["job"])
		{
			case "list":
				WebUtil.SelectListItemByText(List, "Bee", "b");
				break;
			case "text":
				DataSet set = new DataSet();
				DataTable table = set.Tables.Add();
				table.Columns.Add("html");
				table.Columns.Add("other");
				table.Rows.Add("<b>&", "<i>");
				WebUtil.HtmlEncodeColumn(set, "html");
				WebUtil.HtmlEncodeColumn(table, "missing");
				Out = table.Rows[0][0] + "|" + table.Rows[0][1] + "|" + WebUtil.HtmlEncodeWithLines("a<\r\nb\rc");
				break;
			case "scripts":
				WebUtil.CreatePageScrollingObject(this, "floater", 25);
				if(q == null)
					WebUtil.SetFocusControl(this, List);
				else
					WebUtil.SetFocusControl(this, q);
				break;
			case "error":
				Out = q == null ? WebUtil.GetAppErrorAsString(new Exception("Boom")) : WebUtil.GetAppErrorAsString("Boom", q);
				break;
			case "login":
				WebUtil.LoginUserWithRoles("ann", "Admin,Clerk", double.Parse(q));
				Out = "session timeout " + Session.Timeout;
				break;
			case "whoami":
				Out = WebUtil.RetrieveLoggedInUserRoles() + "|" + User.Identity.Name + "|" + User.IsInRole("Admin") + "|" + User.IsInRole("Other");
				if(User.Identity is FormsIdentity)
					Out += "|" + (((FormsIdentity)User.Identity).Ticket.Expiration - ((FormsIdentity)User.Identity).Ticket.IssueDate).TotalMinutes.ToString("0");
				break;
			case "expired":
				Out = WebUtil.SessionIsExpired().ToString();
				break;
			case "remember":
				WebUtil.UpdateLoginCookie("app", "ann", "hash", q != "none", q == "all");
				break;
			case "has":
				string user = null, password = null;
				Out = WebUtil.HasLoginCookie("app", ref user, ref password) + "|" + user + "|" + password;
				break;
		}
	}
</script>
<html><body><form runat="server">
<asp:DropDownList ID="List" runat="server"><asp:ListItem Value="a" Text="Ay" Selected="True" /><asp:ListItem Value="b" Text="Bee" /></asp:DropDownList>
<pre id="out"><%= Server.HtmlEncode(Out) %></pre>
</form></body></html>
