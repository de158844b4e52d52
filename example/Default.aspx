<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="LanraZo.Web" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		MenuSection section = Menu.GetSection("links", "Links");
		section.AddHyperlink("popup", "The popup page", "Popup.aspx", "_blank");
		section.AddSeparator();
		section.AddLiteral("note", "A literal");
		section.AddLinkButton("post", "A link button", Clicked);
		Tabs.AddTab("home", "Home tab", Clicked, !IsPostBack);
		Tabs.AddTab("other", "Postback tab", Clicked);
		Tabs.AddTab("link", "URL tab", "Popup.aspx");
		Tabs.AddTabBarCommand("command", "A command", Clicked);
		if(IsPostBack)
			return;
		ClientTreeNode fruit = new ClientTreeNode("Fruit", "fruit");
		fruit.ChildNodes.Add(new ClientTreeNode("Apple", "apple"));
		fruit.ChildNodes.Add(new ClientTreeNode("Pear", "pear"));
		Tree.Nodes.Add(fruit);
		Pick.DataSource = new string[] { "Red", "Green", "Blue", "Yellow" };
		Pick.DataBind();

		DataTable people = new DataTable();
		people.Columns.Add("Name");
		people.Columns.Add("Home Town");
		people.Columns.Add("Age", typeof(int));
		people.Rows.Add("Dora", "Oslo", 41);
		people.Rows.Add("Ann", "Lima", 35);
		people.Rows.Add("Cy", "Bern", 28);
		people.Rows.Add("Bob", "Kyiv", 52);
		people.Rows.Add("Eve", "Accra", 19);
		Grid.DataBindWithSort(people, "Name", true);
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		Sessions.DataSource = SessionUserInfoList.GetDisplayList();
		Sessions.DataBind();
	}

	protected void Clicked(object sender, EventArgs e)
	{
		Click.Text = "Clicked: " + ((Control)sender).ID;
		if(Tabs.FindTab(((Control)sender).ID) != null)
		{
			Tabs.ActiveTabName = ((Control)sender).ID;
			Tabs.UpdateTabChanges();
		}
	}

	protected void Choose_Click(object sender, EventArgs e)
	{
		Chosen.Text = "Chosen colours: " + Pick.SelectedAsText;
	}

	protected void Save_Click(object sender, EventArgs e)
	{
		Saved.Text = "Chosen: " + Fruit.SelectedValuesAsString + "; money: " + Amount.Money + "; phone: " + Phone.Phone;
	}
