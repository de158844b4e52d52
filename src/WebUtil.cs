/*
 * Static helpers for ASP.NET Web Forms pages: they select list items, HTML-encode data columns,
 * build query strings, register small client scripts, format request details for error reports,
 * and manage forms-authentication and remember-me cookies. LoginUserWithRoles stores a
 * comma-separated role string in an encrypted forms ticket. RetrieveLoggedInUserRoles reads that
 * string back on later requests, turns it into a GenericPrincipal, and reissues the cookie when
 * sliding expiration renews the ticket. UpdateLoginCookie, HasLoginCookie and ClearLoginCookie
 * share cookie names built from an application-name prefix. Most members read HttpContext.Current,
 * so they must run inside a request.
 */
namespace LanraZo.Web 
{
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.Configuration;
	using System.Security.Principal;
    
    public class WebUtil 
    {
        /// <summary>
        /// Cookie names are the app name followed by these suffixes; for example, app "Shop" gives
        /// "ShopUserName" and "ShopUserPassword".
        /// </summary>
        const string UserNameCookie = "UserName";
        const string PasswordCookie = "UserPassword";
        
		/// <summary>
		/// The private constructor prevents instances, because every member is static.
		/// </summary>
		private WebUtil() 
        { }

        
        /// <summary>
        /// A null or empty value leaves the current selection alone. Otherwise the selection is
        /// cleared first, so a value missing from the list leaves nothing selected.
        /// </summary>
        public static void SelectListItemByValue( ListControl list, string value ) 
        {
            if( value != null && value.Length > 0 ) 
            {
                list.ClearSelection();
                ListItem matchingItem = list.Items.FindByValue( value );
                if( matchingItem != null )
                    matchingItem.Selected = true;
            }
        }

        /// <summary>
        /// The emptiness check is on text, but the lookup is by value. If no item has that value, a
        /// new item with the given text and value is appended and selected.
        /// </summary>
        public static void SelectListItemByValue(ListControl list, string text, string value) 
        {
            if( text != null && text.Length > 0 ) 
            {
                list.ClearSelection();
                ListItem matchingItem = list.Items.FindByValue(value);
                if (matchingItem != null)
                    matchingItem.Selected = true;
                else 
                {
                    matchingItem = new ListItem(text, value);
                    matchingItem.Selected = true;
                    list.Items.Add(matchingItem);
                }
            }
        }

        /// <summary>
        /// Works like the by-value form but matches the display text.
        /// </summary>
        public static void SelectListItemByText( ListControl list, string text ) 
        {
            if( text != null && text.Length > 0 ) 
            {
                list.ClearSelection();
                ListItem matchingItem = list.Items.FindByText( text );
                if( matchingItem != null )
                    matchingItem.Selected = true;
            }
        }

        /// <summary>
        /// When no item has this text, one is appended and selected. With a null value the
        /// ListItem(text) constructor is used, and that item's value then reads as its text.
        /// </summary>
        public static void SelectListItemByText(ListControl list, string text, string value) 
        {
            if( text != null && text.Length > 0 ) 
            {
                list.ClearSelection();
                ListItem matchingItem = list.Items.FindByText(text);
                if (matchingItem != null)
                    matchingItem.Selected = true;
                else 
                {
                    if( value != null )
                        matchingItem = new ListItem(text, value);
                    else matchingItem = new ListItem(text);
                    matchingItem.Selected = true;
                    list.Items.Add(matchingItem);
                }
            }
        }
        
        /// <summary>
        /// Replaces each cell of the named column, in place, with the HTML-encoded string form of
        /// its value. Any exception is caught and ignored, including one from a column name that is
        /// not in the table. In that case, rows processed before the failure stay encoded.
        /// </summary>
        public static void HtmlEncodeColumn(DataTable table, string column) 
        {
            try 
            {
                if( table.Rows.Count > 0 ) 
                {
                    int columnIndex = table.Columns[column].Ordinal;
                    foreach( DataRow row in table.Rows ) 
                    {
                        row[columnIndex] = HttpUtility.HtmlEncode( row[columnIndex].ToString() );
                    }
                }
            } 
            catch { }
        }
        
