using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace LanraZo.Web
{
	/// <summary>
	/// A container for Tab objects.
	/// </summary>
	public class TabBar : WebControl, INamingContainer
	{
		private ArrayList _Tabs;
		private ArrayList _TabBarCommands;

		/// <summary>
		/// Creates a new instance of the TabBar control.
		/// </summary>
		public TabBar()
		{
			_Tabs = new ArrayList();
			_TabBarCommands = new ArrayList();
		}

		/// <summary>
		/// Little utility function to return ViewState string values or empty string if ViewState is null.
		/// </summary>
		private string ViewStateString(string name)
		{
			// A missing key reads as an empty string, so clearing a setting to null behaves the
			// same as never setting it.
			if(this.ViewState[name] == null)	return string.Empty;
			else								return this.ViewState[name].ToString();
		}


		/// <summary>
		/// Number of tabs in the control.
		/// </summary>
		public int Count
		{
			get
			{
				// Counts tabs only; tab bar commands are kept in a separate list.
				return _Tabs.Count;
			}
		}


		/// <summary>
		/// Style of the active tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the active tab."),
		DefaultValue("")
		]
		public string ActiveTabCssClass
		{
			get
			{
				return ViewStateString("ActiveTabCssClass");
			}
			set
			{
				this.ViewState["ActiveTabCssClass"] = value;
			}
		}

 
		/// <summary>
		/// Style of the active tab's bottom border.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the active tab's bottom border."),
		DefaultValue("")
		]
		public string ActiveTabBottomCssClass
		{
			get
			{
				return ViewStateString("ActiveTabBottomCssClass");
			}
			set
			{
				this.ViewState["ActiveTabBottomCssClass"] = value;
			}
		}


		/// <summary>
		/// Style of the bottom margin portion of control.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the bottom margin that spans all tabs."),
		DefaultValue("")
		]
		public string BottomMarginCssClass
		{
			get
			{
				return ViewStateString("BottomMarginCssClass");
			}
			set
			{
				this.ViewState["BottomMarginCssClass"] = value;
			}
		}


		/// <summary>
		/// Style of the inactive tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the inactive tab."),
		DefaultValue("")
		]
		public string InactiveTabCssClass
		{
			get
			{
				return ViewStateString("InactiveTabCssClass");
			}
			set
			{
				this.ViewState["InactiveTabCssClass"] = value;
			}
		}

 
		/// <summary>
		/// Style of the inactive tab's bottom border.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the inactive tab's bottom border."),
		DefaultValue("")
		]
		public string InactiveTabBottomCssClass
		{
			get
			{
				return ViewStateString("InactiveTabBottomCssClass");
			}
			set
			{
				this.ViewState["InactiveTabBottomCssClass"] = value;
			}
		}


		/// <summary>
		/// Style of the background of the tab control.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the tab control background on the right side."),
		DefaultValue("")
		]
		public string RightSideCssClass
		{
			get
			{
				return ViewStateString("RightSideCssClass");
			}
			set
			{
				this.ViewState["RightSideCssClass"] = value;
			}
		}

		/// <summary>
		/// CSS Style of the text on the tab control background.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS Style of the text on the tab control background."),
		DefaultValue("")
		]
		public string TextCssClass
		{
			get
			{
				return ViewStateString("TextCssClass");
			}
			set
			{
				this.ViewState["TextCssClass"] = value;
			}
		}


		/// <summary>
		/// Image of top left corner of tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Image of top left corner of tab."),
		DefaultValue("")
		]
		public string LeftTabCornerImage
		{
			get
			{
				return ViewStateString("LeftTabCornerImage");
			}
			set
			{
				this.ViewState["LeftTabCornerImage"] = value;
			}
		}


		/// <summary>
		/// Image of top right corner of tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Image of top right corner of tab."),
		DefaultValue("")
		]
		public string RightTabCornerImage
		{
			get
			{
				return ViewStateString("RightTabCornerImage");
			}
			set
			{
				this.ViewState["RightTabCornerImage"] = value;
			}
		}


		/// <summary>
		/// Whether to use a separator between tabs.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Uses a separator cell between tabs."),
		DefaultValue(false)
		]
		public bool UseTabSeparator
		{
			get
			{
				// An unset value means no separator cells are added.
				if(this.ViewState["UseTabSeparator"] == null) return false;
				else									return Convert.ToBoolean(this.ViewState["UseTabSeparator"]);
			}
			set
			{
				this.ViewState["UseTabSeparator"] = value;
			}
		}


		/// <summary>
		/// Amount of margin to display before the first tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Amount of margin to display before the first tab."),
		DefaultValue("")
		]
		public string TabMargin
		{
			get
			{
				return ViewStateString("TabMargin");
			}
			set
			{
				this.ViewState["TabMargin"] = value;
			}
		}


		/// <summary>
		/// Style of tab separator cell.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("CSS style of separator cell between tabs."),
		DefaultValue("")
		]
		public string TabSeparatorCssClass
		{
			get
			{
				return ViewStateString("TabSeparatorCssClass");
			}
			set
			{
				this.ViewState["TabSeparatorCssClass"] = value;
			}
		}


		/// <summary>
		/// Name of the active tab.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Name of active tab."),
		DefaultValue("")
		]
		public string ActiveTabName
		{
			get
			{
				if(this.ViewState["ActiveTabName"] == null) return string.Empty;
				else									return this.ViewState["ActiveTabName"].ToString();
			}
			set
			{
				this.ViewState["ActiveTabName"] = value;
			}
		}



		/// <summary>
		/// Gets the active tab.
		/// </summary>
		public Tab ActiveTab
		{
			get
			{
				if(_Tabs.Count == 0)				return null;
				// A name that matches no tab, including the unset empty name, falls back to the
				// first tab, so some tab is always active while any exist.
				Tab t = FindTab(ActiveTabName);
				if(t != null)						return t;
													return (Tab)_Tabs[0];
			}
		}


		/// <summary>
		/// Finds the tab.
		/// </summary>
		public Tab FindTab(string name)
		{
			foreach(Tab t in _Tabs)
			{
				// Names are compared exactly and the first match wins; nothing stops two tabs
				// sharing a name, so later duplicates are never returned here.
				if(t.Name == name)			return t;
			}
			return null;
		}


		/// <summary>
		/// Adds a new tab.
		/// </summary>
		public Tab AddTab(string name, string text, System.EventHandler clickEventHandler, bool makeActive)
		{
			// Name and text must be non-empty; a null gives ArgumentNullException and an empty
			// string gives ArgumentException.
			if(name == null)				throw new ArgumentNullException("name");	
			if(name == string.Empty)		throw new ArgumentException("Required", "name");
			if(text == null)				throw new ArgumentNullException("text");	
			if(text == string.Empty)		throw new ArgumentException("Required", "text");
			// The tab list is a plain field, not page state, so tabs must be added again on every
			// request; only the style settings survive a postback.
			Tab t							= new Tab( this, name, text, clickEventHandler );
			_Tabs.Add(t);
			// Only the name is stored, so when several tabs are added with makeActive the last one
			// wins.
			if(makeActive)					ActiveTabName = t.Name;
			return t;
		}


		/// <summary>
		/// Adds a new tab.
		/// </summary>
		public Tab AddTab(string name, string text, string navigateURL, bool makeActive)
		{
			if(name == null)				throw new ArgumentNullException("name");	
			if(name == string.Empty)		throw new ArgumentException("Required", "name");
			if(text == null)				throw new ArgumentNullException("text");	
			if(text == string.Empty)		throw new ArgumentException("Required", "text");
			Tab t							= new Tab( this, name, text, navigateURL );
			_Tabs.Add(t);
			if(makeActive)					ActiveTabName = t.Name;
			return t;
		}


		/// <summary>
		/// Adds a new tab.
		/// </summary>
		public Tab AddTab(string name, string text, System.EventHandler clickEventHandler)
		{
			return AddTab(name, text, clickEventHandler, false);
		}


		/// <summary>
		/// Adds a new tab.
		/// </summary>
		public Tab AddTab(string name, string text, string navigateURL)
		{
			return AddTab(name, text, navigateURL, false);
		}


		/// <summary>
		/// Adds a new tab bar command.
		/// </summary>
		public TabBarCommand AddTabBarCommand(string name, string text, System.EventHandler clickEventHandler)
		{
			// Commands follow the same name and text rules as tabs but never take part in choosing
			// the active tab.
			if(name == null)				throw new ArgumentNullException("name");	
			if(name == string.Empty)		throw new ArgumentException("Required", "name");
			if(text == null)				throw new ArgumentNullException("text");	
			if(text == string.Empty)		throw new ArgumentException("Required", "text");
			TabBarCommand t					= new TabBarCommand( this, name, text, clickEventHandler );
			_TabBarCommands.Add(t);
			return t;
		}


		/// <summary>
		/// Adds a new tab bar command.
		/// </summary>
		public TabBarCommand AddTabBarCommand(string name, string text, string targetURL)
		{
			if(name == null)				throw new ArgumentNullException("name");	
			if(name == string.Empty)		throw new ArgumentException("Required", "name");
			if(text == null)				throw new ArgumentNullException("text");	
			if(text == string.Empty)		throw new ArgumentException("Required", "text");
			TabBarCommand t					= new TabBarCommand( this, name, text, targetURL );
			_TabBarCommands.Add(t);
			return t;
		}


		/// <summary>
		/// Rebuilds the child controls at once, so tabs added or changed after they were first
		/// built still appear.
		/// </summary>
		public void UpdateTabChanges()
		{
			CreateChildControls();
		}
		

		/// <summary>
		/// Creates the UI for the control.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clearing first lets UpdateTabChanges rebuild the bar without leaving a second table
			// beside the first.
			this.Controls.Clear();

			// With no tabs nothing is drawn at all, not even the tab bar commands.
			if(_Tabs.Count > 0)
			{
				Table mainTable			= new Table();
				mainTable.CellPadding	= 0;
				mainTable.CellSpacing	= 0;
				mainTable.Attributes["width"] = this.Width.ToString();
				mainTable.Attributes["id"] = this.ID;
				mainTable.Style["border-collapse"] = "";
				bool useSeparator		= UseTabSeparator;
				string sepCssClass		= TabSeparatorCssClass;

				TableRow tr				= new TableRow();
				mainTable.Rows.Add(tr);
				// Only whether TabMargin is empty matters here; any non-empty value adds one
				// leading column to each of the three rows.
				if(TabMargin != string.Empty)
				{
					TableCell tcMargin		= new TableCell();
					tcMargin.Text			= "&nbsp;&nbsp;&nbsp;";
					tcMargin.CssClass		= RightSideCssClass;
					tr.Cells.Add(tcMargin);
				}
				for(int i=0; i<_Tabs.Count; i++)
				{
					// Separators go only between tabs: 3 tabs give 2 separator cells, and the two
					// rows below add the same 2 so the columns stay aligned.
					if(i>0 && useSeparator)
					{
						TableCell tcSep			= new TableCell();
						tcSep.Text				= "&nbsp;";
						tcSep.CssClass			= sepCssClass;		
						tr.Cells.Add(tcSep);
					}
					((Tab)_Tabs[i]).CreateChildControls(tr);
				}
				TableCell tcTabBarCommand	= new TableCell();
				// The full-width last cell takes the leftover space, which keeps the tabs packed
				// to the left.
				tcTabBarCommand.Width		= new Unit("100%");
				tcTabBarCommand.CssClass	= RightSideCssClass;
				for(int i=0; i<_TabBarCommands.Count; i++)
				{
					// Commands share one cell, with a dot separator between them: 3 commands give
					// 2 separators.
					if(i>0)
					{
						Literal separator		= new Literal();
						separator.Text			= "&nbsp;&nbsp;·&nbsp;&nbsp;";
						tcTabBarCommand.Controls.Add(separator);
					}
					((TabBarCommand)_TabBarCommands[i]).CreateChildControls(tcTabBarCommand);
				}
				tr.Cells.Add(tcTabBarCommand);

				// This row holds each tab's bottom border, for example so the active tab can look
				// joined to the area below.
				TableRow bottomTabRow	= new TableRow();
				mainTable.Rows.Add(bottomTabRow);
				if(TabMargin != string.Empty)
				{
					TableCell tcMargin		= new TableCell();
					tcMargin.CssClass		= InactiveTabBottomCssClass;
					bottomTabRow.Cells.Add(tcMargin);
				}
				for(int i=0; i<_Tabs.Count; i++)
				{
					if(i>0 && useSeparator)
					{
						TableCell tcSep			= new TableCell();
						tcSep.CssClass			= InactiveTabBottomCssClass;
						bottomTabRow.Cells.Add(tcSep);
					}
					((Tab)_Tabs[i]).CreateBottomBorder(bottomTabRow);
				}
				// Fills the column under the commands cell.
				TableCell tcBottomFiller	= new TableCell();
				tcBottomFiller.CssClass		= InactiveTabBottomCssClass;
				bottomTabRow.Cells.Add(tcBottomFiller);

				TableRow bottomMarginRow	= new TableRow();
				mainTable.Rows.Add(bottomMarginRow);
				if(TabMargin != string.Empty)
				{
					TableCell tcMargin		= new TableCell();
					tcMargin.CssClass		= BottomMarginCssClass;
					bottomMarginRow.Cells.Add(tcMargin);
				}
				for(int i=0; i<_Tabs.Count; i++)
				{
					if(i>0 && useSeparator)
					{
						TableCell tcSep			= new TableCell();
						tcSep.CssClass			= BottomMarginCssClass;
						bottomMarginRow.Cells.Add(tcSep);
					}
					// For each tab this row adds one cell per set corner image plus one filler, up
					// to three cells, so it has to match the cells each tab adds in the rows
					// above.
					if(LeftTabCornerImage != string.Empty)
					{
						TableCell tcCorner			= new TableCell();
						tcCorner.CssClass			= BottomMarginCssClass;
						bottomMarginRow.Cells.Add(tcCorner);
					}
					TableCell tcFiller			= new TableCell();
					tcFiller.CssClass			= BottomMarginCssClass;
					bottomMarginRow.Cells.Add(tcFiller);
					if(RightTabCornerImage != string.Empty)
					{
						TableCell tcCorner			= new TableCell();
						tcCorner.CssClass			= BottomMarginCssClass;
						bottomMarginRow.Cells.Add(tcCorner);
					}
				}
				// Ends the row under the commands cell, like the filler in the row above.
				TableCell tcBottomEnd		= new TableCell();
				tcBottomEnd.CssClass		= BottomMarginCssClass;
				bottomMarginRow.Cells.Add(tcBottomEnd);

				this.Controls.Add(mainTable);
			}		
		}

		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="output"> The HTML writer to write out to </param>
		protected override void Render(HtmlTextWriter output)
		{
			// Only the children are written, so the control's own outer tag and attributes never
			// reach the page; the table carries the width and id instead.
			RenderChildren(output);
		}
	}
}
