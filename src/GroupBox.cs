/*
 * Renders a panel as a titled box in one of two markups, chosen by whether CssClass is set: nested
 * divs styled by CSS classes and optional corner images, or a fixed five-column table with
 * border-colored cells and corner images. RenderBeginTag writes everything up to the content area
 * and RenderEndTag writes everything after it, and the base Panel rendering places the child
 * controls between the two calls. Both methods make the same CssClass test, so the tags one opens
 * are the tags the other closes. Title, footer and corner settings are held in plain fields and
 * written into the markup as given.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class GroupBox : System.Web.UI.WebControls.Panel
	{
		/// <summary>
		/// Backs Text; the render methods write this field, not the property, as the title.
		/// </summary>
		private string _TitleText;
		/// <summary>
		/// Backs FooterText, which RenderEndTag writes as the footer.
		/// </summary>
		private string _FooterText;
		private string _TitleOuterCssClass;
		private string _TitleInnerCssClass;
		private string _ContentCssClass;
		private string _FooterOuterCssClass;
		private string _FooterInnerCssClass;
		private string _HelpLinkURL;
		private string _HelpLinkURLTarget;
		private string _HelpLinkImage;
		/// <summary>
		/// The four corner URLs also decide whether the title and footer bars are drawn at all; the
		/// sprite URLs alone do not.
		/// </summary>
		private string _CornerTopLeftImageUrl;
		private string _CornerTopRightImageUrl;
		private string _CornerBottomLeftImageUrl;
		private string _CornerBottomRightImageUrl;
		/// <summary>
		/// Each sprite holds both corners of one bar in a single image: the left corner is shown
		/// from the sprite's top, and the right corner from the given height down.
		/// </summary>
		private string _TopSpriteImageUrl;
		private int _TopSpriteImageHeight;
		private string _BottomSpriteImageUrl;
		private int _BottomSpriteImageHeight;

		#region Properties
		/// <summary>Text to display in the title bar.</summary>
		[
			Category("Appearance"),
			DefaultValue(""),
			Description("Title of group box."),
			Bindable(true)
		] 
		public string Text
		{
			get {return _TitleText;}
			set {_TitleText = value;}
		}
		/// <summary>Text to display in the footer bar.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("Footer of group box."), 
			Bindable(true)
		] 
		public string FooterText 
		{
			get {return _FooterText;}
			set {_FooterText = value;}
		}
		/// <summary>CSS class name used to render the outer title bar.</summary>
		[
			Category("Appearance"), 
			DefaultValue("groupTitle"), 
			Description("Css class of title bar outer div."), 
			Bindable(true)
		] 
		public string TitleOuterCssClass
		{
			// A null or empty stored value yields "groupTitle", so this getter never returns empty
			// and assigning "" restores the default.
			get 
			{
				if (_TitleOuterCssClass == null || _TitleOuterCssClass == "") 
					return "groupTitle";
				else
					return _TitleOuterCssClass;
			}
			set {_TitleOuterCssClass = value;}
		}
		/// <summary>CSS class name used to render the inner title bar.</summary>
		[
			Category("Appearance"), 
			DefaultValue("t"), 
			Description("Css class of title bar inner div."), 
			Bindable(true)
		] 
		public string TitleInnerCssClass
		{
			// Same fallback: null or empty gives "t".
			get 
			{
				if (_TitleInnerCssClass == null || _TitleInnerCssClass == "") 
					return "t";
				else
					return _TitleInnerCssClass;
			}
			set {_TitleInnerCssClass = value;}
		}
		/// <summary>CSS class name used to render the content.</summary>
		[
			Category("Appearance"), 
			DefaultValue("groupContent"), 
			Description("Css class of content area."), 
			Bindable(true)
		]
		public string ContentCssClass
		{
			// Same fallback: null or empty gives "groupContent".
			get 
			{
				if (_ContentCssClass == null || _ContentCssClass == "") 
					return "groupContent";
				else
					return _ContentCssClass;
			}
			set {_ContentCssClass = value;}
		}

		/// <summary>CSS class name used to render the outer footer end.</summary>
		[
			Category("Appearance"), 
			DefaultValue("groupFooter"), 
			Description("Css class of footer outer div."), 
			Bindable(true)
		]
		public string FooterOuterCssClass
		{
			// Same fallback: null or empty gives "groupFooter".
			get 
			{
				if (_FooterOuterCssClass == null || _FooterOuterCssClass == "") 
					return "groupFooter";
				else
					return _FooterOuterCssClass;				
			}
			set {_FooterOuterCssClass = value;}
		}
		/// <summary>CSS class name used to render the inner footer end.</summary>
		[
			Category("Appearance"), 
			DefaultValue("f"),  
			Description("Css class of footer inner div."), 
			Bindable(true)
		]
		public string FooterInnerCssClass
		{
			// Same fallback: null or empty gives "f".
			get 
			{
				if (_FooterInnerCssClass == null || _FooterInnerCssClass == "") 
					return "f";
				else
					return _FooterInnerCssClass;					
			}
			set {_FooterInnerCssClass = value;}
		}
		
		/// <summary>Optional image to display in the top left of the group box.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("URL of optional image to use for top left corner."),
			Bindable(true)
		]		
		public string CornerTopLeftImageUrl 
		{
				get {return _CornerTopLeftImageUrl;}
				set {_CornerTopLeftImageUrl = value;}
		}
		/// <summary>Optional image to display in the top right of the group box.</summary>
		[
			Category("Appearance"), DefaultValue(""), 
			Description("URL of optional image to use for top right corner."),
			Bindable(true)
		]		
		public string CornerTopRightImageUrl 
		{
			get {return _CornerTopRightImageUrl;}
			set {_CornerTopRightImageUrl = value;}
		}
		/// <summary>Optional image to display in the bottom left of the group box.</summary>
		[
			Category("Appearance"), DefaultValue(""), 
			Description("URL of optional image to use for bottom left corner."),
			Bindable(true)
		]
		public string CornerBottomLeftImageUrl 
		{
			get {return _CornerBottomLeftImageUrl;}
			set {_CornerBottomLeftImageUrl = value;}
		}
		/// <summary>Optional image to display in the bottom right of the group box.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("URL of optional image to use for bottom right corner."),
			Bindable(true)
		]
		public string CornerBottomRightImageUrl 
		{
			get {return _CornerBottomRightImageUrl;}
			set {_CornerBottomRightImageUrl = value;}
		}

		/// <summary>Optional png sprite image to display in the top corners.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("URL of optional PNG sprite image to use for top corners."),
			Bindable(true)
		]		
		public string TopSpriteImageUrl
		{
			// Used only for a corner whose own corner URL is empty; each corner URL takes
			// precedence for its own div.
			get {return _TopSpriteImageUrl;}
			set {_TopSpriteImageUrl = value;}
		}
		/// <summary>Optional png sprite image to display in the bottom corners.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("URL of optional PNG sprite image to use for bottom corners."),
			Bindable(true)
		]		
		public string BottomSpriteImageUrl
		{
			get {return _BottomSpriteImageUrl;}
			set {_BottomSpriteImageUrl = value;}
		}

		private int GetDim(string value)
		{
			int t = 0;
			int.TryParse(value, out t);

			return -t;
		}
		/// <summary>Height of the top left image in the sprite.</summary>
		[
			Category("Appearance"), 
			DefaultValue(0), 
			Description("Height of top left image in sprite."),
			Bindable(true)
		]		
		public int TopSpriteImageHeight
		{
			// Written into the right-hand title div's background-position as a negative offset: 12
			// gives "right -12px", which shifts the sprite up 12 pixels to show its lower part.
			get {return _TopSpriteImageHeight;}
			set {_TopSpriteImageHeight = value;}
		}
		/// <summary>Height of the bottom left image in the sprite.</summary>
		[
			Category("Appearance"), 
			DefaultValue(0), 
			Description("Height of bottom left image in sprite."),
			Bindable(true)
		]		
		public int BottomSpriteImageHeight
		{
			// Used the same way for the footer's right-hand div; the left-hand footer div always
			// uses 0px 0px.
			get {return _BottomSpriteImageHeight;}
			set {_BottomSpriteImageHeight = value;}
		}

		[
			Category("Behavior"), 
			DefaultValue(""), 
			Description("Link to Help topic."), 
			Bindable(true)
		]
		public string HelpLinkURL
		{
			get {return _HelpLinkURL;}
			set {_HelpLinkURL = value;}
		}
		[
			Category("Behavior"), 
			DefaultValue(""), 
			Description("Help topic window target."), 
			Bindable(true)
		]
		public string HelpLinkURLTarget
		{
			get {return _HelpLinkURLTarget;}
			set {_HelpLinkURLTarget = value;}
		}
		/// <summary>Specifies help button image.</summary>
		[
			Category("Appearance"), 
			DefaultValue(""), 
			Description("Image for Help button."), 
			Bindable(true)
		]
		public string HelpLinkImage
		{
			get { return _HelpLinkImage; }
			set { _HelpLinkImage = value; }
		}	



		#endregion
		public GroupBox()
		{
		}

		/// <summary>
		/// Writes one attribute as a leading space, the name, and the value in double quotes, so
		/// name class and value box give  class="box". The value is not encoded, so callers pass
		/// text that already fits inside a double-quoted attribute, as the onkeypress handler does
		/// with &amp;#39;.
		/// </summary>
		private void AddAttribute(HtmlTextWriter writer, string name, string value)
		{
			writer.Write(" ");
			writer.Write(name);
			writer.Write("=\"");
			writer.Write(value);
			writer.Write("\"");
		}

		/// <summary>
		/// Writes the markup that comes before the child controls and leaves one element open for
		/// them: the content div in the CSS branch, or the content cell in the table branch.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// A non-empty CssClass selects the div layout; otherwise the table layout is used and
			// CssClass plays no part.
			if (!string.IsNullOrEmpty(CssClass))
			{
				// The outer div takes the control's ClientID as its id, plus its CssClass and
				// inline Style.
				writer.Write("<div id=\"");
				writer.Write(this.ClientID);
				writer.Write("\"");
				if (!string.IsNullOrEmpty(CssClass))
					AddAttribute(writer, "class", CssClass);
				// Style entries are written only when there are some, as one style attribute built
				// from Style.Value.
				if (Style.Count > 0) 
					AddAttribute(writer, "style", Style.Value);
				// DefaultButton is resolved to its ClientID for the ASP.NET default-button script.
				// The quotes are written as &#39; entities because the script sits inside a
				// double-quoted attribute.
				if (!string.IsNullOrEmpty(DefaultButton))
				{
					System.Web.UI.Control c = FindControl(this.DefaultButton);
					// A DefaultButton ID that FindControl cannot resolve adds no handler and
					// raises no error.
					if (c != null)
						AddAttribute(writer, "onkeypress", "javascript:return WebForm_FireDefaultButton(event, &#39;" + c.ClientID + "&#39;)");
				}
				writer.Write(">");	
				writer.WriteLine();
				// Indentation affects only lines started after a WriteLine. The title block raises
				// and lowers it in pairs, so it ends one level deeper than the outer div.
				writer.Indent++;

				// The title bar is drawn when the title text or either top corner URL is set; a
				// top sprite alone draws nothing.
				if (!string.IsNullOrEmpty(_TitleText) || !string.IsNullOrEmpty(_CornerTopLeftImageUrl) || !string.IsNullOrEmpty(_CornerTopRightImageUrl))
				{
					writer.Write("<div ");
					if (!string.IsNullOrEmpty(TitleOuterCssClass))
						AddAttribute(writer, "class", TitleOuterCssClass);

					// The outer div carries the right corner: its own image wins, then the sprite
					// shifted up by TopSpriteImageHeight, and otherwise no style is written. URLs
					// go through ResolveUrl, so app-relative paths starting with ~/ resolve
					// against the application.
					if (!string.IsNullOrEmpty(CornerTopRightImageUrl)) 
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(CornerTopRightImageUrl)+") no-repeat right top;");
					else if (!string.IsNullOrEmpty(TopSpriteImageUrl))
						AddAttribute(writer, "style", "background-image: url(" + ResolveUrl(TopSpriteImageUrl ) + "); background-repeat: no-repeat; background-position: right -" + _TopSpriteImageHeight + "px;" );

					writer.Write(">");
					writer.WriteLine();
					writer.Indent++;
					writer.Write("<div ");
					if (!string.IsNullOrEmpty(TitleInnerCssClass))
						AddAttribute(writer, "class", TitleInnerCssClass);
					// The inner div carries the left corner with the same precedence; here the
					// sprite is shown from its top-left at 0px 0px.
					if (!string.IsNullOrEmpty(CornerTopLeftImageUrl)) 
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(CornerTopLeftImageUrl)+") no-repeat left top;");
					else if (!string.IsNullOrEmpty(TopSpriteImageUrl))
						AddAttribute(writer, "style", "background-image: url(" + ResolveUrl(TopSpriteImageUrl ) + "); background-repeat: no-repeat; background-position: 0px 0px;" );

					writer.Write(">");
					writer.WriteLine();
					writer.Indent++;
					// The title is written as given, so any markup in it is rendered.
					writer.Write(_TitleText);
					writer.Indent--;
					writer.Write("</div>");
					writer.WriteLine();
					writer.Indent--;
					writer.Write("</div>");
					writer.WriteLine();
				}
				
				// Opens the content div and leaves it open; the first </div> in RenderEndTag
				// closes it after the child controls.
				writer.Write("<div ");
				if (!string.IsNullOrEmpty(ContentCssClass))
					AddAttribute(writer, "class", ContentCssClass);
				writer.Write(">");

			}
			else
			{
				// Table layout: a centered five-column grid with no spacing, padding or border, in
				// which the two outer columns on each side form the border and the corners.
				writer.Write("<TABLE id=\"");
				writer.Write(this.ClientID);
					writer.Write("\" cellSpacing=\"0\" cellPadding=\"0\" align=\"center\" border=\"0\"");
				// A width is written only when one is set, as Unit text such as 300px or 50%.
				if (!this.Width.IsEmpty)
				{
					writer.Write(" width=\"");
					writer.Write(this.Width.ToString());
					writer.Write("\"");
				}
				writer.Write(">");
				writer.WriteLine();
				writer.Indent++;
				writer.Write("<TR>");
				writer.WriteLine();
				writer.Indent++;
				// The first row holds the left corner image over two columns, the title cell, and
				// the right corner image over two columns, all on the BorderColor background. The
				// image paths are relative, so the browser resolves them against the page's own
				// URL.
				writer.Write("<TD colspan=\"2\" vAlign=\"top\" width=\"15\" height=\"30\" bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\"><IMG src=\"images/tl_corner.gif\"></TD>");
				writer.WriteLine();
				writer.Write("<TD noWrap align=\"middle\" height=\"30\" bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\" class=\"tablehead\">");
				writer.Write(_TitleText);
				writer.Write("</TD>");
				writer.WriteLine();
				writer.Write("<TD colspan=\"2\" vAlign=\"top\" align=\"right\" width=\"15\" height=\"30\" bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\"><IMG src=\"images/tr_corner.gif\"></TD>");
				writer.WriteLine();
				writer.Indent--;
				writer.Write("</TR>");
				writer.WriteLine();
				// The second row opens the body with a 2px border cell and a 6px spacer cell,
				// followed by the content cell.
				writer.Write("<tr>");
				writer.WriteLine();
				writer.Indent++;
				writer.Write("<TD width=\"2\" bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\"><IMG height=\"5\" src=\"images/spacer.gif\" width=\"2\"></TD>");
				writer.WriteLine();
				writer.Write("<td><IMG height=\"5\" src=\"images/spacer.gif\" width=\"6\"></td>");
				writer.WriteLine();
				// The content cell stays open for the child controls and RenderEndTag closes it.
				// HorizontalAlign, when set, is written by its enum name, such as Center.
				writer.Write("<TD ");
				if (HorizontalAlign != HorizontalAlign.NotSet)
				{
					writer.Write("align=\"");
					writer.Write(HorizontalAlign.ToString());
					writer.Write("\" ");
				}
				writer.Write("width=\"100%\">");
				writer.WriteLine();
			}
		}

		/// <summary>
		/// Closes what RenderBeginTag left open and draws the footer, repeating the same CssClass
		/// test so the same layout is finished.
		/// </summary>
		public override void RenderEndTag(HtmlTextWriter writer)
		{

			if (!string.IsNullOrEmpty(CssClass))
			{
				// Closes the content div.
				writer.Write("</div>");
				writer.WriteLine();

				// The footer bar mirrors the title bar: it is drawn for footer text or either
				// bottom corner URL, but not for a bottom sprite alone.
				if (!string.IsNullOrEmpty(_FooterText) || !string.IsNullOrEmpty(_CornerBottomLeftImageUrl) || !string.IsNullOrEmpty(_CornerBottomRightImageUrl))
				{
					writer.Write("<div ");
					if (!string.IsNullOrEmpty(FooterOuterCssClass))
						AddAttribute(writer, "class", FooterOuterCssClass);
					// The outer div takes the bottom-right corner, falling back to the sprite
					// shifted up by BottomSpriteImageHeight; the inner div takes the bottom-left
					// corner, or the sprite at 0px 0px.
					if (!string.IsNullOrEmpty(CornerBottomRightImageUrl)) 
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(CornerBottomRightImageUrl)+") no-repeat right bottom;");
					else if (!string.IsNullOrEmpty(BottomSpriteImageUrl))
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(BottomSpriteImageUrl)+"); background-repeat: no-repeat; background-position: right -" + _BottomSpriteImageHeight + "px;");

					writer.Write(">");
					writer.WriteLine();
					writer.Indent++;
					writer.Write("<div ");
					if (!string.IsNullOrEmpty(FooterInnerCssClass))
						AddAttribute(writer, "class", FooterInnerCssClass);
					if (!string.IsNullOrEmpty(CornerBottomLeftImageUrl)) 
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(CornerBottomLeftImageUrl)+") no-repeat left bottom;");
					else if (!string.IsNullOrEmpty(BottomSpriteImageUrl))
						AddAttribute(writer, "style", "background: url("+ ResolveUrl(BottomSpriteImageUrl)+"); background-repeat: no-repeat; background-position: 0px 0px;");
					writer.Write(">");
					writer.WriteLine();
					writer.Indent++;
					writer.Write(_FooterText);
					writer.Indent--;
					writer.Write("</div>");
					writer.WriteLine();
					writer.Indent--;
					writer.Write("</div>");
					writer.WriteLine();
				}
				// Closes the outer box div opened in RenderBeginTag.
				writer.Write("</div>");
				writer.WriteLine();
			}
			else
			{
				// Closes the content cell, then completes the second row with a spacer cell and a
				// 2px border cell that match the left side.
				writer.Write("</TD>");
				writer.WriteLine();
				writer.Write("<td><IMG height=\"5\" src=\"images/spacer.gif\" width=\"6\"></td>");
				writer.WriteLine();
				writer.Write("<TD align=\"right\" width=\"2\" bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\"><IMG height=\"5\" src=\"images/spacer.gif\" width=\"2\"></TD>");
				writer.WriteLine();
				writer.Indent--;
				writer.Write("</TR>");	
				writer.WriteLine();

				// Each bottom corner spans two columns and two rows, so the fourth row needs only
				// its middle cell, a 2px border strip.
				writer.Write("<TR>");
				writer.WriteLine();
				writer.Indent++;
				writer.Write("<TD colspan=\"2\" rowspan=\"2\" vAlign=\"top\" width=\"8\" height=\"8\"><IMG src=\"images/bl_corner.gif\"></TD>");
				writer.WriteLine();
				writer.Write("<TD height=\"6\"><IMG height=\"6\" src=\"images/spacer.gif\" width=\"5\"></TD>");
				writer.WriteLine();
				writer.Write("<TD colspan=\"2\" rowspan=\"2\" vAlign=\"top\" width=\"8\" height=\"8\"><IMG src=\"images/br_corner.gif\"></TD>");
				writer.WriteLine();
				writer.Indent--;
				writer.Write("</TR>");
				writer.WriteLine();
				writer.Write("<TR>");
				writer.WriteLine();
				writer.Indent++;
				writer.Write("<TD bgColor=\"");
				writer.Write(System.Drawing.ColorTranslator.ToHtml(this.BorderColor));
				writer.Write("\"><IMG height=\"2\" src=\"images/spacer.gif\" width=\"5\"></TD>");
				writer.WriteLine();
				writer.Indent--;
				writer.Write("</TR>");
				writer.WriteLine();
				// Here the indentation changes made in both methods' table branches net to zero.
				writer.Indent--;
				writer.Write("</TABLE>");
				writer.WriteLine();
			}
		}
	}
}