        /// <summary>
        /// Only the first table in the set is processed; a set with no tables is left unchanged.
        /// </summary>
        public static void HtmlEncodeColumn(DataSet data, string column) 
        {
            if( data.Tables.Count > 0 ) 
            {
                HtmlEncodeColumn(data.Tables[0], column);
            }
        }

        /// <summary>
        /// Null or empty values are skipped, and "&amp;" is inserted only between parameters.
        /// Starting empty, ("id","5") gives "id=5", and then ("q","x") gives "id=5&amp;q=x". Names
        /// and values are appended without URL encoding.
        /// </summary>
        public static void AppendUrlParam( StringBuilder parameters, string name, string value ) 
        {
            if( value != null && value.Length > 0 ) 
            {
                if( parameters.Length > 0 )
                    parameters.Append( "&" );
                parameters.Append( name );
                parameters.Append( "=" );
                parameters.Append( value );
            }
        }

        /// <summary>
        /// Emits a script that moves element objectId every 10 ms to the current vertical scroll
        /// position plus offsetY, so it stays in the same place on screen. The browser-name test
        /// chooses the property names to use. A startup script calls beginScroller once, when the
        /// page loads.
        /// </summary>
        public static void CreatePageScrollingObject( Page page, string objectId, int offsetY ) 
        {
            StringBuilder script = new StringBuilder();
            script.Append( "<SCRIPT LANGUAGE=\"javascript\">\r\n<!--\r\n" );
            script.Append( "var v,Ds,sD,y;\r\n" );
            script.Append( "function beginScroller() {\r\n" );
            script.Append( "  if (navigator.appName == \"Netscape\") {\r\n" );
            script.Append( "    v=\".top=\";\r\n" );
            script.Append( "    dS=\"document.\";\r\n" );
            script.Append( "    sD=\"\";\r\n" );
            script.Append( "    y=\"window.pageYOffset\";\r\n" );
            script.Append( "  }\r\n" );
            script.Append( "  else {\r\n" );
            script.Append( "    v=\".pixelTop=\";\r\n" );
            script.Append( "    dS=\"\";\r\n" );
            script.Append( "    sD=\".style\";\r\n" );
            script.Append( "    y=\"document.body.scrollTop\";\r\n" );
            script.Append( "  }\r\n" );
            script.Append( "  positionScroller();\r\n" );
            script.Append( "}\r\n" );
            script.Append( "function positionScroller() {\r\n" );
            script.Append( "  object=\"" );
            script.Append( objectId );
            script.Append( "\";\r\n" );
            script.Append( "  yy=eval(y) + " );
            script.Append( offsetY );
            script.Append( ";\r\n" );            
            script.Append( "  eval(dS+object+sD+v+yy);\r\n" );
            script.Append( "  setTimeout(\"positionScroller()\",10);\r\n" );
            script.Append( "}\r\n// -->\r\n</script>\r\n" );
            // Both scripts use fixed keys per page type, so only the first registration on a page
            // takes effect.
            page.ClientScript.RegisterClientScriptBlock( page.GetType(), "beginScroller", script.ToString() );
            page.ClientScript.RegisterStartupScript( page.GetType(), "scrollerActivate", "<script language=\"javascript\">beginScroller()</script>" );
        }

        /// <summary>
        /// The element is found by ClientID, the rendered id, and focused only if it exists. The
        /// key "Focus" is shared with the other overload, so only the first focus request on a page
        /// is used.
        /// </summary>
        public static void SetFocusControl( Page page, Control focusControl ) 
        {
            string scriptText = "<script language=\"javascript\">\r\n<!--\r\n" +
                                "  var control = document.getElementById(\"" + focusControl.ClientID + "\");\r\n" +
                                "  if( control != null ) control.focus();\r\n" +
                                "// -->\r\n</script>\r\n";
            
            page.ClientScript.RegisterStartupScript( page.GetType(), "Focus", scriptText );
        }

        /// <summary>
        /// Takes the client-side element id directly rather than a server control.
        /// </summary>
        public static void SetFocusControl( Page page, string focusControl) 
        {
            string scriptText = "<script language=\"javascript\">\r\n<!--\r\n" +
                                "  var control = document.getElementById(\"" + focusControl + "\");\r\n" +
                                "  if( control != null ) control.focus();\r\n" +
                                "// -->\r\n</script>\r\n";
            
            page.ClientScript.RegisterStartupScript( page.GetType(), "Focus", scriptText );
        }

