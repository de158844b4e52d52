<%@ Page Language="C#" %>
<html>
<head><title>Popup</title></head>
<body>
<p>A popup page of the LanraZo.Web example.</p>
</body>
</html>
