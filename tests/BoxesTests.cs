/*
 * Checks the markup that the box controls render on Boxes.aspx and the designer attribute on
 * TrHyperLink. The page is fetched once through Browser, and Control cuts one control's slice out
 * of it so that a test only sees that box's own markup. The row and thin-box tests search the
 * whole page instead. The last test reads the attribute through TypeDescriptor rather than
 * rendering anything.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using Xunit;

namespace LanraZo.Web.Tests
{
	public class BoxesTests
	{
		/// <summary>
		/// Static and read-only, so one GET serves every test in the class and no test can change
		/// the page another test reads.
		/// </summary>
		private static readonly string Html = new Browser().Get("Boxes.aspx");

		/// <summary>
		/// The markup from the element with that id up to the next one of the page's controls.
		/// </summary>
		private static string Control(string id)
		{
			// The match starts at the '<' of the tag holding the id and runs lazily, across lines
			// because of Singleline, up to a newline followed by an opening tag. The lookahead
			// leaves that next tag out, so the slice ends where the page's next top-level element
			// begins. An id absent from the page gives an empty string, and the asserts on it then
			// fail.
			return Regex.Match(Html, "<[^<]*id=\"" + id + "\".*?(?=\n<[^/])", RegexOptions.Singleline).Value;
		}

		[Fact]
		public void GroupBoxCssLayoutHasTitleContentAndFooter()
		{
			string box = Control("Titled");
			// WebForm_FireDefaultButton is the ASP.NET default-button script, so the box is
			// expected to carry a default button that points at the Ok button inside it.
			Assert.StartsWith("<div id=\"Titled\" class=\"box\" onkeypress=\"javascript:return WebForm_FireDefaultButton(event, &#39;Ok&#39;)\">", box);
			// The double space before class is part of the expected markup, while \s* lets the
			// line breaks and indentation between the nested divs vary.
			Assert.Matches("<div  class=\"groupTitle\">\\s*<div  class=\"t\">\\s*Title</div>", box);
			Assert.Contains("<div  class=\"groupContent\"><input type=\"submit\" name=\"Ok\" value=\"OK\" id=\"Ok\" /></div>", box);
			Assert.Matches("<div  class=\"groupFooter\">\\s*<div  class=\"f\">\\s*Foot</div>", box);
		}

		[Fact]
		public void CornerImagesWinOverTheSprite()
		{
			string box = Control("Sprite");
			// The title bar takes the sprite offset by -12px, while the inner t div and the footer
			// use their corner image urls instead of the sprite.
			Assert.Contains("class=\"groupTitle\" style=\"background-image: url(/s.png); background-repeat: no-repeat; background-position: right -12px;\"", box);
			Assert.Contains("class=\"t\" style=\"background: url(/tl.png) no-repeat left top;\"", box);
			Assert.Contains("class=\"groupFooter\" style=\"background: url(/br.png) no-repeat right bottom;\"", box);
		}

		[Fact]
		public void SpriteAloneMakesNoTitleBarAndNoFooter()
		{
			string box = Control("Bare");
			Assert.Contains("<div  class=\"groupContent\">bare child</div>", box);
			// With only a sprite set, the content div must be the whole box.
			Assert.DoesNotContain("groupTitle", box);
			Assert.DoesNotContain("groupFooter", box);
		}

		[Fact]
		public void GroupBoxTableLayoutWithoutCssClass()
		{
			string box = Control("Table");
			// Without a CSS class the table layout is expected, and the uppercase tag and
			// attribute names are compared exactly as written.
			Assert.StartsWith("<TABLE id=\"Table\" cellSpacing=\"0\" cellPadding=\"0\" align=\"center\" border=\"0\" width=\"300px\">", box);
			Assert.Contains("bgColor=\"Red\" class=\"tablehead\">T</TD>", box);
			Assert.Matches("<TD align=\"Right\" width=\"100%\">\\s*table child</TD>", box);
		}

		[Fact]
		public void GroupBoxThinWrapsItsChildrenUnderTheHeader()
		{
			// The missing space before class is part of the expected output, because the compare
			// is exact.
			Assert.Contains("<TD noWrap rowSpan=\"2\"class=\"hdr\">&nbsp;Thin&nbsp;</TD>", Html);
			Assert.Contains("<TD class=\"groupBoxBody\">thin child</TD></TR></TABLE>", Html);
			Assert.DoesNotContain("hidden child", Html);
		}

		[Fact]
		public void RowLinksNavigateFromTheWholeCell()
		{
			// Each row is matched whole, so attribute order and the space before '>' in the Stay
			// row are checked too. A row with no link gets no onclick and no anchor.
			Assert.Contains("<TR><TD class=\"themenuoff\" noWrap align=\"Center\" vAlign=\"Middle\" onmouseout=\"this.className='themenuoff'\" onclick=\"navigate('next.aspx')\"><A href=\"next.aspx\">Go</A></TD></TR>", Html);
			Assert.Contains("<TR><TD class=\"themenuoff\" noWrap align=\"Center\" vAlign=\"Middle\" onmouseover=\"this.className='themenuon'\" onmouseout=\"this.className='themenuoff'\" >Stay</TD></TR>", Html);
			Assert.Contains("<TR><TD class=\"themenuoff\" noWrap vAlign=\"Middle\" align=\"Center\" onmouseover=\"this.className='themenuon'\" onmouseout=\"this.className='themenuoff'\" onclick=\"navigate('row.aspx')\"><A href=\"row.aspx\">Row</A></TD></TR>", Html);
			Assert.DoesNotContain("secret row", Html);
		}

		[Fact]
		public void TrHyperLinkDesignerIsTheDesignerOfTrHyperLink()
		{
			// DesignerAttribute holds the designer as a type name string, and Type.GetType
			// resolves it so it can be compared with the real type.
			DesignerAttribute designer = (DesignerAttribute)TypeDescriptor.GetAttributes(typeof(TrHyperLink))[typeof(DesignerAttribute)];
			Assert.Equal(typeof(TrHyperLinkDesigner), System.Type.GetType(designer.DesignerTypeName));
		}
	}
}
