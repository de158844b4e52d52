<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		if(Request.QueryString["mode"] != null)
			Pick.ResultSortMode = (PickList.ResultSort)Enum.Parse(typeof(PickList.ResultSort), Request.QueryString["mode"]);
		if(IsPostBack)
			return;
		DataTable table = new DataTable("people");
		table.Columns.Add("Id");
		table.Columns.Add("Name");
		table.Rows.Add("1", "Ann");
		table.Rows.Add("2", "Bob");
		DataSet set = new DataSet();
		set.Tables.Add("first").Columns.Add("x");
		set.Tables[0].Rows.Add("first");
		set.Tables.Add(table);
		Pick.DataSource = new string[] { "Cherry", "apple", "Banana" };
		if(Request.QueryString["source"] == "set")
			Pick.DataSource = set;
		else if(Request.QueryString["source"] != null)
		{
			Pick.DataTextField = "Name";
			Pick.DataValueField = "Id";
			Pick.DataTextFormatString = "[{0}]";
			Pick.DataMember = "people";
			table.DefaultView.RowFilter = Request.QueryString["filter"];
			Pick.DataSource = Request.QueryString["source"] == "table" ? (object)table : Request.QueryString["source"] == "view" ? (object)table.DefaultView : set;
		}
		Pick.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		Result.Text = Pick.SelectedAsText + "|" + string.Join(";", Pick.SelectedAsArray);
	}
</script>
<html><body><form runat="server"><lz:PickList ID="Pick" runat="server" /><asp:Label ID="Result" runat="server" /></form></body></html>