        /// <summary>
        /// Builds a plain-text report with the message, a user name, the session ID, and every
        /// posted form field except __VIEWSTATE. The user name comes from the argument, or else
        /// from the authenticated identity. Session state must be available, because SessionID is
        /// read without a null check.
        /// </summary>
        public static string GetAppErrorAsString(string exceptionMessage, string userName) 
        {
            StringBuilder buffer = new StringBuilder();
            HttpContext httpContext = HttpContext.Current;
            HttpRequest request = httpContext.Request;
            HttpSessionState session = httpContext.Session;

            buffer.AppendFormat( "UNHANDLED Exception:\r\n{0}\r\n", exceptionMessage );
            if( !string.IsNullOrEmpty( userName ) )
                buffer.Append( "User Name: " + userName + "\r\n" );
            else if( httpContext.User.Identity.IsAuthenticated )
                buffer.Append( "User Name: " + httpContext.User.Identity.Name + "\r\n" );
                        
            buffer.Append( "SessionID: " + session.SessionID + "\r\n" );
            StringBuilder formData = new StringBuilder();
            foreach( string key in request.Form.AllKeys ) 
            {
                if( key != "__VIEWSTATE" )
                    formData.AppendFormat( "   {0} = \"{1}\"\r\n", key, request.Form[key] );
            }
            if( formData.Length > 0 ) 
            {
                buffer.Append("Form Data:\r\n");
                buffer.Append( formData );
            }
            else buffer.Append( "Form Data: None\r\n" );

            return buffer.ToString();
        }

        /// <summary>
        /// Recursive, so the innermost exception comes first, followed by each outer one. Each
        /// entry is "[TypeName: message]" followed by the stack trace, with "   at " shortened to
        /// an indent. For example, an IOException wrapping a FormatException yields the
        /// FormatException block, then the IOException block.
        /// </summary>
        private static string GetExceptionMessage( Exception ex ) 
        {
            StringBuilder exceptionMessages = new StringBuilder();
            if( ex.InnerException != null )
                exceptionMessages.Append( GetExceptionMessage( ex.InnerException ) );
            exceptionMessages.Append( "[" );
            exceptionMessages.Append( ex.GetType().Name );
            exceptionMessages.Append( ": " );
            if( ex.Message != null )
                exceptionMessages.Append( ex.Message );
            exceptionMessages.Append( "]\r\n" );
            if( ex.StackTrace != null ) 
                exceptionMessages.Append( ex.StackTrace.Replace( "   at ", "   " ) );
            exceptionMessages.Append( "\r\n\r\n" );

            return exceptionMessages.ToString();
        }

