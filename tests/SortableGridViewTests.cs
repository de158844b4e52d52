/*
 * Checks the sorting, paging and storage of SortableGrid.aspx. Sorts and page changes are posted
 * as Grid events, and each result is read from the first cell of every row. The stored table is
 * checked by decoding the view state.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class SortableGridViewTests
	{
		private static string FirstColumn(string html)
		{
			// Takes the first cell of each row and joins the values with commas.
			return string.Join(",", Regex.Matches(html, "<tr>\\s*<td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		private static string Sort(Browser browser, string expression)
		{
			// A header click posts Grid as the event target, with Sort$ followed by the sort
			// expression.
			return browser.Post("__EVENTTARGET", "Grid", "__EVENTARGUMENT", "Sort$" + expression);
		}

		[Fact]
		public void HeaderSortTogglesOverTheKeptCopy()
		{
			Browser browser = new Browser();
			Assert.Equal("Ann,Bob,Cy", FirstColumn(browser.Get("SortableGrid.aspx")));
			string html = Sort(browser, "Name");
			// The first sort on Name gives Cy,Bob,Ann. The sorted header gets a Webdings span with
			// 6, and a sort on another column shows 5.
			Assert.Equal("Cy,Bob,Ann", FirstColumn(html));
			Assert.Contains("First</a><span style=\"font-family:webdings;font-size:X-Small;\">6</span>", html);
			html = Sort(browser, "[Last Name]");
			Assert.Equal("Bob,Cy,Ann", FirstColumn(html));
			Assert.Contains("Last</a><span style=\"font-family:webdings;font-size:X-Small;\">5</span>", html);
		}

		[Fact]
		public void BracketedExpressionSortsDescending()
		{
			Browser browser = new Browser();
			browser.Get("SortableGrid.aspx");
			Sort(browser, "[Last Name]");
			// Sorting the same bracketed expression a second time gives Ann,Cy,Bob, and so does a
			// two-column expression sorted twice.
			Assert.Equal("Ann,Cy,Bob", FirstColumn(Sort(browser, "[Last Name]")));
			Sort(browser, "[Last Name],[Name]");
			Assert.Equal("Ann,Cy,Bob", FirstColumn(Sort(browser, "[Last Name],[Name]")));
		}

		[Fact]
		public void UnknownSortColumnIsAnError()
		{
			Browser browser = new Browser();
			browser.Get("SortableGrid.aspx");
			// A column the table does not have makes the response contain Cannot sort on.
			Assert.Contains("Cannot sort on", Sort(browser, "Nope"));
		}

		[Fact]
		public void PagerShowsTheSecondPage()
		{
			Browser browser = new Browser();
			Assert.Equal("Ann,Bob", FirstColumn(browser.Get("SortableGrid.aspx", "paging=1")));
			// With paging=1 a page holds Ann and Bob, and Page$2 shows Cy.
			Assert.Equal("Cy", FirstColumn(browser.Post("__EVENTTARGET", "Grid", "__EVENTARGUMENT", "Page$2")));
		}

		[Fact]
		public void SessionKeepsTheTableOutOfViewState()
		{
			Browser inViewState = new Browser();
			inViewState.Get("SortableGrid.aspx");
			// The view state is decoded from base64 to check whether the DataSet diffgram was
			// stored in it. With session=1 it is not, yet sorting still works from the session
			// copy.
			Assert.Contains("diffgram", ViewState(inViewState));
			Browser inSession = new Browser();
			inSession.Get("SortableGrid.aspx", "session=1");
			Assert.DoesNotContain("diffgram", ViewState(inSession));
			Assert.Equal("Cy,Bob,Ann", FirstColumn(Sort(inSession, "Name")));
		}

		private static string ViewState(Browser browser)
		{
			string value = Regex.Match(browser.Html, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
			return Encoding.UTF8.GetString(Convert.FromBase64String(value));
		}
	}
}
