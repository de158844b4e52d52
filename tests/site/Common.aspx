<%@ Page Language="C#" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		Rows.DataSource = new int[2];
		Rows.DataBind();
		if(!IsPostBack && Request.QueryString["select"] != null)
			Fruit.SelectedValuesAsString = Request.QueryString["select"];
	}

	protected void Go_Click(object sender, EventArgs e)
	{
		Result.Text = Fruit.SelectedValuesAsString + "|" + string.Join(";", Fruit.SelectedValuesAsStringArray) + "|" + Fruit.NumSelectedItems + "|" + Fruit.AllSelected + "|" + Amount.Money + "|" + Phone.Phone;
	}
</script>
<html><body><form runat="server">
<lz:AutoSizingDiv ID="Panel" runat="server" AutoResizeHeight="true" WidthPadding="10" HeightPadding="20">x</lz:AutoSizingDiv>
<asp:Repeater ID="Rows" runat="server"><ItemTemplate><lz:AutoSizingDiv ID="Panel" runat="server" AutoResizeWidth="true">row</lz:AutoSizingDiv></ItemTemplate></asp:Repeater>
<lz:CheckBoxListFilter ID="Fruit" runat="server">
	<asp:ListItem Value="a">Apple</asp:ListItem><asp:ListItem Value="b">Banana</asp:ListItem><asp:ListItem Value="c">Cherry</asp:ListItem>
</lz:CheckBoxListFilter>
<lz:ConfirmButton ID="Go" runat="server" Text="Go" ConfirmText="It's \ sure?" OnClick="Go_Click" />
<lz:EmailHyperlink ID="Mail" runat="server" Text="Mail" EmailAddressLocalPart="a'nn" EmailAddressDomainPart="example.com" />
<lz:MoneyTextBox ID="Amount" runat="server" ShowSymbol="true" AllowNegative="true" />
<lz:PhoneTextBox ID="Phone" runat="server" AllowExtension="false" />
<lz:PopupHyperLink ID="Popup" runat="server" NavigateUrl="~/MessageBox.aspx" PopupWidth="300" PopupResizable="true" PopupScrollbars="true" Text="Open" />
<asp:Label ID="Result" runat="server" />
</form></body></html>
