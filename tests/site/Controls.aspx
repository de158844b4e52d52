<%@ Page Language="C#" %>
<%@ Import Namespace="LanraZo.Web" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		if(!IsPostBack)
		{
			ClientTreeNode fruit = new ClientTreeNode("Fruit", "1");
			fruit.ChildNodes.Add(new ClientTreeNode("Apple", "2"));
			Tree.Nodes.Add(fruit);
			Rows.DataSource = new int[1];
			Rows.DataBind();
		}
		Menu.AutoScrolling = Request.QueryString["scroll"] != null;
		Menu.AutoScrollingEaseIn = 0;
		MenuSection second = Menu.GetSection("second", "Second");
		MenuSection first = Menu.GetSection("first", "First");
		Menu.GetSection("empty", "Empty");
		Menu.GetSection("second", "Renamed").AddHyperlink("home", "Home", "home.aspx", "");
		first.AddSeparator();
		first.AddLiteral("note", "Note");
		first.AddLinkButton("act", "Act", Clicked);
		if(Request.QueryString["notabs"] != null)
			return;
		Tabs.AddTab("url", "Url", "other.aspx");
		Tabs.AddTab("post", "Post", TabClicked, true);
		Tabs.AddTab("third", "Third", TabClicked);
		Tabs.AddTabBarCommand("help", "Help", "help.aspx");
		Tabs.AddTabBarCommand("save", "Save", Clicked);
		Tabs.UseTabSeparator = Request.QueryString["spaced"] != null;
		Tabs.TabMargin = Request.QueryString["spaced"];
	}

	protected void Clicked(object sender, EventArgs e)
	{
		Result.Text = ((Control)sender).ID + " clicked";
	}

	protected void TabClicked(object sender, EventArgs e)
	{
		Clicked(sender, e);
		Tabs.ActiveTabName = ((Control)sender).ID;
		Tabs.UpdateTabChanges();
	}

	protected override void Render(HtmlTextWriter writer)
	{
		base.Render(writer);
		writer.Write("<p>Off.ImageUrl=" + Off.ImageUrl + "</p>");
	}
</script>
<html><body><form id="Main" runat="server">
<lz:ClientTreeView ID="Tree" runat="server" ExpandDepth="1" />
<lz:DynamicMenu ID="Menu" runat="server" HorizontalPosition="-150" VerticalPosition="20" MenuCommandNormalCssClass="off" MenuCommandHoverCssClass="on" />
<lz:TabBar ID="Tabs" runat="server" ActiveTabCssClass="active" InactiveTabCssClass="inactive" />
<lz:PopupTextBox ID="Box1" runat="server" PopupUrl="pick.aspx" PopupWidth="300" PopupHeight="200" ButtonImageUrl="btn.png" />
<lz:PopupTextBox ID="Box2" runat="server" PopupUrl="pick.aspx" />
<asp:Repeater ID="Rows" runat="server"><ItemTemplate><lz:PopupTextBox ID="Box" runat="server" PopupUrl="pick.aspx?a='1'" ButtonImageUrl='b"n.png' /></ItemTemplate></asp:Repeater>
<lz:RolloverImageButton ID="On" runat="server" ImageUrl="~/a.png" RolloverImageUrl="~/b.png" DisabledImageUrl="~/c.png" />
<lz:RolloverImageButton ID="Off" runat="server" ImageUrl="~/a.png" RolloverImageUrl="~/b.png" DisabledImageUrl="~/c.png" Enabled="false" />
<asp:Label ID="Result" runat="server" />
</form></body></html>
