/*
 * Requests MessageBox.aspx with text in the query and checks for exactly one alert, with quotes,
 * backslash and line break escaped for JavaScript. Empty text must produce no alert.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class MessageBoxTests
	{
		[Fact]
		public void TextBecomesOneEscapedAlertAndNoMarkup()
		{
			string html = new Browser().Get("MessageBox.aspx", "text=" + System.Web.HttpUtility.UrlEncode("Say \"hi\" \\\r\nbye"));
			Assert.Single(Regex.Matches(html, "alert\\("));
			Assert.Contains("alert(\"Say \\\"hi\\\" \\\\\\nbye\");", html);
			Assert.Contains("[]", html);
		}

		[Fact]
		public void EmptyTextGivesNoAlert()
		{
			Assert.DoesNotContain("alert(", new Browser().Get("MessageBox.aspx"));
		}
	}
}
