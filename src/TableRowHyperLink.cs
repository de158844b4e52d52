/*
 * Renders a table row of one cell showing Text, writing the markup itself instead of using the
 * base row's children. When NavigateUrl is set, the text is wrapped in a link and clicking
 * anywhere in the cell calls navigate with that URL. Inline mouse handlers swap the cell's class
 * between CssClassOn and CssClassOff for a hover effect. Its own properties are plain fields, not
 * view state, so they must be set on every request.
 */
using System.Web.UI;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Web.UI.HtmlControls;


namespace LanraZo.Web {
	public class TableRowHyperLink : HtmlTableRow {
		private string _CssClassOff;
		private string _CssClassOn;
		private string _NavigateUrl;
		private string _Text;
		[
		Bindable(true),
		DefaultValue(""),
		Category("Appearance"),
		Description("Text to display.")
		]
		public string Text {
			get { return _Text;}
			set { _Text = value;}
		}
		[
		Bindable(true),
		DefaultValue(""),
		Category("Appearance"),
		Description("Url to navigate to.")
		]
		public string NavigateUrl {
			get { return _NavigateUrl;}
			set { _NavigateUrl = value;}
		}
		[
		Bindable(true),
		DefaultValue(""),
		Category("Appearance"),
		Description("CSS class name applied to control when inactive.")
		]
		public string CssClassOff {
			get { return _CssClassOff;}
			set { _CssClassOff = value;}
		}
		[
		Bindable(true),
		DefaultValue(""),
		Category("Appearance"),
		Description("CSS class name applied to control when hover.")
		]
		public string CssClassOn {
			get { return _CssClassOn;}
			set { _CssClassOn = value;}
		}

		/// <summary>
		/// Default row classes are themenuoff and themenuon; alignment defaults to Center and
		/// Middle.
		/// </summary>
		public TableRowHyperLink() {
			_CssClassOff = "themenuoff";
			_CssClassOn = "themenuon";
			Align = "Center";
			VAlign = "Middle";
		}
		protected override void Render(HtmlTextWriter writer) {
			if ( Visible ) {
				// The cell starts with the off class, and each attribute below is written only
				// when its value is non-empty; the defaults give vAlign="Middle" and
				// align="Center".
				writer.Write("<TR><TD class=\"");
				writer.Write(_CssClassOff);
				writer.Write("\" noWrap ");
				if ( VAlign.Length > 0 ) {
					writer.Write("vAlign=\"");
					writer.Write(VAlign);
					writer.Write("\" ");
				}
				if ( Align.Length > 0 ) {
					writer.Write("align=\"");
					writer.Write(Align);
					writer.Write("\" ");
				}
				if ( _CssClassOn != null && _CssClassOn.Length > 0 ) {
					writer.Write("onmouseover=\"this.className='");
					writer.Write(_CssClassOn);
					writer.Write("'\" ");
				}
				if ( _CssClassOff != null && _CssClassOff.Length > 0 ) {
					writer.Write("onmouseout=\"this.className='");
					writer.Write(_CssClassOff);
					writer.Write("'\" ");
				}
				// With an empty or null URL the cell gets no click handler and the text is written
				// without a link.
				if ( NavigateUrl != null && NavigateUrl.Length > 0 ) {
					writer.Write("onclick=\"navigate('");
					writer.Write(NavigateUrl);
					writer.Write("')\"");
				}
				writer.Write(">");
				if ( NavigateUrl != null && NavigateUrl.Length > 0 ) {
					writer.Write("<A href=\"");
					writer.Write(NavigateUrl);
					writer.Write("\">");
				}
				writer.Write(Text);
				if ( NavigateUrl != null && NavigateUrl.Length > 0 )
					writer.Write("</A>");
				writer.Write("</TD></TR>");
			}
		}

	}
}
