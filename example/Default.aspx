<%@ Page Language="C#" %>
<html>
<head><title>LanraZo.Web example</title></head>
<body>
<form runat="server">
<h1>LanraZo.Web example</h1>
<lz:MessageBox ID="Welcome" runat="server" Text="Welcome to the LanraZo.Web example." />
</form>
</body>
</html>
