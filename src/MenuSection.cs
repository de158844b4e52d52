/*
 * Collects the controls of one titled menu section and later writes them into a table, one row
 * each. Callers add hyperlinks, link buttons, literals and separators in display order.
 * CreateChildControls then adds a bold header row, styled with the owning DynamicMenu's section
 * class, followed by one row per collected control. When isIE is true, hyperlinks become clickable
 * cells with script handlers instead of embedded link controls. RemoveExtraSpaces is a separate
 * pass over a control's existing children that hides separators and literals made redundant by
 * repeated separators or hidden items.
 */
namespace LanraZo.Web 
{
	using System.Collections;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	public class MenuSection {

        #region Internal Class
        /// <summary>
        /// Marker type: CreateChildControls and RemoveExtraSpaces recognise separators by this
        /// type, not by their text.
        /// </summary>
        private class Separator : Literal {
            public Separator()
            { this.Text = "nbsp;"; }
        }
        #endregion

		private string _ID;
		private string _Name;
		/// <summary>
		/// Keeps controls in the order they were added; that order becomes the row order in
		/// CreateChildControls.
		/// </summary>
		private ArrayList _Controls;
        /// <summary>
        /// Supplies the CSS class names used when the section is rendered.
        /// </summary>
        private DynamicMenu _Menu;

        #region Properties
        public string ID { get { return _ID; } }
        public string Name { get { return _Name; } }
        #endregion
        #region Ctor
        public MenuSection( DynamicMenu menu, string id, string name )
		{
			_ID = id;
			_Name = name;
			_Controls = new ArrayList();
            _Menu = menu;
		}
        #endregion
        #region Methods

		public void Add( Control control )
		{
			_Controls.Add( control );
		}

        /// <summary>
        /// The link is registered and also returned, so the caller can adjust it further; the same
        /// instance is later either placed in the table or read for its text and URL.
        /// </summary>
        public HyperLink AddHyperlink( string id, string text, string navigateUrl, string target ) 
        {
            HyperLink link = new HyperLink();
            link.ID = id;
            link.Text = text;
            link.NavigateUrl = navigateUrl;
            link.Target = target;
            Add( link );
            return link;
        }

        public LinkButton AddLinkButton( string id, string text, System.EventHandler clickEventHandler ) 
        {
            LinkButton link = new LinkButton();
            link.ID = id;
            link.Text = text;
            link.Click += clickEventHandler;
            // Clicking a menu link button posts back without running the page's validators.
            link.CausesValidation = false;
            Add( link );
            return link;
        }

        public Literal AddLiteral( string id, string text ) 
        {
            Literal literal = new Literal();
            literal.ID = id;
            // The text is placed inside the markup exactly as given, without encoding, and a
            // Literal renders its Text as raw HTML.
            literal.Text = "<font color=\"black\">" + text + "</font>";
            Add( literal );
            return literal;
        }

        public void AddSeparator() 
        {
            Add( new MenuSection.Separator() );
        }

        public void CreateChildControls( Table table, bool isIE ) 
        {
            // An empty section adds nothing, not even its header row. For example, a section with
            // two hyperlinks adds three rows: the header plus one per link.
            if( _Controls.Count == 0 )
                return;
            TableCell cell = new TableCell();
            cell.CssClass = _Menu.SectionCssClass;
            cell.Text = "<B>" + _Name + "</B>";
            TableRow row = new TableRow();
            row.Cells.Add( cell );
            table.Rows.Add( row );
            foreach( Control child in _Controls) 
            {
                row = new TableRow();
                cell = new TableCell();
                // A separator still produces a row, but with an empty cell, which gives a blank
                // line between items.
                if( child is Separator  ) 
                {

                } 
                else if( child is Literal && !(child is LinkButton ) ) 
                {
                    cell.Controls.Add( child );
                    cell.CssClass = _Menu.MenuTextCssClass;
                } 
                else if( child is HyperLink ) 
                {
                    HyperLink link = (HyperLink)child;
                    // For IE the link control itself is not added. The cell shows only the link's
                    // text and navigates through a client-side navto function, which the page must
                    // provide.
                    if( isIE ) 
                    {
                        cell.Attributes["onclick"] = "navto('" + link.NavigateUrl + "')";
                        cell.Attributes["onmouseover"] = "this.className='" + _Menu.MenuCommandHoverCssClass + "'; window.status='" + link.NavigateUrl + "';" ;
                        cell.Attributes["onmouseout"]= "this.className='" + _Menu.MenuCommandNormalCssClass + "'; window.status='';" ;
                        cell.CssClass = _Menu.MenuCommandNormalCssClass;
                        cell.Text = link.Text;
                    } else cell.Controls.Add( child );
                    cell.Wrap = false;
                } 
                else if( child is LinkButton ) 
                {
                    // Link buttons are always embedded as controls so that their postback still
                    // works; IE only adds hover styling.
                    LinkButton link = (LinkButton)child;
                    if( isIE ) 
                    {
                        cell.Attributes["onmouseover"] = "this.className='" + _Menu.MenuCommandHoverCssClass + "'";
                        cell.Attributes["onmouseout"] = "this.className='" + _Menu.MenuCommandNormalCssClass + "'";
                        cell.CssClass = _Menu.MenuCommandNormalCssClass;
                    }
                    cell.Controls.Add( child );
                    cell.Wrap = false;
                }
                // Every child gets a row. A control of any other type leaves its cell empty.
                row.Cells.Add( cell );
                table.Rows.Add( row );
            }
        }

        /// <summary>
        /// Walks the children in order. In a run of separators, every separator after the first is
        /// hidden. A hidden non-separator control marks the next visible Literal to be hidden too.
        /// For example, [Sep, Sep, Link] hides the second Sep, and [hidden Link, Literal] hides the
        /// Literal.
        /// </summary>
        public void RemoveExtraSpaces( Control cell ) 
        {
            bool isSeparatorRequired = false;
            bool lastIsSeparator = false;
            foreach( Control c in cell.Controls ) 
            {
                if( c is Separator  ) 
                {
                    if( lastIsSeparator )
                        c.Visible = false;
                    lastIsSeparator = true;
                } 
                else 
                {
                    if( !c.Visible ) 
                        isSeparatorRequired = true;
                    else if( isSeparatorRequired && c is Literal ) 
                    {
                        isSeparatorRequired = false;
                        // lastIsSeparator is not reset in this branch or after a hidden control.
                        // Only a visible control that is not hidden here clears it.
                        c.Visible = false;
                    } 
                    else lastIsSeparator = false;
                }
            }
        }
		#endregion
	}
}