        /// <summary>
        /// The exception chain is built only to check for the viewstate marker; the report itself
        /// uses exception.Message, the path, the query string, form fields not starting with "__",
        /// and the user agent. Any failure while building the report, such as running outside a
        /// request, returns an empty string.
        /// </summary>
        public static string GetAppErrorAsString( Exception exception ) 
        {
            try 
            {
                HttpContext httpContext = HttpContext.Current;
                HttpRequest request = httpContext.Request;
                string exceptionMessage = GetExceptionMessage( exception );
                // Every chain text starts with "[", so the marker can never sit at index zero, and
                // "> 0" matches any occurrence of it.
                if( exceptionMessage.IndexOf( "Invalid_Viewstate_Client_Disconnected" ) > 0 )
                    return string.Empty;
                StringBuilder buffer = new StringBuilder();
                buffer.Append( exception.Message );
                buffer.Append( "\r\nPath: ");
                buffer.Append( request.Path );
                buffer.Append( "\r\nQuerystring: ");
                buffer.Append( request.QueryString.ToString() );
                StringBuilder formData = new StringBuilder();
                foreach( string key in request.Form.AllKeys ) 
                {
                    if( !key.StartsWith("__") )
                        formData.AppendFormat( "\r\n   {0} = \"{1}\"", key, request.Form[key] );
                }
                if( formData.Length > 0 ) 
                {
                    buffer.Append("\r\nForm Data:");
                    buffer.Append( formData );
                }
                else buffer.Append( "\r\nForm Data: None" );
                buffer.Append( "\r\nUserAgent: ");
                buffer.Append( request.UserAgent );
                

                return buffer.ToString();
            } 
            catch 
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A zero timeout tells the full overload to use the configured forms timeout.
        /// </summary>
        public static void LoginUserWithRoles(string login, string roles) 
        { LoginUserWithRoles(login, roles, 0, false); }

        public static void LoginUserWithRoles(string login, string roles, double timoutMinutes) 
        { LoginUserWithRoles(login, roles, timoutMinutes, false); }

        /// <summary>
        /// Creates a version-1 ticket for the login, with roles as UserData, that expires
        /// timoutMinutes from now. The ticket is encrypted into the forms cookie. The cookie gets
        /// an explicit expiry only when persistent; otherwise it is a browser-session cookie.
        /// </summary>
        public static void LoginUserWithRoles(string login, string roles, double timoutMinutes, bool persistent) 
        {
            if( timoutMinutes == 0 ) 
            {
                AuthenticationSection authenticationSection = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
                timoutMinutes = authenticationSection.Forms.Timeout.TotalMinutes;
            }

            HttpContext httpContext = HttpContext.Current;

            // Loads the forms configuration so that FormsCookieName, FormsCookiePath and
            // RequireSSL reflect the settings.
            FormsAuthentication.Initialize();
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1,
                                                                             login,
                                                                             DateTime.Now, 
                                                                             DateTime.Now.AddMinutes(timoutMinutes),
                                                                             persistent, 
                                                                             roles, 
                                                                             FormsAuthentication.FormsCookiePath);
            
            string encTicket = FormsAuthentication.Encrypt(ticket);
            HttpCookie authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encTicket);
            if (ticket.IsPersistent)
                authCookie.Expires = ticket.Expiration;
            authCookie.HttpOnly = true;
            authCookie.Secure = FormsAuthentication.RequireSSL;
            httpContext.Response.Cookies.Add(authCookie);
            // Requires session state. Convert.ToInt32 rounds half to even, so 20.5 minutes becomes
            // 20.
            httpContext.Session.Timeout = Convert.ToInt32(timoutMinutes);
        }

        /// <summary>
        /// Returns false when there is no forms cookie, when it cannot be decrypted, or when the
        /// ticket has expired. Otherwise it sets the request User with roles split on commas.
        /// "Admin,Editor" gives two roles, and empty UserData gives one empty role.
        /// </summary>
        public static bool RetrieveLoggedInUserRoles() 
        {
            HttpContext httpContext = HttpContext.Current;
            HttpCookie authCookie = httpContext.Request.Cookies[FormsAuthentication.FormsCookieName];
            if (authCookie == null)
                return false;
			// Decrypt the ticket from the authentication cookie
            FormsAuthenticationTicket ticket = null;
            try 
            {
                ticket = FormsAuthentication.Decrypt(authCookie.Value);
            }
            catch { return false; }
            if (ticket == null || ticket.Expired)
                return false;
            FormsAuthenticationTicket newTicket = ticket;
            if (FormsAuthentication.SlidingExpiration)
                newTicket = FormsAuthentication.RenewTicketIfOld(ticket);
			// Get the roles for the user
            string[] roles = newTicket.UserData.Split(',');
            httpContext.User = new GenericPrincipal(new FormsIdentity(newTicket), roles);
            if (newTicket != ticket) 
            {
                if (newTicket.IsPersistent)
                    authCookie.Expires = newTicket.Expiration;
                // The incoming request cookie is updated with the renewed ticket and added to the
                // response.
                authCookie.Value = FormsAuthentication.Encrypt(newTicket);
                authCookie.HttpOnly = true;
                authCookie.Secure = FormsAuthentication.RequireSSL;
                if (FormsAuthentication.CookieDomain != null)
                    authCookie.Domain = FormsAuthentication.CookieDomain;
                httpContext.Response.Cookies.Add(authCookie);
            }
            return true;
        }

