/*
 * Server control for choosing items from one list into another, with the moves done in the browser
 * by emitted JavaScript. Items is the one model: each item's Selected flag decides its list,
 * unselected ones shown sorted by text on the left and selected ones shown in Items order on the
 * right. The right-hand list's values also go, comma-joined, into a hidden field. Browser script
 * moves options between the lists and rewrites that field, and on postback OnLoad feeds it back
 * through SelectedAsText to reselect and reorder Items. Items survives postbacks through custom
 * view state, and DataBind refills it from a DataSet, DataTable, DataView or any IEnumerable.
 */
namespace LanraZo.Web {
	#region Using Directives

	using System;
	using System.Web;
	using System.Web.UI;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Security.Cryptography;
	using System.Text;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	#endregion

	public class PickList : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer {
		/// <summary>
		/// Starting row count for both lists, applied in CreateChildControls before any Rows
		/// setting.
		/// </summary>
		private const int _DefaultRows = 10;

		private ListBox _SourceList;
		private ListBox _DestinationList;
		/// <summary>
		/// Hidden input holding the destination values joined by commas; browser script rewrites it
		/// and OnLoad reads it back.
		/// </summary>
		private HtmlInputHidden _ResultField = null;

		/// <summary>
		/// Created on first use through Items, so code should go through that property rather than
		/// this field.
		/// </summary>
		private ListItemCollection _Items = null;

