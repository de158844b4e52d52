/*
 * Checks the session list that Sessions.aspx displays: languages, recent requests and total posted
 * bytes per session. Each test uses a fresh GUID as its User-Agent, so its entries can be told
 * apart from those left by other tests.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class SessionInfoTests
	{
		/// <summary>
		/// A browser with a User-Agent of its own, so its sessions can be told apart in the display list.
		/// </summary>
		private static Browser NewBrowser(string agent)
		{
			Browser browser = new Browser();
			// Headers holds name, value pairs. The space after the comma in Accept-Language does
			// not come back in the entry.
			browser.Headers.AddRange(new[] { "User-Agent", agent, "Accept-Language", "fr-CH, en;q=0.8" });
			return browser;
		}

		/// <summary>
		/// The display list's entries of that User-Agent: languages|requests|total bytes.
		/// </summary>
		private static string[] Entries(string agent)
		{
			string html = new Browser().Get("Sessions.aspx");
			// Entries are read through a fresh Browser, so that read does not add to the session
			// under test.
			return Regex.Matches(html, "<p>" + agent + "\\|(.*)</p>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void SessionIsListedOnceWithItsRequestsInOrder()
		{
			string agent = Guid.NewGuid().ToString();
			Browser browser = NewBrowser(agent);
			browser.Get("MessageBox.aspx");
			browser.Get("Sessions.aspx");
			browser.Get("Sessions.aspx");
			// A single entry lists the two distinct urls requested, and the total is 0 bytes for
			// GET requests.
			Assert.Equal(new[] { "fr-CH,en;q=0.8|/MessageBox.aspx<br/>/Sessions.aspx|0" }, Entries(agent));
		}

		[Fact]
		public void TenRequestsAreKeptAndLongUrlsAreCut()
		{
			string agent = Guid.NewGuid().ToString();
			Browser browser = NewBrowser(agent);
			// After twelve requests only ten are kept, so n=1 and n=2 drop out. The long last url
			// is cut to its first 38 x's plus ....
			for(int i = 1; i <= 11; i++)
				browser.Get("MessageBox.aspx", "n=" + i);
			browser.Get("MessageBox.aspx", "text=" + new string('x', 60));
			string[] requests = Entries(agent)[0].Split('|')[1].Split(new[] { "<br/>" }, StringSplitOptions.None);
			Assert.Equal(10, requests.Length);
			Assert.Equal("/MessageBox.aspx?n=3", requests[0]);
			Assert.Equal("/MessageBox.aspx?text=" + new string('x', 38) + "...", requests[9]);
		}

		[Fact]
		public void PostBodyIsAddedToTotalBytes()
		{
			string agent = Guid.NewGuid().ToString();
			Browser browser = NewBrowser(agent);
			browser.Get("Sessions.aspx");
			browser.Post("extra", "field");
			// The total is 11, which is the length of the body extra=field.
			Assert.EndsWith("|11", Entries(agent)[0]);
		}

		[Fact]
		public void EachSessionHasAnEntryUntilItIsAbandoned()
		{
			string agent = Guid.NewGuid().ToString();
			Browser first = NewBrowser(agent);
			first.Get("MessageBox.aspx");
			// A second browser with the same agent gets its own session and entry. abandon=1 then
			// removes the first browser's entry.
			NewBrowser(agent).Get("MessageBox.aspx");
			Assert.Equal(2, Entries(agent).Length);
			first.Get("Sessions.aspx", "abandon=1");
			Assert.Single(Entries(agent));
		}
	}
}
