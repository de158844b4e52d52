/*
 * Checks PickList on PickList.aspx: its binding of arrays, tables, views and data sets, what comes
 * back after a postback, and the script its modes render. Options reads the Source and Dest
 * selects out of the HTML. The direct tests build PickList objects to check bad data sources and
 * unknown keys.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class PickListTests
	{
		/// <summary>
		/// The options of one of the two lists, as "value=text".
		/// </summary>
		private static string[] Options(string html, string list)
		{
			// This is the select named Pick$ plus the list name, up to its closing tag. Each
			// option becomes value=text.
			string select = Regex.Match(html, "name=\"Pick\\$" + list + "\".*?</select>", RegexOptions.Singleline).Value;
			return Regex.Matches(select, "<option value=\"([^\"]*)\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
		}

		[Fact]
		public void BoundArrayIsPickedAndComesBackFromViewState()
		{
			Browser browser = new Browser();
			string html = browser.Get("PickList.aspx");
			Assert.Equal(new[] { "apple=apple", "Banana=Banana", "Cherry=Cherry" }, Options(html, "Source"));
			Assert.Empty(Options(html, "Dest"));

			// Pick$Result carries the chosen keys as a comma list. After the post, Source loses
			// those items and Dest lists them in the order they were posted.
			html = browser.Post("Pick$Result", "Banana,apple");
			Assert.Equal(new[] { "Cherry=Cherry" }, Options(html, "Source"));
			Assert.Equal(new[] { "Banana=Banana", "apple=apple" }, Options(html, "Dest"));
			Assert.Contains("<span id=\"Result\">Banana,apple|Banana;apple</span>", html);
		}

		[Fact]
		public void HighlightedAndMovedOptionsInThePostAreIgnored()
		{
			Browser browser = new Browser();
			browser.Get("PickList.aspx");
			// Values posted for the two selects themselves do not change the result, which comes
			// from Pick$Result alone.
			string html = browser.Post("Pick$Result", "Banana,apple", "Pick$Source", "Cherry", "Pick$Dest", "Banana");
			Assert.Contains("<span id=\"Result\">Banana,apple|Banana;apple</span>", html);
		}

		[Fact]
		public void TableBindsItsFieldsFormatAndViewFilter()
		{
			// filter=Id>1 leaves only Bob, and the option text comes out formatted as [Bob] for
			// both a table and a view.
			string html = new Browser().Get("PickList.aspx", "source=table&filter=Id>1");
			Assert.Equal(new[] { "2=[Bob]" }, Options(html, "Source"));
			Assert.Equal(new[] { "2=[Bob]" }, Options(new Browser().Get("PickList.aspx", "source=view&filter=Id>1"), "Source"));
		}

		[Fact]
		public void DataSetBindsTheFirstTableOrItsDataMember()
		{
			// With source=set the first table gives a single option, first. With source=member the
			// named member gives Ann and Bob.
			Assert.Equal(new[] { "first=first" }, Options(new Browser().Get("PickList.aspx", "source=set"), "Source"));
			Assert.Equal(new[] { "1=[Ann]", "2=[Bob]" }, Options(new Browser().Get("PickList.aspx", "source=member"), "Source"));
		}

		[Fact]
		public void OtherDataSourceTypesThrow()
		{
			PickList pick = new PickList();
			pick.DataSource = 5;
			Assert.Throws<ArgumentException>(() => pick.DataBind());
		}

		[Fact]
		public void MoveButtonsOnlyInUserModeAndAlphaSortsOnAdd()
		{
			string user = new Browser().Get("PickList.aspx");
			Assert.Contains("value=\"Move Up\"", user);
			// The third argument of __PLAdd is false in the default mode and true with mode=Alpha,
			// and the Move buttons disappear with Alpha.
			Assert.Contains("__PLAdd(this.form.Pick_Source, this.form.Pick_Dest,false, this.form.Pick_Result);", user);
			string alpha = new Browser().Get("PickList.aspx", "mode=Alpha");
			Assert.DoesNotContain("Move Up", alpha);
			Assert.DoesNotContain("Move Down", alpha);
			Assert.Contains("__PLAdd(this.form.Pick_Source, this.form.Pick_Dest,true, this.form.Pick_Result);", alpha);
		}

		[Fact]
		public void SelectingAnUnknownKeyIgnoresIt()
		{
			PickList pick = new PickList();
			pick.Items.Add("a");
			pick.Items.Add("b");
			// The unknown key zz is dropped, so only b ends up selected.
			pick.SelectedAsArray = new[] { "zz", "b" };
			Assert.Equal("b", pick.SelectedAsText);
		}
	}
}