		/// <summary>
		/// The data-binding settings are plain fields, not view state, so they must be set again on
		/// any request that calls DataBind.
		/// </summary>
		private object _DataSource = null;
		[
		Bindable(true),
		Category("Data"),
		Description("Data source in that populates the items of the source list control.")
		]
		public object DataSource { 
			get { 
				return _DataSource;
			}
			set {
			_DataSource = value;
		}
		}
		private string _DataMember;
		[
		Bindable(true),
		DefaultValue(""),
		Category("Data"),
		Description("Specific table in the source list's DataSource to bind to the control.")
		]
		public string DataMember { 
			get { 

				return _DataMember;
			}
			set { 
				_DataMember = value;
			}
		}
		private string _DataTextField;
		[
		Bindable(true),
		DefaultValue(""),
		Category("Data"),
		Description("Field of the data source that provides the text content of the source list items.")
		]
		public string DataTextField { 
			get { 

				return _DataTextField;
			}
			set { 
				_DataTextField = value;
			}
		}
		private string _DataTextFormatString;
		[
		Bindable(true),
		DefaultValue(""),
		Category("Data"),
		Description("Formatting string used to control how data bound to the source list control is displayed.")
		]
		public string DataTextFormatString { 
			get { 

				return _DataTextFormatString;
			}
			set { 
				_DataTextFormatString = value;
			}
		}
		private string _DataValueField;
		[
		Bindable(true),
		DefaultValue(""),
		Category("Data"),
		Description("Field of the data source that provides the value of each source list item.")
		]
		public string DataValueField { 
			get { 

				return _DataValueField;
			}
			set { 
				_DataValueField = value;
			}
		}
		[
		Bindable(true),
		DefaultValue("Available items"),
		
		Description("Text to display above the source list."),
		Category("Appearance")
		]
		public string SourceLabel { 
			get { 
				// Stored in view state so a set label survives postbacks; a missing entry falls
				// back to the default text.
				if (ViewState["SourceLabel"] == null) return "Available items";
				return ((string)ViewState["SourceLabel"]);
			}
			set { 
				ViewState["SourceLabel"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue("Selected items"),
		Description("Text to display above the final result list."),
		Category("Appearance")
		]
		public string DestinationLabel { 
			get { 
				object o = ViewState["DestinationLabel"];
				return o == null ? "Selected items" : ((string)o);
			}
			set { 
				ViewState["DestinationLabel"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue(ResultSort.User),
		Description("How the result list should be sorted."),
		Category("Appearance")
		]
		public ResultSort ResultSortMode { 
			get { 
				object o = ViewState["ResultSortMode"];
				return o == null ? ResultSort.User : ((ResultSort)o);
			}
			set { 
				ViewState["ResultSortMode"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue("Move Down"),
		Description("Text to display for that button the moves the selected destination list item down."),
		Category("Appearance")
		]
		public string MoveDownButtonText {
			get { 
				if (ViewState["MoveDownButtonText"] == null) return "Move Down";
				return ((string)ViewState["MoveDownButtonText"]);
			}
			set { 
				ViewState["MoveDownButtonText"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue("Move Up"),
		Description("Text to display for the button that moves the selected destination list item up."),
		Category("Appearance")
		]
		public string MoveUpButtonText {
			get { 
				if (ViewState["MoveUpButtonText"] == null) return "Move Up";
				return ((string)ViewState["MoveUpButtonText"]);
			}
			set { 
				ViewState["MoveUpButtonText"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue(">>"),
		Description("Text to display for the button that adds the selected item to the destination list."),
		Category("Appearance")
		]
		public string AddButtonText {
			get { 
				if (ViewState["AddButtonText"] == null) return ">>";
				return ((string)ViewState["AddButtonText"]);
			}
			set { 
				ViewState["AddButtonText"] = value;
			}
		}
		[
		Bindable(true),
		DefaultValue("<<"),
		Description("Text to display for the button that removes the selected item from the destination list."),
		Category("Appearance")
		]
		public string RemoveButtonText {
			get { 
				if (ViewState["RemoveButtonText"] == null) return "<<";
				return ((string)ViewState["RemoveButtonText"]);
			}
			set { 
				ViewState["RemoveButtonText"] = value;
			}
		}

		/// <summary>
		/// Each item's Selected flag, not the child lists, decides which side it is shown on; the
		/// child lists are rebuilt from this collection.
		/// </summary>
		public virtual ListItemCollection Items { 
			get { 
				if (_Items == null) 
				{
					_Items = new ListItemCollection();
					((IStateManager)_Items).TrackViewState();
				}
				return _Items;
			}
		}
		[
		Bindable(true),
		DefaultValue(_DefaultRows),
		Description("Number or rows to display in the lists."),
		Category("Appearance")
		]
		public int Rows { 
			get {
				// The getter reports only the source list, while the setter writes both lists so
				// their heights stay equal.
				EnsureChildControls();
				return _SourceList.Rows;
			}
			set { 
				EnsureChildControls();
				_SourceList.Rows = value;
				_DestinationList.Rows = value;
			}
		}
		public string[] SelectedAsArray {
			get {
				EnsureChildControls();
				// For "3,1" this returns ["3","1"]; an empty field returns a one-element array
				// holding an empty string.
				string v = _ResultField.Value;
				return( v.Split(','));
			}
			// Only values found in Items get selected; unknown keys are ignored. Duplicate keys
			// select the same item once. Selected items move to the end of Items in the order
			// given, so the destination list and the result keep that order.
			set {
				EnsureChildControls();
				// Unselect everything
				foreach ( ListItem item in Items ) {
					item.Selected = false;
				}
				foreach ( string key in value ) {
					ListItem item = Items.FindByValue(key);
					if ( item != null ) {
						item.Selected = true;
						// Example: Items A,B,C with value ["C","A"] leaves Items as B,C,A with C
						// and A selected, in that order.
						Items.Remove(item);
						Items.Add(item);
					}
				}
				// Make the child controls reflect the controls state
				UpdateChildControlData();
			}
		}

		public string SelectedAsText {
			get {
				EnsureChildControls();
				return(_ResultField.Value);
			}
			set {
				// Splits on commas in the same format the hidden field uses, so "3,1" selects
				// values 3 then 1.
				SelectedAsArray = value.Split(',');
			}
		}
		public override ControlCollection Controls {
			get { 
				// Children are created before anyone enumerates Controls, so the child fields are
				// never null there.
				EnsureChildControls();
				return base.Controls;
			}
		}
		public PickList() {
		   _DataSource = null;
		   _DataMember = "";
		   _DataValueField = "";
		   _DataTextField = "";
		   _DataTextFormatString = "";
		}

		#region WebControl
		
		protected override void CreateChildControls() {
			// DisplayListBox ignores the browser's posted selection, so what the lists show always
			// comes from Items.
			_SourceList = new DisplayListBox();
			_SourceList.Rows = _DefaultRows;
			_SourceList.SelectionMode = ListSelectionMode.Multiple;

			Controls.Add(_SourceList);
			_SourceList.ID = "Source";
			// The lists keep no view state of their own because UpdateChildControlData refills
			// them from Items on each postback.
			_SourceList.EnableViewState = false;

			_DestinationList = new DisplayListBox();
			_DestinationList.Rows = _DefaultRows;
			_DestinationList.SelectionMode = ListSelectionMode.Multiple;

			Controls.Add(_DestinationList);
			_DestinationList.ID = "Dest";
			_DestinationList.EnableViewState = false;

			_ResultField = new HtmlInputHidden();
			Controls.Add(_ResultField);
			_ResultField.ID = "Result";
			_ResultField.EnableViewState = false;
		}

		#region Custom State Persistence
		
		protected override object SaveViewState() {
			// Each item becomes Text|Value|T or F, joined by tabs; two items Red/1 selected and
			// Blue/2 not give "Red|1|T\tBlue|2|F".
			StringBuilder b = new StringBuilder();
			foreach ( ListItem item in Items ) {
				if ( b.Length > 0 )
					b.Append('\t');
				b.Append(item.Text);
				b.Append('|');
				b.Append(item.Value);
				if ( item.Selected )
					b.Append("|T");
				else
					b.Append("|F");
			}
			// Save our stuff
			Pair pair = new Pair();
			// Base state goes in First so the labels, button texts and sort mode stored in
			// ViewState come back with the items.
			pair.First = base.SaveViewState();
			pair.Second = b.ToString();
			return pair;
		}
		
		protected override void LoadViewState(object savedState) {
			if ( savedState != null ) {
				Pair pair = (Pair)savedState;
				// Restored items are appended to Items; with no items saved the string is empty,
				// splits into one empty record, and that record is skipped below.
				string[] itemsAsArray = ((String)pair.Second).Split('\t');
				foreach ( string record in itemsAsArray ) {
					string[] fields = record.Split('|');
					// A record needs text, value and flag; anything shorter is dropped rather than
					// failing.
					if ( fields.Length < 3 )
						continue;
					ListItem item = new ListItem();
					item.Text = fields[0];
					item.Value = fields[1];
					item.Selected = ( fields[2] == "T" );
					Items.Add(item);
				}
				base.LoadViewState(pair.First);
			}
		}
		
		#endregion
		
		protected override void OnInit(EventArgs e) {
			base.OnInit(e);
			// Creating children during Init puts the hidden field in the tree before posted form
			// values are applied, so OnLoad can read what the browser assembled.
			EnsureChildControls();
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			if ( Page.IsPostBack ) {
				// The hidden field reflects the browser's moves, so applying it reselects and
				// reorders Items and rebuilds both lists.
				if ( _ResultField != null && this.Visible )
					SelectedAsText = _ResultField.Value;
				else
					UpdateChildControlData();		// the view is not enabled... set to default
			}
		}

		protected override void OnPreRender(EventArgs e) {
			

			// PLTransfer: moves everything in the fromList to the toList. 
			// This has an array of Javascript options, resizes it, moves
			// over the options into the new array, then moves the contents of
			// the new array into the old list, then updates the list
			// length
			StringBuilder javascript = new StringBuilder();
			javascript.Append("<script language=\"javascript\">\r\n");
			javascript.Append("<!--\r\n");
			javascript.Append("var NS4 = (navigator.appName == \"Netscape\" && parseInt(navigator.appVersion) < 5);\r\n");
			// Sort compare
			javascript.Append("function __PLCompareOptionText(a, b) {\r\n");
			javascript.Append(" var aNew = a.text.toLowerCase();\r\n");
			javascript.Append(" var bNew = b.text.toLowerCase();\r\n");
			javascript.Append(" if(aNew<bNew) return -1;\r\n");
			javascript.Append(" if(aNew>bNew) return 1;\r\n");
			javascript.Append(" return 0;\r\n");
			javascript.Append("}\r\n");
			// Transfer logic
			javascript.Append("function __PLTransfer(toList,fromList,sort) {\r\n");
			// With nothing selected in the list being moved from, the move does nothing.
			javascript.Append(" if(fromList.selectedIndex==-1) return;\r\n");
			javascript.Append(" newDestList = new Array(toList.options.length);\r\n");
			javascript.Append(" var len=0;\r\n");
			// Copy out everything already in the to list ready to add..
			javascript.Append(" for( len=0; len<toList.options.length; len++) {\r\n");
			javascript.Append("  if(toList.options[len] != null)\r\n");
			javascript.Append("   newDestList[len] = new Option( toList.options[len].text, toList.options[len].value, false, false);\r\n");
			javascript.Append(" }\r\n");

			// Now copy selected stuff and add it back into what we are going to put at the end...
			javascript.Append(" for(var i=0; i<fromList.options.length; i++) { \r\n");
			javascript.Append("  if(fromList.options[i] != null && fromList.options[i].selected == true) {\r\n");
			javascript.Append("   newDestList[len] = new Option( fromList.options[i].text, fromList.options[i].value, false, false);\r\n");
			javascript.Append("   len++;\r\n");
			javascript.Append("  }\r\n");
			javascript.Append(" }\r\n");
			// sort?
			javascript.Append(" if(sort)\r\n");
			javascript.Append("  newDestList.sort( __PLCompareOptionText );\r\n");
			// copy it all back
			javascript.Append(" for(var j = 0; j < newDestList.length; j++) {\r\n");
			javascript.Append("  if(newDestList[j] != null )\r\n");
			javascript.Append("   toList.options[ j ] = newDestList[ j ];\r\n");
			javascript.Append(" }\r\n");

			// Now remove the items we just moved over
			javascript.Append(" for(var i=fromList.options.length-1; i>=0; i--) {\r\n");
			javascript.Append("  if(fromList.options[i] != null && fromList.options[i].selected == true )\r\n");
			javascript.Append("   fromList.options[i] = null;\r\n");
			javascript.Append(" }\r\n");
			javascript.Append("}\r\n");

			// add logic
			javascript.Append("function __PLAdd(source,dest,sort,res) {\r\n");
			javascript.Append(" __PLTransfer(dest,source,sort);\r\n");
			javascript.Append(" __PLAssembleResult(dest,res);\r\n");
			javascript.Append("}\r\n");

			// Same as add
			javascript.Append("function __PLRemove(source,dest,res) {\r\n");
			// Removing always sorts the source list by case-insensitive text, close to the text
			// order the server gives it.
			javascript.Append(" __PLTransfer(source,dest,true);\r\n");
			// Both moves rebuild the hidden field from the destination list, keeping it equal to
			// that list's values in order.
			javascript.Append(" __PLAssembleResult(dest,res);\r\n");
			javascript.Append("}\r\n");

			// Reorder list items to follow specified behavior....
			javascript.Append("function __PLOrderOptions(list,to,res) {\r\n");
			// Swaps the selected option with its neighbour at index+to; for A,B,C with B selected
			// and to -1, the loop writes C, then B at 0 and A at 1, giving B,A,C with B still
			// selected.
			javascript.Append(" var index = list.selectedIndex;\r\n");
			javascript.Append(" var total = list.options.length-1;\r\n");

			javascript.Append(" if (index == -1) \r\n");
			javascript.Append("  return false;\r\n");

			javascript.Append(" if (to == +1 && index == total)\r\n");
			javascript.Append("  return false;\r\n");

			javascript.Append(" if (to == -1 && index == 0)\r\n");
			javascript.Append("  return false;\r\n");
 			
			javascript.Append(" var items = new Array;\r\n");
			javascript.Append(" var values = new Array;\r\n");

			javascript.Append(" for (i = total; i >= 0; i--) {\r\n");
			javascript.Append("  items[i] = list.options[i].text;\r\n");
			javascript.Append("  values[i] = list.options[i].value;\r\n");
			javascript.Append(" }\r\n");

			javascript.Append(" for (i = total; i >= 0; i--) {\r\n");
			javascript.Append("  if (index == i) {\r\n");
			javascript.Append("   list.options[i + to] = new Option(items[i],values[i], 0, 1);\r\n");
			javascript.Append("   list.options[i] = new Option(items[i + to], values[i + to]);\r\n");
			javascript.Append("   i--;\r\n");
			javascript.Append("  }\r\n");
			javascript.Append("  else {\r\n");
			javascript.Append("   list.options[i] = new Option(items[i], values[i]);\r\n");
			javascript.Append("  }\r\n");
			javascript.Append(" }\r\n");

			javascript.Append(" __PLAssembleResult(list,res);\r\n");
			javascript.Append(" list.focus();\r\n");
			javascript.Append("}\r\n");

			// Get the result list outta the 
			javascript.Append("function __PLAssembleResult(list,res) {\r\n");
			javascript.Append(" var theList = \"\";\r\n");
			// Joins values with commas, e.g. options 3 and 1 give "3,1", the same format
			// UpdateDestinationList writes.
			javascript.Append(" for (i = 0; i <= list.options.length-1; i++) {\r\n");
			javascript.Append("  if ( i > 0 )\r\n");
			javascript.Append("   theList += \",\";\r\n");
			javascript.Append("  theList += list.options[i].value;\r\n");
			javascript.Append(" }\r\n");
			javascript.Append(" res.value = theList;\r\n");
			javascript.Append("}\r\n");
			javascript.Append("-->\r\n");
			javascript.Append("</script>");

			// Registering under one type and key emits the script once per page even when several
			// pick lists are present.
			Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "__PickList", javascript.ToString());
			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter output) {
			// An invisible control writes no markup at all, including the hidden field.
			if ( Visible ) {
				StringBuilder b = new StringBuilder();
				b.Append("__PLAdd(this.form.");
				b.Append(_SourceList.ClientID);
				b.Append(", this.form.");
				b.Append(_DestinationList.ClientID);
				b.Append(",");
				// Only Alpha sorts the destination on add; None and User append new items after
				// the existing ones.
				b.Append(ResultSortMode == ResultSort.Alpha ? "true" : "false");
				b.Append(", this.form.");
				b.Append(_ResultField.ClientID);
				b.Append(");");
				// Double-clicking either list makes the same call as the matching button.
				_SourceList.Attributes["ondblclick"] = b.ToString();

				b = new StringBuilder();
				b.Append("__PLRemove(this.form.");
				b.Append(_SourceList.ClientID);
				b.Append(", this.form.");
				b.Append(_DestinationList.ClientID);
				b.Append(", this.form.");
				b.Append(_ResultField.ClientID);
				b.Append(");");
				_DestinationList.Attributes["ondblclick"] = b.ToString();
				
				output.Write("<TABLE class=\"gContentSection\" cellSpacing=\"0\" cellPadding=\"4\" border=\"0\">\r\n");
				output.Write("<TR><TD>");
				output.Write(SourceLabel);
				output.Write("</TD><TD></TD><TD>");
				output.Write(DestinationLabel);
				output.Write("</TD><TD></TD></TR>\r\n");

				output.Write("<TR><TD>");
				_SourceList.RenderControl(output);
				output.Write("</TD><TD>\r\n");

				output.Write("<P><INPUT onclick=\"__PLAdd(this.form.");
				output.Write(_SourceList.ClientID);
				output.Write(", this.form.");
				output.Write(_DestinationList.ClientID);
				output.Write(",");
				output.Write(ResultSortMode == ResultSort.Alpha ? "true" : "false");
				output.Write(", this.form.");
				output.Write(_ResultField.ClientID);				
				output.Write(");\" type=\"button\" value=\"");
				output.Write(AddButtonText);
				output.Write("\"></P>\r\n");

				output.Write("<P><INPUT onclick=\"__PLRemove(this.form.");
				output.Write(_SourceList.ClientID);
				output.Write(", this.form.");
				output.Write(_DestinationList.ClientID);
				output.Write(", this.form.");
				output.Write(_ResultField.ClientID);
				output.Write(");\" type=\"button\" value=\"");
				output.Write(RemoveButtonText);
				output.Write("\"></P>\r\n");

				output.Write("</TD><TD>\r\n");

				_DestinationList.RenderControl(output);

				output.Write("</TD><TD>\r\n");

				// Move buttons appear only in User mode; the hidden field is written inside their
				// open paragraph, so the closing tag below is written only in that mode.
				if ( ResultSortMode == ResultSort.User ) {
					output.Write("<P><INPUT onclick=\"__PLOrderOptions(this.form.");
					output.Write(_DestinationList.ClientID);
					output.Write(", -1, this.form.");
					output.Write(_ResultField.ClientID);					
					output.Write(");\" type=\"button\" value=\"");
					output.Write(MoveUpButtonText);
					output.Write("\"></P>\r\n");

					output.Write("<P><INPUT onclick=\"__PLOrderOptions(this.form.");
					output.Write(_DestinationList.ClientID);
					output.Write(", +1, this.form.");
					output.Write(_ResultField.ClientID);					
					output.Write(");\" type=\"button\" value=\"");
					output.Write(MoveDownButtonText);
					output.Write("\">");
			}

				_ResultField.RenderControl(output);

				if ( ResultSortMode == ResultSort.User )
					output.Write("</P>\r\n");
				output.Write("</TD></TR></TABLE>");
			}
		}
		#endregion

		#region Internals
		
		private void UpdateChildControlData() {
			UpdateSourceList();
			UpdateDestinationList();
		}
		private void UpdateSourceList() {
			// Unselected items go on the source side sorted by text, whatever their order in
			// Items.
			_SourceList.Items.Clear();

			ArrayList arr = new ArrayList();
			foreach ( ListItem item in Items ) {
				if ( !item.Selected )
					arr.Add(item);
			}
			// String.CompareTo compares with the current culture, and ArrayList.Sort does not keep
			// the order of items with equal text.
			arr.Sort(new ListItemComparer());
			foreach ( ListItem item in arr ) {
				_SourceList.Items.Add(item);
			}
		}
		/// <summary>
		/// The destination keeps Items order, which the SelectedAsArray setter arranges; selected
		/// values 3 then 1 give "3,1" in the hidden field.
		/// </summary>
		private void UpdateDestinationList() {
			StringBuilder b = new StringBuilder();
			_DestinationList.Items.Clear();
			foreach ( ListItem item in Items ) {
				if ( item.Selected ) {
					// Copies are added because the items in Items have Selected set, and adding
					// them directly would render them as selected options.
					ListItem dest = new ListItem(item.Text, item.Value);
					_DestinationList.Items.Add(dest);
					if ( b.Length > 0 )
						b.Append(',');
					b.Append(item.Value);
				}
			}
			_ResultField.Value = b.ToString();
		}
		/// <summary>
		/// Text comes from DataTextField or else the first column, then the format string if any;
		/// value comes from DataValueField or else the final text, so format "Item {0}" on 7 gives
		/// text and value "Item 7".
		/// </summary>
		private void LoadDataView(DataView view) {
			foreach ( DataRowView row in view ) {
				String sText = null;
				String sValue = null;

				if ( DataTextField != string.Empty )
					sText = row[DataTextField].ToString();
				else
					sText = row[0].ToString();

				if ( _DataTextFormatString != string.Empty )
					sText = string.Format(_DataTextFormatString, sText);

				if ( DataValueField != string.Empty )
					sValue = row[DataValueField].ToString();
				else
					sValue = sText;
				ListItem item = new ListItem(sText, sValue);
				Items.Add(item);
			}
		}
		#endregion

		#region DataBinding
		
		public override void DataBind() { 
			EnsureChildControls();

			// Clearing drops any earlier selection; every loaded item starts unselected, so all
			// start on the source side.
			Items.Clear();

			if ( _DataSource != null ) { 
				if ( _DataSource is DataSet ) { 
					// DataMember picks a table by name; without it the first table is used.
					if ( _DataMember != string.Empty )
						LoadDataView(((DataSet)_DataSource).Tables[_DataMember].DefaultView);
					else
						LoadDataView(((DataSet)_DataSource).Tables[0].DefaultView);
				}
				else
					if ( _DataSource is DataTable ) { 
					LoadDataView(((DataTable)_DataSource).DefaultView);
				}
				else if ( _DataSource is DataView ) {
					LoadDataView((DataView)_DataSource);
				}
				else {
					// Other enumerables use each element's ToString, after any formatting, as both
					// text and value.
					if ( _DataSource is IEnumerable ) {
						foreach( Object o in (IEnumerable)_DataSource ) {
							string text;
							if ( _DataTextFormatString != string.Empty )
								text = string.Format(_DataTextFormatString, o.ToString());
							else
								text = o.ToString();
							ListItem item = new ListItem(text);
							Items.Add(item);
						}
					}
					else
						throw new ArgumentException("Unexpected data type " + _DataSource.GetType().ToString() + " for DataSource");
				}
			}
			// Rebuilds both lists and the hidden field from the freshly loaded Items.
			UpdateChildControlData();
			base.DataBind();
		}
		#endregion

		#region IComparer
		public class ListItemComparer : IComparer {
			public int Compare(Object x, Object y) {
				// Orders by Text only; values play no part in the source list's sort.
				return ((ListItem)x).Text.CompareTo(((ListItem)y).Text);
			}
		}
		#endregion
		#region Inner types
		
		// The lists only display Items and the result field; the selection the browser posts
		// for them is ignored.
		private class DisplayListBox : ListBox {
			protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection) {
				return false;
			}
		}

		/// <summary>
		/// None appends on add with no move buttons, Alpha sorts the destination on add, and User
		/// appends and shows the move up and down buttons.
		/// </summary>
		public enum ResultSort {
			None,
			Alpha,
			User
		}
		#endregion
	}
}
