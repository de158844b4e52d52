/*
 * Renders a hyperlink as a whole table row: one cell that swaps its CSS class on mouse over and
 * out and, when NavigateUrl is set, navigates on click and wraps the text in a link. The designer
 * attribute supplies a design-time view. Render replaces the base link markup entirely, so only
 * the members it reads affect the output.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;



namespace LanraZo.Web
{
    [Designer(typeof(TrHyperLinkDesigner))]
	public class TrHyperLink : System.Web.UI.WebControls.HyperLink
	{
		private string _CssClassOff;
		private string _CssClassOn;
		private VerticalAlign _VerticalAlign;
		private HorizontalAlign _HorizontalAlign;
		
		/// <summary>CSS class name used to render the control.</summary>
		[ 
			Category("Appearance"), 
			DefaultValue(""), 
			Description("CSS class name applied to control when inactive."), 
			Bindable(true) 
		] 
		public string CssClassOff 
		{
			get {return _CssClassOff;}
			set {_CssClassOff = value;}
		}
		/// <summary>CSS class name used to render the control.</summary>
		[ 
			Category("Appearance"), 
			DefaultValue(""), 
			Description("CSS class name applied to control when hover."), 
			Bindable(true) 
		] 
		public string CssClassOn 
		{
			get {return _CssClassOn;}
			set {_CssClassOn = value;}
		}

		/// <summary>Specifies horizontal alignment of the content in the control.</summary>
		[
			Category("Appearance"), 
			DefaultValue(typeof(HorizontalAlign), "Center"), 
			Description("Specifies the horizontal alignment of the text."),
			TypeConverter(typeof(EnumConverter)),
			Bindable(true)
		]
		public HorizontalAlign HorizontalAlign
		{ 
			get{return _HorizontalAlign;} 
			set {_HorizontalAlign = value;}
		}

		/// <summary>Specifies vertical alignment of the content in the control.</summary>
		[
			Category("Appearance"),
			DefaultValue(typeof(VerticalAlign), "Middle"),
			Description("Specifies the vertical alignment of the text."), 
			TypeConverter(typeof(EnumConverter)),
			Bindable(true)
		]
		public VerticalAlign VerticalAlign
		{
			get{return _VerticalAlign;}
			set{_VerticalAlign = value;}
		}

		/// <summary>
		/// Sets the class names and the centered, middle alignment that the cell renders with until
		/// they are changed.
		/// </summary>
		public TrHyperLink()
		{
			_CssClassOff = "themenuoff";
			_CssClassOn = "themenuon";
			_VerticalAlign = VerticalAlign.Middle;
			_HorizontalAlign = HorizontalAlign.Center;
		}

		/// <summary>
		/// Writes the row itself rather than calling the base, so the control's ID, Style and other
		/// base attributes do not appear in the output.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (Visible == false)
				return; 

			// The cell starts with the off class. The hover handlers then swap className between
			// the on and off classes, and each handler is written only when its class is
			// non-empty.
			writer.Write("<TR><TD class=\"");
			writer.Write(_CssClassOff);
			writer.Write("\" noWrap ");
			if (HorizontalAlign != HorizontalAlign.NotSet)
			{
				writer.Write("align=\"");
				writer.Write(HorizontalAlign.ToString());
				writer.Write("\" ");
			}
			if (VerticalAlign != VerticalAlign.NotSet)
			{
				writer.Write("vAlign=\"");
				writer.Write(VerticalAlign.ToString());
				writer.Write("\" ");
			}
			if (_CssClassOn != null && _CssClassOn.Length > 0)
			{
				writer.Write("onmouseover=\"this.className='");
				writer.Write(_CssClassOn);
				writer.Write("'\" ");
			}
			if (_CssClassOff != null && _CssClassOff.Length > 0)
			{
				writer.Write("onmouseout=\"this.className='");
				writer.Write(_CssClassOff);
				writer.Write("'\" ");
			}
			// With a NavigateUrl, a click anywhere in the cell calls a script function named
			// navigate with the URL, and the text is also wrapped in an anchor to it; the URL is
			// written as given in both places.
			if (this.NavigateUrl != null && this.NavigateUrl.Length > 0)
			{
				writer.Write("onclick=\"navigate('");
				writer.Write(this.NavigateUrl);
				writer.Write("')\"");
			}

			writer.Write(">");

			if (this.NavigateUrl != null && this.NavigateUrl.Length > 0)
			{
				writer.Write("<A href=\"");
				writer.Write(this.NavigateUrl);
				writer.Write("\">");
			}
			// The text is written as given, so any markup in it is rendered.
			writer.Write(this.Text);
			if (this.NavigateUrl != null && this.NavigateUrl.Length > 0)
				writer.Write("</A>");
			writer.Write("</TD></TR>");
		}
	}
}
