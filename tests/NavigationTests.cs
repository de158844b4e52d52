/*
 * Checks the navigation controls on Controls.aspx: tree anchors, sectioned menu, tab bar, popup
 * text boxes and rollover image buttons. Most tests read the first GET of the page, and Click
 * loads the page again and posts a control event to test postbacks. Query strings such as scroll,
 * spaced and notabs select page variants, and an IE User-Agent gets its own menu markup. The last
 * tests build TabBar objects directly to check its argument checks and its active-tab fallback.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class NavigationTests
	{
		/// <summary>
		/// One GET is shared by all tests that only read the first render of the page.
		/// </summary>
		private static readonly string Html = new Browser().Get("Controls.aspx");

		private static string Click(string target)
		{
			// The page is loaded first so that Post has its hidden fields, then __EVENTTARGET
			// names the control whose postback event runs.
			Browser browser = new Browser();
			browser.Get("Controls.aspx");
			return browser.Post("__EVENTTARGET", target);
		}

		private static string Between(string html, string start, string end)
		{
			// Returns the text from the first start up to, but not including, the first end after
			// it. The start text must be present on the page.
			int from = html.IndexOf(start);
			return html.Substring(from, html.IndexOf(end, from) - from);
		}

		[Fact]
		public void TreeNodesCarryTheirAnchorAlsoAfterAPostback()
		{
			// Each node's anchor is an empty a element that sits right before the node's text
			// link.
			Assert.Contains("<a id=\"a1\" /><a id=\"Tree_0_txt\"", Html);
			Assert.Contains("<a id=\"a2\" /><a id=\"Tree_0_0_txt\"", Html);
			// After a postback the anchors must still be there, in the same place.
			string html = Click("Menu$act");
			Assert.Contains("<a id=\"a1\" /><a id=\"Tree_0_txt\"", html);
			Assert.Contains("<a id=\"a2\" /><a id=\"Tree_0_0_txt\"", html);
		}

		[Fact]
		public void MenuSectionsRenderInTheOrderFirstAskedFor()
		{
			string menu = Between(Html, "<td><B>Second</B>", "</table>");
			// The regex fixes the order of the menu: Second, then Home's link, then First.
			Assert.Matches("<td><B>Second</B></td>\\s*</tr><tr>\\s*<td style=\"white-space:nowrap;\"><a id=\"Menu_home\" href=\"home.aspx\">Home</a></td>\\s*</tr><tr>\\s*<td><B>First</B>", menu);
			Assert.Contains("<td><font color=\"black\">Note</font></td>", menu);
			// Neither Empty nor Renamed may show up anywhere in the menu slice.
			Assert.DoesNotContain("Empty", menu);
			Assert.DoesNotContain("Renamed", menu);
			Assert.Contains("act clicked", Click("Menu$act"));
		}

		[Fact]
		public void MenuHyperlinkIsACellForInternetExplorer()
		{
			Browser browser = new Browser();
			// Headers is a flat list of names and values. With this User-Agent the links render as
			// cells that navigate on click and set window.status.
			browser.Headers.AddRange(new[] { "User-Agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)" });
			string html = browser.Get("Controls.aspx");
			Assert.Contains("<td class=\"off\" onclick=\"navto(&#39;home.aspx&#39;)\" onmouseover=\"this.className=&#39;on&#39;; window.status=&#39;home.aspx&#39;;\" onmouseout=\"this.className=&#39;off&#39;; window.status=&#39;&#39;;\" style=\"white-space:nowrap;\">Home</td>", html);
			Assert.Contains("<td class=\"off\" onmouseover=\"this.className=&#39;on&#39;\" onmouseout=\"this.className=&#39;off&#39;\" style=\"white-space:nowrap;\"><a id=\"Menu_act\"", html);
		}

		[Fact]
		public void AutoScrollingWrapsTheMenuAndFloatsIt()
		{
			// Without scroll the floating script is absent. With scroll=1 the menu is wrapped in a
			// div named Menu, and JSFX_FloatDiv moves it.
			Assert.DoesNotContain("JSFX_FloatDiv", Html);
			string html = new Browser().Get("Controls.aspx", "scroll=1");
			Assert.Contains("<div id=\"Menu\"><table", html);
			Assert.Contains("this.cx += (pX + this.sx - this.cx)/1;this.cy += (pY + this.sy - this.cy)/1;", html);
			Assert.Contains("JSFX_FloatDiv(\"Menu\",-150,20).flt();", html);
		}

		[Fact]
		public void TabBarMarksTheActiveTabAndRunsTheClickedTabsHandler()
		{
			// Post is active on the first load and the other tabs are inactive.
			Assert.Contains("<td class=\"inactive\"><a id=\"Tabs_url\" href=\"other.aspx\">Url</a></td><td class=\"active\"><a id=\"Tabs_post\" href=\"javascript:__doPostBack(&#39;Tabs$post&#39;,&#39;&#39;)\">Post</a></td><td class=\"inactive\"><a id=\"Tabs_third\"", Html);
			// Commands sit in the width:100% cell, separated by two non-breaking spaces and a
			// middle dot.
			Assert.Contains("<td style=\"width:100%;\"><a id=\"Tabs_help\" href=\"help.aspx\">Help</a>&nbsp;&nbsp;·&nbsp;&nbsp;<a id=\"Tabs_save\"", Html);
			// After Tabs$third is clicked, its handler output appears and the active class moves
			// from post to third.
			string html = Click("Tabs$third");
			Assert.Contains("third clicked", html);
			Assert.Contains("<td class=\"inactive\"><a id=\"Tabs_post\"", html);
			Assert.Contains("<td class=\"active\"><a id=\"Tabs_third\"", html);
			Assert.Contains("save clicked", Click("Tabs$save"));
		}

		[Fact]
		public void SeparatorAndMarginAddCellsToEveryRow()
		{
			// Counts the td openings in each tr of the Tabs table.
			Func<string, int[]> cells = html => Regex.Matches(Between(html, "id=\"Tabs\"", "</table>"), "<tr>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(row => Regex.Matches(row.Value, "<td").Count).ToArray();
			// By default there are three rows of four cells each. With spaced=3 every row grows to
			// seven cells, and notabs=1 leaves the table out entirely.
			Assert.Equal(new[] { 4, 4, 4 }, cells(Html));
			Assert.Equal(new[] { 7, 7, 7 }, cells(new Browser().Get("Controls.aspx", "spaced=3")));
			Assert.DoesNotContain("id=\"Tabs\"", new Browser().Get("Controls.aspx", "notabs=1"));
		}

		[Fact]
		public void TabNamesAndTextsAreRequired()
		{
			TabBar tabs = new TabBar();
			// A null name or text throws ArgumentNullException and an empty one throws
			// ArgumentException, for AddTab and for AddTabBarCommand alike.
			Assert.Throws<ArgumentNullException>(() => tabs.AddTab(null, "Text", "a.aspx"));
			Assert.Throws<ArgumentException>(() => tabs.AddTab("name", "", (EventHandler)null));
			Assert.Throws<ArgumentNullException>(() => tabs.AddTabBarCommand("name", null, "a.aspx"));
			Assert.Throws<ArgumentException>(() => tabs.AddTabBarCommand("", "Text", (EventHandler)null));
		}

		[Fact]
		public void ActiveTabFallsBackToTheFirstTab()
		{
			TabBar tabs = new TabBar();
			// With no tabs ActiveTab is null, and a name that matches no tab falls back to the
			// first tab added.
			Assert.Null(tabs.ActiveTab);
			tabs.AddTab("first", "First", "a.aspx");
			tabs.AddTab("second", "Second", "b.aspx");
			tabs.ActiveTabName = "none";
			Assert.Equal("first", tabs.ActiveTab.Name);
		}

		[Fact]
		public void PopupTextBoxesShareOneScriptWithTheFormId()
		{
			Assert.Contains("<input type=\"text\" name=\"Box1\" id=\"Box1\" />&nbsp;<INPUT onclick='return __doTextBoxPopup(\"pick.aspx\",\"Box1\", 300, 200)' type=\"image\" src=\"btn.png\"", Html);
			Assert.Contains("<input type=\"text\" name=\"Box2\" id=\"Box2\" />&nbsp;<INPUT onclick='return __doTextBoxPopup(\"pick.aspx\",\"Box2\", 400, 400)'", Html);
			// Both popup boxes use a single __doTextBoxPopup function on the page.
			Assert.Single(Regex.Matches(Html, "function __doTextBoxPopup"));
			// The opened url gets formnameSt=Main. plus the field id, joined with ? or with &
			// depending on whether the url already has a query.
			Assert.Contains("window.open(url+(url.indexOf('?') < 0 ? '?' : '&')+'formnameSt=Main.'+ field,", Html);
			Assert.Contains("name=\"Rows$ctl00$Box\" id=\"Rows_ctl00_Box_0\" />&nbsp;<INPUT onclick='return __doTextBoxPopup(\"pick.aspx?a=\\u00271\\u0027\",\"Rows_ctl00_Box_0\", 400, 400)' type=\"image\" src=\"b&quot;n.png\"", Html);
		}

		[Fact]
		public void RolloverImageButtonSwapsImages()
		{
			Assert.Contains("<input onmouseover=\"this.src=&#39;b.png&#39;\" onmouseout=\"this.src=&#39;a.png&#39;\" type=\"image\" name=\"On\" id=\"On\" src=\"a.png\" />", Html);
			Assert.Matches("name=\"Off\" id=\"Off\" [^>]*src=\"c.png\"", Html);
			// Off renders c.png while its ImageUrl still reads ~/a.png.
			Assert.Contains("<p>Off.ImageUrl=~/a.png</p>", Html);
		}
	}
}
