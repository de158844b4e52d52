<%@ Page Language="C#" %>
<html>
<head><title>Popup</title></head>
<body>
<p>A popup page of the LanraZo.Web example.</p>
<% if(Request.QueryString["formnameSt"] != null) { %>
<p>Pick a colour: <a href="#" onclick="return pick('Blue');">Blue</a> <a href="#" onclick="return pick('Green');">Green</a></p>
<script type="text/javascript">
// formnameSt is "form.field": the value goes back into that field of the page that opened this one.
function pick(value) {
	var names = "<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["formnameSt"]) %>".split(".");
	window.opener.document.forms[names[0]].elements[names[1]].value = value;
	window.close();
	return false;
}
</script>
<% } %>
</body>
</html>
