<%@ Page Language="C#" %>
<% if(Request.QueryString["abandon"] != null) Session.Abandon(); %>
<% foreach(LanraZo.Web.SessionUserInfo info in LanraZo.Web.SessionUserInfoList.GetDisplayList()) { %>
<p><%= info.UserAgent %>|<%= info.UserLanguages %>|<%= info.RequestsAsString %>|<%= info.TotalBytes %></p>
<% } %>