        /// <summary>
        /// Returns true when a new session was created even though the browser sent a session
        /// cookie, meaning the earlier session has ended. In that case it also signs the user out
        /// of forms authentication. It returns false when session state is unavailable. The cookie
        /// test is a substring search over the whole Cookie header.
        /// </summary>
        public static bool SessionIsExpired() 
        {
            HttpContext httpContext = HttpContext.Current;
            if (httpContext.Session != null) 
            {
                if (httpContext.Session.IsNewSession) 
                {
                    string cookieHeader = httpContext.Request.Headers["Cookie"];
                    string sessionToken = "ASP.NET_SessionId";
                    if (cookieHeader != null && cookieHeader.IndexOf(sessionToken) >= 0) 
                    {
                        if (httpContext.Request.IsAuthenticated)
                            System.Web.Security.FormsAuthentication.SignOut();
                        return true;
                    }
                }
            }
            return false;
        }

        public static string HtmlEncodeWithLines(string s) 
        {
            // Encodes the text, then turns CRLF and lone CR into "<br />"; "a\r\nb" becomes "a<br
            // />b". A lone LF is left unchanged.
            return HttpContext.Current.Server.HtmlEncode( s ).Replace( "\r\n", "\r" ).Replace("\r", "<br />");
        }

        /// <summary>
        /// The password is remembered exactly when the user name is.
        /// </summary>
        public static void UpdateLoginCookie(string appName, string userName, string hashedPassword, bool rememberUser) 
        { UpdateLoginCookie(appName, userName, hashedPassword, rememberUser, rememberUser); }

        /// <summary>
        /// Both cookies last 30 days. If the user name is remembered but the password is not, the
        /// password cookie's expiry is set in the past so the browser drops it. If the user name is
        /// not remembered, both cookies are cleared.
        /// </summary>
        public static void UpdateLoginCookie(string appName, string userName, string hashedPassword, bool rememberUser, bool rememberPassword) 
        {
            HttpContext httpContext = HttpContext.Current;
            if (rememberUser) 
            {
                DateTime cookieExpiry = DateTime.Now.AddDays(30.0);
                HttpCookie cookie = new HttpCookie(appName + UserNameCookie, userName);
                cookie.Expires = cookieExpiry;
                httpContext.Response.Cookies.Add(cookie);
                if (rememberPassword) 
                {
                    cookie = new HttpCookie(appName + PasswordCookie, hashedPassword);
                    cookie.Expires = cookieExpiry;
                    cookie.HttpOnly = true;
                    cookie.Secure = FormsAuthentication.RequireSSL;
                    httpContext.Response.Cookies.Add(cookie);
                } 
                else httpContext.Response.Cookies[appName + PasswordCookie].Expires = DateTime.Now.AddYears(-30);
            }  
            else 
            {
                ClearLoginCookie(appName);
            }
        }

        /// <summary>
        /// Returns true when the user-name cookie is present and copies its value to userName.
        /// hashedPassword is filled only if the password cookie is present; otherwise it keeps the
        /// caller's value.
        /// </summary>
        public static bool HasLoginCookie(string appName, ref string userName, ref string hashedPassword) 
        {
            HttpContext httpContext = HttpContext.Current;
            if (httpContext.Request.Cookies[appName + UserNameCookie] != null) 
            {
                userName = httpContext.Request.Cookies[appName + UserNameCookie].Value.ToString();
                if (httpContext.Request.Cookies[appName + PasswordCookie] != null)
                    hashedPassword = httpContext.Request.Cookies[appName + PasswordCookie].Value.ToString();
                return true;
            } 
            else return false;
        }

        /// <summary>
        /// Setting the expiry decades in the past tells the browser to delete both cookies.
        /// </summary>
        public static void ClearLoginCookie(string appName) 
        {
            HttpContext httpContext = HttpContext.Current;
            if (httpContext.Response.Cookies[appName + UserNameCookie] != null)
                httpContext.Response.Cookies[appName + UserNameCookie].Expires = DateTime.Now.AddYears(-30);
            if (httpContext.Response.Cookies[appName + PasswordCookie] != null)
                httpContext.Response.Cookies[appName + PasswordCookie].Expires = DateTime.Now.AddYears(-30);
        }

        /// <summary>
        /// Text containing any CR is returned unchanged; otherwise each LF becomes CRLF. So "a\nb"
        /// becomes "a\r\nb", while "a\r\nb\nc" stays as it is. textIn must not be null.
        /// </summary>
        public static string CleanUnixCrLf(string textIn) 
        {
            if (textIn.Contains("\r"))
                return textIn;
            // Convert crlf properly
            return textIn.Replace("\n", "\r\n");
        }
    }
}
