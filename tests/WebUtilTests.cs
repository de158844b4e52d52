/*
 * Checks WebUtil through WebUtil.aspx, where the job query picks a task and its output is read
 * from the pre element with id out. Other tests call WebUtil directly. The page tests cover list
 * selection, text encoding, registered scripts, error reports, sign-in, session expiry and login
 * cookies. Browser keeps the cookies between calls, so sign-in and session state carry from one
 * job to the next.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class WebUtilTests
	{
		/// <summary>
		/// What the page wrote for the job, with the query given.
		/// </summary>
		private static string Job(Browser browser, string query)
		{
			// The job name is sent first, and anything after & in query passes extra arguments
			// such as q.
			return Out(browser.Get("WebUtil.aspx", "job=" + query));
		}

		private static string Out(string html)
		{
			// The output text is HTML-decoded, so the asserts compare plain text.
			return HttpUtility.HtmlDecode(Regex.Match(html, "<pre id=\"out\">(.*?)</pre>", RegexOptions.Singleline).Groups[1].Value);
		}

		[Fact]
		public void PageSelectsTheListItemByText()
		{
			string html = new Browser().Get("WebUtil.aspx", "job=list");
			Assert.Contains("<option value=\"a\">Ay</option>", html);
			Assert.Contains("<option selected=\"selected\" value=\"b\">Bee</option>", html);
		}

		[Fact]
		public void ListSelectionForms()
		{
			DropDownList list = new DropDownList();
			list.Items.Add(new ListItem("Ay", "a"));
			list.Items.Add(new ListItem("Bee", "b"));
			// ByValue and ByText select the matching item. Empty or null values leave the
			// selection and the items alone, so a is still selected and there are still two items.
			WebUtil.SelectListItemByValue(list, "b");
			Assert.Equal("b", list.SelectedValue);
			WebUtil.SelectListItemByText(list, "Ay");
			Assert.Equal("a", list.SelectedValue);
			WebUtil.SelectListItemByValue(list, "");
			WebUtil.SelectListItemByText(list, null, "x");
			WebUtil.SelectListItemByValue(list, null, "x");
			Assert.Equal("a", list.SelectedValue);
			Assert.Equal(2, list.Items.Count);
			// Given both text and value, an existing value is selected without adding an item. An
			// unknown value adds an item, here Sea with value c.
			WebUtil.SelectListItemByValue(list, "Other text", "b");
			Assert.Equal("b", list.SelectedValue);
			Assert.Equal(2, list.Items.Count);
			WebUtil.SelectListItemByValue(list, "Sea", "c");
			Assert.Equal("c", list.SelectedValue);
			// With a null value, Dee is added with its text as its value, and only one item is
			// left selected.
			WebUtil.SelectListItemByText(list, "Dee", null);
			Assert.Equal("Dee", list.SelectedValue);
			Assert.Equal(1, list.Items.Cast<ListItem>().Count(item => item.Selected));
		}

		[Fact]
		public void TextIsEncodedOnlyInTheColumnAndLinesBecomeBreaks()
		{
			// The output has three parts: encoded text, raw column text, and text with its line
			// breaks turned into <br />.
			Assert.Equal("&lt;b&gt;&amp;|<i>|a&lt;<br />b<br />c", Job(new Browser(), "text"));
		}

		[Fact]
		public void CleanUnixCrLfOnlyChangesTextWithoutCr()
		{
			// Only text without any \r has each \n turned into \r\n. Text that holds a \r comes
			// back unchanged.
			Assert.Equal("a\r\nb\r\n", WebUtil.CleanUnixCrLf("a\nb\n"));
			Assert.Equal("a\rb\n", WebUtil.CleanUnixCrLf("a\rb\n"));
		}

		[Fact]
		public void AppendUrlParamSkipsEmptyValues()
		{
			StringBuilder parameters = new StringBuilder();
			WebUtil.AppendUrlParam(parameters, "a", "1");
			WebUtil.AppendUrlParam(parameters, "b", "");
			WebUtil.AppendUrlParam(parameters, "c", null);
			WebUtil.AppendUrlParam(parameters, "d", "2");
			// Empty and null values add nothing, so the result has no empty or dangling pairs.
			Assert.Equal("a=1&d=2", parameters.ToString());
		}

		[Fact]
		public void PageScriptsAreRegistered()
		{
			string html = new Browser().Get("WebUtil.aspx", "job=scripts");
			Assert.Contains("  object=\"floater\";\r\n  yy=eval(y) + 25;\r\n", html);
			Assert.Contains("<script language=\"javascript\">beginScroller()</script>", html);
			// The focus script appears once and targets List by default, or the id given in q.
			Assert.Single(Regex.Matches(html, "control.focus()"));
			Assert.Contains("document.getElementById(\"List\");", html);
			Assert.Contains("document.getElementById(\"box\");", new Browser().Get("WebUtil.aspx", "job=scripts&q=box"));
		}

		[Fact]
		public void ErrorReportGivesTheRequest()
		{
			Browser browser = new Browser();
			browser.Headers.AddRange(new[] { "User-Agent", "Tester" });
			browser.Get("WebUtil.aspx", "job=error");
			// A GET reports Form Data: None. A POST lists each field with its value quoted and
			// indented by three spaces, and leaves out fields starting with __.
			Assert.Equal("Boom\r\nPath: /WebUtil.aspx\r\nQuerystring: job=error\r\nForm Data: None\r\nUserAgent: Tester", Job(browser, "error"));
			string report = Out(browser.Post("name", "ann"));
			Assert.Contains("\r\nForm Data:\r\n   name = \"ann\"\r\nUserAgent: Tester", report);
			Assert.DoesNotContain("__", report);
		}

		[Fact]
		public void ErrorReportWithUserNameGivesTheSession()
		{
			Browser browser = new Browser();
			string report = Job(browser, "error&q=bob");
			// The report's session id must equal the ASP.NET_SessionId cookie that Browser kept
			// from the same request.
			Assert.Equal("UNHANDLED Exception:\r\nBoom\r\nUser Name: bob\r\nSessionID: " + browser.Cookies["ASP.NET_SessionId"] + "\r\nForm Data: None\r\n", report);
			report = Out(browser.Post("name", "ann"));
			Assert.Contains("Form Data:\r\n", report);
			Assert.Contains("   name = \"ann\"\r\n", report);
			Assert.DoesNotContain("__VIEWSTATE", report);
			Job(browser, "login&q=0");
			// After the login job, an empty q makes the report name the signed-in user, ann.
			Assert.Contains("User Name: ann\r\n", Job(browser, "error&q="));
		}

		[Fact]
		public void SignedInUserHasTheRolesOnTheNextRequest()
		{
			Browser browser = new Browser();
			Assert.Equal("False||False|False", Job(browser, "whoami"));
			// q=0 gives a session timeout of 45, and q=5 gives 5. whoami then reports the same
			// value.
			Assert.Equal("session timeout 45", Job(browser, "login&q=0"));
			// The .MONOAUTH cookie must carry HttpOnly.
			Assert.Matches("\\.MONOAUTH=[^\n]*HttpOnly", browser.SetCookies);
			Assert.Equal("True|ann|True|False|45", Job(browser, "whoami"));
			Assert.Equal("session timeout 5", Job(browser, "login&q=5"));
			Assert.Equal("True|ann|True|False|5", Job(browser, "whoami"));
			// Swapping the first character of the cookie between A and B alters the ticket, and
			// the next request is no longer signed in.
			browser.Cookies[".MONOAUTH"] = (browser.Cookies[".MONOAUTH"][0] == 'A' ? "B" : "A") + browser.Cookies[".MONOAUTH"].Substring(1);
			Assert.StartsWith("False|", Job(browser, "whoami"));
		}

		[Fact]
		public void SessionIsExpiredOnlyForAnOldSessionCookie()
		{
			Assert.Equal("False", Job(new Browser(), "expired"));
			Browser browser = new Browser();
			// A session id cookie the server never issued counts as expired, while a browser with
			// no cookie does not.
			browser.Cookies["ASP.NET_SessionId"] = "0123456789ABCDEF01234567";
			Assert.Equal("True", Job(browser, "expired"));
		}

		[Theory]
		[InlineData("all", 30, 30)]
		[InlineData("user", 30, -30 * 365)]
		[InlineData("none", -30 * 365, -30 * 365)]
		public void LoginCookiesAreRememberedOrExpired(string remember, int userDays, int passwordDays)
		{
			Browser browser = new Browser();
			Job(browser, "remember&q=" + remember);
			// Each expiry must fall between ten days before and one day after the expected offset
			// from the current time.
			Assert.InRange((Expires(browser.SetCookies, "appUserName") - DateTime.UtcNow).TotalDays, userDays - 10, userDays + 1);
			Assert.InRange((Expires(browser.SetCookies, "appUserPassword") - DateTime.UtcNow).TotalDays, passwordDays - 10, passwordDays + 1);
			if(remember == "all")
				Assert.Matches("appUserPassword=hash; [^\n]*HttpOnly", browser.SetCookies);
		}

		private static DateTime Expires(string setCookies, string name)
		{
			// Reads the expires attribute from that cookie's Set-Cookie line and compares it in
			// UTC.
			return DateTime.Parse(Regex.Match(setCookies, name + "=[^\n]*expires=([^;\n]*)").Groups[1].Value).ToUniversalTime();
		}

		[Fact]
		public void HasLoginCookieReadsTheRequest()
		{
			Browser browser = new Browser();
			// Without cookies the job gives False and two empty fields. With both cookies set it
			// gives True and their values.
			Assert.Equal("False||", Job(browser, "has"));
			browser.Cookies["appUserName"] = "ann";
			browser.Cookies["appUserPassword"] = "hash";
			Assert.Equal("True|ann|hash", Job(browser, "has"));
		}
	}
}
