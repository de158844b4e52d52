/*
 * Checks the client script that the Common.aspx controls emit, and the server-side parsing of
 * money and phone text. Markup tests read one shared GET of the page and cut single tags out with
 * Tag. The postback test loads the page and posts it with a fresh Browser. The last tests use
 * MoneyTextBox and PhoneTextBox objects directly, with no page involved.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class CommonScriptTests
	{
		private static readonly string Html = new Browser().Get("Common.aspx");

		private static string Tag(string id)
		{
			// Only the opening tag holding that id is returned, because [^<>] keeps the match
			// inside one tag.
			return Regex.Match(Html, "<[^<>]*id=\"" + id + "\"[^<>]*>").Value;
		}

		[Fact]
		public void PageIncludesTheScriptOnceFromWebResource()
		{
			// Exactly one script include from WebResource.axd is allowed. Its src is HTML-encoded,
			// so it is decoded before its query is reused.
			MatchCollection includes = Regex.Matches(Html, "<script src=\"(/WebResource.axd[^\"]*)\"");
			Assert.Single(includes);
			string url = HttpUtility.HtmlDecode(includes[0].Groups[1].Value);
			// Only the part after '?' is passed, because Get takes the page and the query
			// separately.
			string script = new Browser().Get("WebResource.axd", url.Substring(url.IndexOf('?') + 1));
			// The path is resolved against the current directory, and the served script must equal
			// the text of Common.js exactly.
			Assert.Equal(File.ReadAllText("../../../../src/Common.js"), script);
		}

		[Fact]
		public void AutoSizingDivRegistersItsResizeFunctionAndStartupCall()
		{
			// The \r\n in the expected strings means the registered script is compared with its
			// CRLF line breaks.
			Assert.Contains("function ResizePanel() {\r\nAutoResize('Panel',false,true,10,20); }", Html);
			Assert.Contains("ResizePanel();\r\nif(window.addEventListener) window.addEventListener('resize',ResizePanel);\r\nelse window.attachEvent('onresize',ResizePanel);", Html);
			// Each repeated row gets its own function name, built from its client id, so two rows
			// give two distinct startup calls.
			Assert.Contains("ResizeRows_ctl00_Panel_0();", Html);
			Assert.Contains("ResizeRows_ctl01_Panel_1();", Html);
			Assert.Contains("function ResizeRows_ctl01_Panel_1() {", Html);
		}

		[Fact]
		public void CheckBoxListFilterLinksCallAllAndNone()
		{
			Assert.Contains("<a onclick=\"return CheckBoxListFilterCheckAll('Fruit_')\" href=\".\">All</a>", Html);
			Assert.Contains("<a onclick=\"return CheckBoxListFilterCheckNone('Fruit_')\" href=\".\">None</a>", Html);
		}

		[Fact]
		public void ConfirmButtonAsksWithItsTextEscaped()
		{
			// Once HTML-decoded, the handler reads ConfirmButtonClick(this, 'It\'s \\ sure?'),
			// with the apostrophe and the backslash escaped for a JavaScript string.
			Assert.Contains("onclick=\"return ConfirmButtonClick(this, &#39;It\\&#39;s \\\\ sure?&#39;);\"", Tag("Go"));
		}

		[Fact]
		public void EmailHyperlinkPassesDomainThenEscapedLocalPart()
		{
			string link = Tag("Mail");
			Assert.Contains("EmailHyperlinkMailOver(this,&#39;example.com&#39;,&#39;a\\u0027nn&#39;);", link);
			Assert.Contains("rel=\"nofollow\"", link);
			// With no @ anywhere in the tag, the full address never appears in the markup.
			Assert.DoesNotContain("@", link);
		}

		[Fact]
		public void MoneyTextBoxFormatsOnBlurWithMaxLengthOfMaxValue()
		{
			string box = Tag("Amount");
			Assert.Contains("onBlur=\"javascript:MoneyTextBoxFormat(this,true,true,true)\"", box);
			// "$999,999.99" and a minus sign
			Assert.Contains("maxlength=\"12\"", box);
		}

		[Fact]
		public void PhoneTextBoxFormatsFromFocus()
		{
			Assert.Contains("onfocus=\"javascript:PhoneTextBoxFormat(this,false);\"", Tag("Phone"));
		}

		[Fact]
		public void PopupHyperLinkOpensTheResolvedUrl()
		{
			// The url reaches the script as an absolute path in HTML-encoded quotes, followed by
			// the numbers, the flag and the window feature string.
			Assert.Contains("onclick=\"return PopupHyperlinkClick(&quot;/MessageBox.aspx&quot;, 300, 400, false,&quot;,resizable=yes,scrollbars=yes&quot;)\"", Tag("Popup"));
		}

		[Fact]
		public void ClickReadsTheCheckedItemsMoneyAndPhone()
		{
			Browser browser = new Browser();
			browser.Get("Common.aspx");
			// The post carries the page's hidden fields, Go as the pressed button, items 0 and 2
			// of Fruit, and the raw money and phone texts.
			string html = browser.Post("Go", "Go", "Fruit$0", "a", "Fruit$2", "c", "Amount", "$1,234.50", "Phone", "1-555-123-4567");
			// In the Result span, 1234.50 is the money text without its $ and comma, and the phone
			// text is reformatted as (555) 123-4567.
			Assert.Contains("<span id=\"Result\">a,c|a;c|2|False|1234.50|(555) 123-4567</span>", html);
		}

		[Fact]
		public void SelectedValuesAsStringSelectsOnlyThoseValues()
		{
			string html = new Browser().Get("Common.aspx", "select=c,a");
			// Although the query asks for c,a, the checked boxes come out in list order: Fruit_0,
			// then Fruit_2.
			Assert.Equal(new[] { "Fruit_0", "Fruit_2" }, Regex.Matches(html, "id=\"(Fruit_\\d)\"[^>]*checked").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
		}

		[Fact]
		public void MoneyKeepsTheMinusOnlyWhenNegativeIsAllowed()
		{
			MoneyTextBox box = new MoneyTextBox();
			// With AllowNegative off, the minus sign is dropped, so -$1,234.50 reads as 1234.50.
			box.Text = "-$1,234.50";
			Assert.Equal(1234.50M, box.Money);
			box.AllowNegative = true;
			Assert.Equal(-1234.50M, box.Money);
			// Text that does not parse, such as none or 1.2.3-4, reads as 0, and parentheses mark
			// a negative amount.
			box.Text = "none";
			Assert.Equal(0M, box.Money);
			box.Text = "($5.00)";
			Assert.Equal(-5M, box.Money);
			box.Text = "1.2.3-4";
			Assert.Equal(0M, box.Money);
		}

		[Fact]
		public void MoneyToStringForms()
		{
			// Setting the culture fixes the en-US group separator and $ sign that the expected
			// strings use.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			// Without cents, 1234.5 rounds to 1,235. The first bool adds cents and the second adds
			// the currency sign. Null and DBNull format as zero, and the string 12 comes out as
			// 12.
			Assert.Equal("1,235", MoneyTextBox.MoneyToString(1234.5M));
			Assert.Equal("0", MoneyTextBox.MoneyToString(0M));
			Assert.Equal("1,234.50", MoneyTextBox.MoneyToString(1234.5M, true));
			Assert.Equal("$1,234.50", MoneyTextBox.MoneyToString(1234.5M, false, true));
			Assert.Equal("0.00", MoneyTextBox.MoneyToString((object)null, true));
			Assert.Equal("$0.00", MoneyTextBox.MoneyToString(DBNull.Value, false, true));
			Assert.Equal("12", MoneyTextBox.MoneyToString((object)"12"));
		}

		[Theory]
		[InlineData("1-555-123-4567", "(555) 123-4567")]
		[InlineData("55512345678", "(555) 123-4567 x8")]
		[InlineData("555-12", "55512")]
		public void PhoneFormatsTheNumber(string text, string phone)
		{
			PhoneTextBox box = new PhoneTextBox();
			box.Text = text;
			Assert.Equal(phone, box.Phone);
		}
	}
}
