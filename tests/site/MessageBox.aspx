<%@ Page Language="C#" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		Msg.Text = Request.QueryString["text"];
	}
</script>
<html><body><form runat="server">[<lz:MessageBox ID="Msg" runat="server" />]</form></body></html>
