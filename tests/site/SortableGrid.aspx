<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	protected void Page_Init(object sender, EventArgs e)
	{
		Grid.SelfPageable = Grid.AllowPaging = Request.QueryString["paging"] != null;
		Grid.StoreDataInSession = Request.QueryString["session"] != null;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if(IsPostBack)
			return;
		DataTable table = new DataTable();
		table.Columns.Add("Name");
		table.Columns.Add("Last Name");
		table.Rows.Add("Cy", "Young");
		table.Rows.Add("Ann", "Zed");
		table.Rows.Add("Bob", "Xu");
		Grid.DataBindWithSort(table, "Name", true);
	}
</script>
<html><body><form runat="server">
<lz:SortableGridView ID="Grid" runat="server" SelfSortable="true" AllowSorting="true" AutoGenerateColumns="false" PageSize="2">
	<Columns>
		<asp:BoundField DataField="Name" HeaderText="First" SortExpression="Name" />
		<asp:BoundField DataField="Last Name" HeaderText="Last" SortExpression="[Last Name]" />
	</Columns>
</lz:SortableGridView>
</form></body></html>