</script>
<html>
<head>
<title>LanraZo.Web example</title>
<style type="text/css">
	.box { width: 320px; border: 1px solid #669; margin: 8px 0; }
	.groupTitle, .groupFooter { background: #669; color: #fff; }
	.t, .f, .groupContent { padding: 4px 8px; }
	.groupBoxHeader { font-weight: bold; }
	.groupBoxTopLeft, .groupBoxTopRight { border-top: 1px solid #669; }
	.active { background: #669; padding: 2px 8px; } .active a { color: #fff; }
	.inactive { background: #ccd; padding: 2px 8px; }
	.themenuoff { background: #eef; }
	.themenuon { background: #ccf; cursor: pointer; }
</style>
</head>
<body>
<form id="Main" runat="server">
<h1>LanraZo.Web example</h1>
<lz:MessageBox ID="Welcome" runat="server" Text="Welcome to the LanraZo.Web example." />
<lz:AutoSizingDiv ID="Sized" runat="server" AutoResizeWidth="true" WidthPadding="20" BackColor="#EEEEFF">AutoSizingDiv: as wide as the window, less 20 pixels.</lz:AutoSizingDiv>
<p>CheckBoxListFilter:</p>
<lz:CheckBoxListFilter ID="Fruit" runat="server" RepeatDirection="Horizontal">
	<asp:ListItem>Apple</asp:ListItem><asp:ListItem>Banana</asp:ListItem><asp:ListItem>Cherry</asp:ListItem>
</lz:CheckBoxListFilter>
<p>MoneyTextBox: <lz:MoneyTextBox ID="Amount" runat="server" ShowSymbol="true" />
PhoneTextBox: <lz:PhoneTextBox ID="Phone" runat="server" /></p>
<p><lz:ConfirmButton ID="Save" runat="server" Text="Save" ConfirmText="Save these values?" OnClick="Save_Click" />
<asp:Label ID="Saved" runat="server" /></p>
<p><lz:EmailHyperlink ID="Mail" runat="server" Text="Mail us" EmailAddressLocalPart="info" EmailAddressDomainPart="example.com" />
<lz:PopupHyperLink ID="Popup" runat="server" NavigateUrl="~/Popup.aspx" PopupWidth="400" PopupHeight="200" PopupResizable="true" Text="Open a popup" /></p>
<h2>Navigation</h2>
<lz:TabBar ID="Tabs" runat="server" ActiveTabCssClass="active" InactiveTabCssClass="inactive" UseTabSeparator="true" Width="100%" />
<p><asp:Label ID="Click" runat="server" Text="Nothing clicked yet." /></p>
<lz:DynamicMenu ID="Menu" runat="server" />
<lz:ClientTreeView ID="Tree" runat="server" />
<p>PopupTextBox: <lz:PopupTextBox ID="Colour" runat="server" PopupUrl="Popup.aspx" PopupWidth="300" PopupHeight="200" ButtonImageUrl="images/normal.svg" /></p>
<p>RolloverImageButton: <lz:RolloverImageButton ID="Rollover" runat="server" ImageUrl="~/images/normal.svg" RolloverImageUrl="~/images/hover.svg" DisabledImageUrl="~/images/disabled.svg" />
<lz:RolloverImageButton ID="Disabled" runat="server" ImageUrl="~/images/normal.svg" RolloverImageUrl="~/images/hover.svg" DisabledImageUrl="~/images/disabled.svg" Enabled="false" /></p>
<h2>Boxes and row links</h2>
<lz:GroupBox ID="Box" runat="server" CssClass="box" Text="GroupBox title" FooterText="GroupBox footer">The content of a GroupBox.</lz:GroupBox>
<lz:GroupBoxThin ID="Thin" runat="server" Text="GroupBoxThin">The content of a GroupBoxThin.</lz:GroupBoxThin>
<table width="320">
<lz:TrHyperLink ID="RowLink" runat="server" Text="TrHyperLink to the popup page" NavigateUrl="Popup.aspx" />
<lz:TableRowHyperLink ID="TableRowLink" runat="server" Text="TableRowHyperLink to the popup page" NavigateUrl="Popup.aspx" />
</table>
<h2>PickList</h2>
<lz:PickList ID="Pick" runat="server" Rows="5" />
<p><asp:Button ID="Choose" runat="server" Text="Post the choice" OnClick="Choose_Click" />
<asp:Label ID="Chosen" runat="server" /></p>
<h2>SortableGridView</h2>
<lz:SortableGridView ID="Grid" runat="server" SelfSortable="true" SelfPageable="true" AllowSorting="true" AllowPaging="true" PageSize="3" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
		<asp:BoundField DataField="Home Town" HeaderText="Home town" SortExpression="[Home Town]" />
		<asp:BoundField DataField="Age" HeaderText="Age" SortExpression="Age" />
	</Columns>
</lz:SortableGridView>
<h2>Sessions</h2>
<asp:GridView ID="Sessions" runat="server" AutoGenerateColumns="false" EnableViewState="false">
	<Columns>
		<asp:BoundField DataField="UserAgent" HeaderText="User agent" />
		<asp:BoundField DataField="UserLanguages" HeaderText="Languages" />
		<asp:BoundField DataField="HostAddress" HeaderText="Host address" />
		<asp:BoundField DataField="RequestsAsHyperLinkedHtml" HeaderText="Requests" HtmlEncode="false" />
		<asp:BoundField DataField="TotalBytes" HeaderText="Total bytes" />
		<asp:BoundField DataField="SecondsFromLastRequest" HeaderText="Seconds since the last request" />
	</Columns>
</asp:GridView>
</form>
</body>
</html>
