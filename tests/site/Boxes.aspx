<%@ Page Language="C#" %>
<html><body><form runat="server">
<lz:GroupBox ID="Titled" runat="server" CssClass="box" Text="Title" FooterText="Foot" DefaultButton="Ok"><asp:Button ID="Ok" runat="server" Text="OK" /></lz:GroupBox>
<lz:GroupBox ID="Sprite" runat="server" CssClass="box" TopSpriteImageUrl="~/s.png" TopSpriteImageHeight="12" CornerTopLeftImageUrl="~/tl.png" CornerBottomRightImageUrl="~/br.png">sprite child</lz:GroupBox>
<lz:GroupBox ID="Bare" runat="server" CssClass="box" TopSpriteImageUrl="~/s.png">bare child</lz:GroupBox>
<lz:GroupBox ID="Table" runat="server" Width="300px" BorderColor="Red" HorizontalAlign="Right" Text="T">table child</lz:GroupBox>
<lz:GroupBoxThin ID="Thin" runat="server" Text="Thin" HeaderCssClass="hdr">thin child</lz:GroupBoxThin>
<lz:GroupBoxThin ID="HiddenThin" runat="server" Text="Hidden" Visible="false">hidden child</lz:GroupBoxThin>
<table>
<lz:TrHyperLink ID="Link" runat="server" Text="Go" NavigateUrl="next.aspx" CssClassOn="" />
<lz:TrHyperLink ID="Plain" runat="server" Text="Stay" />
<lz:TableRowHyperLink ID="Row" runat="server" Text="Row" NavigateUrl="row.aspx" />
<lz:TableRowHyperLink ID="HiddenRow" runat="server" Text="secret row" Visible="false" />
</table>
</form></body></html>
