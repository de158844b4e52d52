/*
 * A Tab describes one entry of a TabBar and writes its own table cells. CreateChildControls fills
 * the top row with an optional left corner image, the clickable cell and an optional right corner
 * image. CreateBottomBorder adds the same number of cells to the border row, so the columns line
 * up. A tab becomes a HyperLink when it has a non-empty URL and a postback LinkButton otherwise,
 * and it gets active styling when its name equals the bar's ActiveTabName. TabBarCommand reuses
 * the same data but writes only the link into a cell supplied by the bar.
 */
using System;
using System.Web;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web {	
	#region Tab and TabBarCommand

    public class Tab {
		protected string	_Name;
		protected string	_Text;
		/// <summary>
		/// Owning bar; every render reads styles, corner images and the active name from it.
		/// </summary>
		protected TabBar	_TabBar;
		protected EventHandler		_ClickEventHandler;
		protected string _NavigateURL;
		
		public string Name {
			get {
				return _Name;
	        }
	    }
		
		public string Text {
			get {
				return _Text;
	        }
			set {
				_Text = value;
			}
		}		
		
		public string navigateURL {
			get {
				return _NavigateURL;
			}
			set {
				_NavigateURL = value;
	        }
	    }

		public EventHandler ClickEventHandler {
			get {
				return _ClickEventHandler;
	        }
			set {
				_ClickEventHandler = value;
			}
		}
		
		public bool CausesValidation {
			get {
				return _CausesValidation;
			}
			set {
				_CausesValidation = value;
			}
		}			
		/// <summary>
		/// Defaults to true and only affects the LinkButton path; hyperlinks ignore it.
		/// </summary>
		protected bool _CausesValidation = true; 

		public Tab(TabBar tabBar, string name, string text, EventHandler clickEventHandler) {
			_TabBar = tabBar;
			_Name	= name;
			_Text	= text;
			_ClickEventHandler = clickEventHandler;
			_NavigateURL = null;
		}
		/// <summary>
		/// A tab made with a null or empty URL still renders as a LinkButton, with no click handler
		/// attached.
		/// </summary>
		public Tab(TabBar tabBar, string name, string text, string navigateURL) {
			_TabBar = tabBar;
			_Name	= name;
			_Text	= text;
			_ClickEventHandler = null;
			_NavigateURL = navigateURL;
		}		
		
		
		/// <summary>
		/// Adds the cells of this tab to the given row.
		/// </summary>
		/// <param name="row"></param>
		public void CreateChildControls(TableRow row) {
			// The comparison is exact and case-sensitive; if ActiveTabName matches no tab, every
			// tab is drawn inactive.
			bool isActive = (_Name == _TabBar.ActiveTabName);
			
			// Left Tab corner (optional)
			if(_TabBar.LeftTabCornerImage != string.Empty) {
				TableCell cornerCell = new TableCell();
				cornerCell.Text = "<IMG src=\"" + _TabBar.LeftTabCornerImage + "\">";
				cornerCell.VerticalAlign = VerticalAlign.Top;
				row.Cells.Add(cornerCell);
			}
			
			// Create Main Tab.
			TableCell cell = new TableCell();
			cell.CssClass = isActive ? _TabBar.ActiveTabCssClass : _TabBar.InactiveTabCssClass;

			if(_NavigateURL != null && _NavigateURL != string.Empty) {
				HyperLink link = new HyperLink();
				// The tab name doubles as the link's control ID, so it must be a valid ID and
				// unique among the links inside the bar.
				link.ID = _Name;
				link.Text = _Text;
				link.NavigateUrl = _NavigateURL;
				cell.Controls.Add(link);
			} else {
				LinkButton link = new LinkButton();
				link.ID = _Name;
				link.Text = _Text;
				// Adding a null handler has no effect, so such a button posts back without raising
				// a handler from here.
				link.Click += _ClickEventHandler;
				link.CausesValidation = _CausesValidation;
				cell.Controls.Add(link);
			}
			row.Cells.Add(cell);
			
			// Create Right Tab corner (optional)
			if(_TabBar.RightTabCornerImage != string.Empty) {
				TableCell cornerCell = new TableCell();
				cornerCell.Text = "<IMG src=\"" + _TabBar.RightTabCornerImage + "\">";
				cornerCell.VerticalAlign = VerticalAlign.Top;
				row.Cells.Add(cornerCell);
			}
		}
		
		/// <summary>
		/// Adds the bottom border cells of this tab to the given row.
		/// </summary>
		/// <param name="row"></param>
		public void CreateBottomBorder(TableRow row) {
			// The cell count mirrors CreateChildControls: one cell per corner image that is set,
			// plus the main cell. Changing one method without the other misaligns the columns.
			bool isActive = (_Name == _TabBar.ActiveTabName);
			
			// Left Tab corner (optional)
			if(_TabBar.LeftTabCornerImage != string.Empty) {
				TableCell cornerCell = new TableCell();
				cornerCell.CssClass = isActive ? _TabBar.ActiveTabBottomCssClass : _TabBar.InactiveTabBottomCssClass;
				row.Cells.Add(cornerCell);
			}
			
			// Create Main Tab
			TableCell cell = new TableCell();
			cell.CssClass = isActive ? _TabBar.ActiveTabBottomCssClass : _TabBar.InactiveTabBottomCssClass;
			row.Cells.Add(cell);
			
			// Create Right Tab corner (optional)
			if(_TabBar.RightTabCornerImage != string.Empty) {
				TableCell cornerCell = new TableCell();
				cornerCell.CssClass = isActive ? _TabBar.ActiveTabBottomCssClass : _TabBar.InactiveTabBottomCssClass;
				row.Cells.Add(cornerCell);
			}
		}
	}
	
	/// <summary>
	/// Adds command to the right-hand side of the tab bar.  
	/// </summary>
	public class TabBarCommand : Tab {
		public TabBarCommand(TabBar tabBar, string name, string text, EventHandler clickEventHandler)
			:base(tabBar, name, text, clickEventHandler) { 
		}
		public TabBarCommand(TabBar tabBar, string name, string text, string navigateURL)
			:base(tabBar, name, text, navigateURL) { 
		}
		
		/// <summary>
		/// Adds the link of this command to the given cell.
		/// </summary>
		/// <param name="cell"></param>
		public void CreateChildControls(TableCell cell) {
			// Create Main Tab
			if(_NavigateURL != null && _NavigateURL != string.Empty) {
				// Unlike Tab, no corner cells or CSS classes are added; the bar supplies the cell
				// and the separators between commands.
				HyperLink link = new HyperLink();
				link.ID = _Name;
				link.Text = _Text;
				link.NavigateUrl = _NavigateURL;
				cell.Controls.Add(link);
			} else {
				LinkButton link = new LinkButton();
				link.ID = _Name;
				link.Text = _Text;
				link.Click += _ClickEventHandler;
				link.CausesValidation = _CausesValidation;
				cell.Controls.Add(link);
			}
		}
	}
	#endregion
}
