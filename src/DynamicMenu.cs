/*
 * Builds a menu as a single table whose rows come from MenuSection objects, and can float it so it
 * follows page scrolling. Callers obtain sections through GetSection, which creates each section
 * once per ID and keeps them in the order first requested. CreateChildControls then hands the
 * shared table to every section in that order, together with a flag telling whether the browser
 * reports itself as IE. Pre-render registers a page-wide navto helper and, when AutoScrolling is
 * on, a startup script that moves the wrapping div toward a target position every 100 ms.
 * Appearance settings live in ViewState; the section list does not, so sections must be added
 * again on each request.
 */
using System;
using System.Web;
using System.Text;
using System.Collections;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace LanraZo.Web {
	public class DynamicMenu : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer {
		/// <summary>
		/// Ordered list of MenuSection; the order of the first GetSection call per ID is the order
		/// sections are rendered.
		/// </summary>
		private ArrayList _Sections;
		/// <summary>
		/// Built in CreateChildControls and filled by the sections.
		/// </summary>
		private Table _RootTable;

		public DynamicMenu() {
			_Sections = new ArrayList();
		}
		#region Management menu appearance

		[Category("Appearance"), Description("Space between the menu command and the cell's border."), DefaultValue(0), Bindable(true)]
		public int CellPadding {
			get {
				if(ViewState["CellPadding"] == null)
					return 0;
				else
					return Convert.ToInt32(ViewState["CellPadding"]);
			}
			set {
				ViewState["CellPadding"] = value;
			}
		}
	

		[Category("Appearance"), Description("Space between the menu command cells."), DefaultValue(0), Bindable(true)]
		public int CellSpacing {
			get {
				if(ViewState["CellSpacing"] == null)
					return 0;
				else
					return Convert.ToInt32(ViewState["CellSpacing"]);
			}
			set {
				ViewState["CellSpacing"] = value;
			}
		}

		[Category("Appearance"), Description("Set if menu should scroll vertically with the page."), DefaultValue(false), Bindable(true)]
		public bool AutoScrolling {
			get {
				if(ViewState["AutoScrolling"] == null)
					return false;
				else
					return Convert.ToBoolean(ViewState["AutoScrolling"]);
			}
			set {
				ViewState["AutoScrolling"] = value;
			}
		}

		[Category("Appearance"), Description("Set the AutoScrolling deceleration (1=instant, 8=slow)."), DefaultValue(1), Bindable(true)]
		public int AutoScrollingEaseIn {
			get {
				if(ViewState["AutoScrollingEaseIn"] == null)
					return 1;
				else
					return Convert.ToInt32(ViewState["AutoScrollingEaseIn"]);
			}
			// Values below 1 become 1, so 0 or -3 are stored as 1 (instant); the value later
			// becomes the divisor in the floating script, and this keeps it from dividing by zero
			// or moving away from the target.
			set {
				if(value<1)
					value = 1;
				ViewState["AutoScrollingEaseIn"] = value;
			}
		}
		
		[Category("Appearance"), Description("Vertical distance of menu from top of page."), DefaultValue(0), Bindable(true)]
		public int VerticalPosition {
			get {
				if(ViewState["VerticalPosition"] == null)
					return 0;
				else
					return Convert.ToInt32(ViewState["VerticalPosition"]);
			}
			set {
				ViewState["VerticalPosition"] = value;
			}
		}

		[Category("Appearance"), Description("Horizontal distance of menu from left side of page."), DefaultValue(0), Bindable(true)]
		public int HorizontalPosition {
			get {
				if(ViewState["HorizontalPosition"] == null)
					return 0;
				else
					return Convert.ToInt32(ViewState["HorizontalPosition"]);
			}
			set {
				ViewState["HorizontalPosition"] = value;
			}
		}

		[Category("Appearance"), Description("CSS Style of the section headers."), DefaultValue(""), Bindable(true)]
		public string SectionCssClass {
			get {
				if(ViewState["SectionCssClass"] == null)
					return "";
				else
					return ViewState["SectionCssClass"].ToString();
			}
			set {
				ViewState["SectionCssClass"] = value;
			}
		}

		[Category("Appearance"), Description("CSS Style of the menu commands when unselected."), DefaultValue(""), Bindable(true)]
		public string MenuCommandNormalCssClass {
			get {
				if(ViewState["MenuCommandNormalCssClass"] == null)
					return "";
				else
					return ViewState["MenuCommandNormalCssClass"].ToString();
			}
			set {
				ViewState["MenuCommandNormalCssClass"] = value;
			}
		}

		[Category("Appearance"), Description("CSS Style of literal menu text."), DefaultValue(""), Bindable(true)]
		public string MenuTextCssClass {
			get {
				if(ViewState["MenuTextCssClass"] == null)
					return "";
				else
					return ViewState["MenuTextCssClass"].ToString();
			}
			set {
				ViewState["MenuTextCssClass"] = value;
			}
		}

		[Category("Appearance"), Description("CSS Style of the menu commands when the mouse is hovering."), DefaultValue(""), Bindable(true)]
		public string MenuCommandHoverCssClass {
			get {
				if(ViewState["MenuCommandHoverCssClass"] == null)
					return "";
				else
					return ViewState["MenuCommandHoverCssClass"].ToString();
			}
			set {
				ViewState["MenuCommandHoverCssClass"] = value;
			}
		}

		#endregion

		/// <summary>
		/// Get section with the valid ID or create one if none exists.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="name"></param>
		public MenuSection GetSection(string id, string name) {
			// Linear search by ID; the first match is returned as is, so a later call with the
			// same ID but a different name leaves the original name in place.
			foreach(MenuSection section in _Sections) {
				if(section.ID == id)
					return section;
			}
			
			// Created with this menu as owner and appended, so it renders after every section
			// already present.
			MenuSection newSection = new MenuSection(this, id, name);
			_Sections.Add(newSection);

			return newSection;
		}

		/// <summary>
		/// Create a table, and call each section's CreateChildControls method. 
		/// </summary>
		protected override void CreateChildControls() {			
			_RootTable = new Table();
			
			// Set menu properties			
			_RootTable.CellPadding = CellPadding;
			_RootTable.CellSpacing = CellSpacing;
			// Width is applied both through the property and as a raw width attribute, for example
			// 200px from Unit.ToString.
			_RootTable.Width = Width;
			
			// Create Zero Width Border
			_RootTable.BorderWidth = 0;		// for HTML 4.01 compliance
			_RootTable.Attributes["width"] = Width.ToString();

			// Browser check.
			bool browserIsIE = Page.Request.Browser.Browser == "IE";

			// Create Child Controls for each
			foreach(MenuSection section in _Sections) {				
				// Each section appends its own rows to the same table; the IE flag is passed
				// through unchanged.
				section.CreateChildControls(_RootTable, browserIsIE);
			}
			
			// The wrapper div takes this control's ID, which MakeAutoScrolling passes to the float
			// script to find the element, so both must use the same value.
			if(AutoScrolling)
				this.Controls.Add(new LiteralControl("<div id=\"" + this.ID + "\">"));

			this.Controls.Add(_RootTable);

			if(AutoScrolling)
				this.Controls.Add(new LiteralControl("</div>"));
		}

		/// <summary>
		/// Only the children are written, so the control emits no outer tag of its own and its own
		/// style attributes do not appear in the output.
		/// </summary>
		protected override void Render(HtmlTextWriter output) {
			this.RenderChildren(output);
		}

		//
		// Enables the JavaScript that will drift the menu along with the page scrolling.
		//
		protected override void OnPreRender(EventArgs e) {

			if(AutoScrolling)
				MakeAutoScrolling();
		
			//
			// Insert the JavaScript for navigation.
			//
			string JavaScript =
			"<SCRIPT LANGUAGE=\"javascript\">\r\n" +
			"<!--\r\n" +
			" function navto(url) {\r\n" +
			"  try { navigate(url); } catch (exception) { }\r\n" +
			"}\r\n" +
			"// -->\r\n" +
			"</script>\r\n";
 
			// The fixed key "navto" means the helper is registered once per page even with several
			// menus; its try/catch swallows any error thrown by navigate.
			this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "navto", JavaScript);
			
			base.OnPreRender(e);
		}

		//
		// Insert the JavaScript that will drift the menu along with the page.
		//
		public void MakeAutoScrolling() {
			// this script must be on the page to make the menu move as the page scrolls.

			StringBuilder script = new StringBuilder();

			script.Append("\r\n");
			script.Append("<!-- *********************************************************\r\n");
			script.Append("     * You may use this code for free on any web page provided that\r\n" );
			script.Append("     * these comment lines and the following credit remain in the code.\r\n" );
			script.Append("     * Floating Div from http://www.javascript-fx.com\r\n" );
			script.Append("     ********************************************************  -->\r\n");
			script.Append("<SCRIPT LANGUAGE=\"javascript\">\r\n<!--\r\n");
			script.Append("var ns = (navigator.appName.indexOf(\"Netscape\") != -1);\r\n");
			script.Append("var d = document;\r\n");
			script.Append("var px = document.layers ? \"\" : \"px\";\r\n");
			script.Append("function JSFX_FloatDiv(id, sx, sy)\r\n");
			script.Append("{\r\n");
			script.Append("	var el=d.getElementById?d.getElementById(id):d.all?d.all[id]:d.layers[id];\r\n");
			// Storing the element as a global named after its id plus _obj lets the setTimeout
			// string below reach it by name.
			script.Append("	window[id + \"_obj\"] = el;\r\n");
			script.Append("	if(d.layers)el.style=el;\r\n");
			script.Append("	el.cx = el.sx = sx;el.cy = el.sy = sy;\r\n");
			script.Append("	el.sP=function(x,y){this.style.left=x+px;this.style.top=y+px;};\r\n");
			script.Append("	el.flt=function()\r\n");
			script.Append("	{\r\n");
			script.Append("		var pX, pY;\r\n");
			// A non-negative sx is measured from the left edge; a negative one is added to the
			// viewport width, so -150 in a 1000 px wide window targets x 850. The sy and height
			// lines below work the same way.
			script.Append("		pX = (this.sx >= 0) ? 0 : ns ? innerWidth : \r\n");
			script.Append("			document.documentElement && document.documentElement.clientWidth ? \r\n");
			script.Append("			document.documentElement.clientWidth : document.body.clientWidth;\r\n");
			script.Append("		pY = ns ? pageYOffset : document.documentElement && document.documentElement.scrollTop ? \r\n");
			script.Append("			document.documentElement.scrollTop : document.body.scrollTop;\r\n");
			script.Append("		if(this.sy<0) \r\n");
			script.Append("			pY += ns ? innerHeight : document.documentElement && document.documentElement.clientHeight ? \r\n");
			script.Append("			document.documentElement.clientHeight : document.body.clientHeight;\r\n");
			// Each tick closes 1/AutoScrollingEaseIn of the remaining gap: with ease-in 4, current
			// top 100 and target 200, cy becomes 125, then 125 + 75/4 = 143.75.
			script.Append("		this.cx += (pX + this.sx - this.cx)/");
			script.Append(AutoScrollingEaseIn);
			script.Append(";this.cy += (pY + this.sy - this.cy)/");
			script.Append(AutoScrollingEaseIn);
			script.Append(";\r\n");
			script.Append("		this.sP(this.cx, this.cy);\r\n");
			// The function reschedules itself every 100 ms for as long as the page stays open.
			script.Append("		setTimeout(this.id + \"_obj.flt()\", 100);\r\n");
			script.Append("	}\r\n");
			script.Append("	return el;\r\n");
			script.Append("}\r\n");
			script.Append("JSFX_FloatDiv(\"");
			script.Append(this.ID);
			script.Append("\",");
			// HorizontalPosition and VerticalPosition become sx and sy, so their signs choose
			// which edge each offset is measured from.
			script.Append(HorizontalPosition);
			script.Append(",");
			script.Append(VerticalPosition);
			script.Append(").flt();\r\n");
			script.Append("// -->\r\n</script>\r\n");

			// Keyed per ID, so each floating menu registers its own block; startup placement puts
			// it after the div it looks up.
			this.Page.ClientScript.RegisterStartupScript(this.GetType(), "scrollerActivate" + this.ID, script.ToString());
		}
	}
}
