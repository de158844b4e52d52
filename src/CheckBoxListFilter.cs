/*
 * Extends the check box list with All and None links that call client functions from a shared
 * embedded script, and exposes the current selection as a comma-joined string, as a string array,
 * as a count and as an all-selected flag. The string and array getters build their value on first
 * read and keep it in a field, so later reads return that first result. The setters check each
 * item whose value matches an entry and clear the rest.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	public class CheckBoxListFilter : CheckBoxList
	{
		private string _SelectedValuesAsString = null;
		private string[] _SelectedValuesAsStringArray = null;

		protected override void OnPreRender(EventArgs e)
		{
			// The script holding the link functions is registered here, before rendering, so the
			// links written in Render can call it.
			this.Page.ClientScript.RegisterClientScriptInclude("LanraZo.Web.Common", this.Page.ClientScript.GetWebResourceUrl(GetType(), "LanraZo.Web.Common.js"));
			base.OnPreRender (e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The check boxes render with ids of the form ClientID_0, ClientID_1 and so on, so the
			// ClientID plus an underscore is the prefix passed to the client function.
			writer.WriteLine("<a onclick=\"return CheckBoxListFilterCheckAll('" + this.ClientID + "_')\" href=\".\">All</a>&nbsp;");
			writer.WriteLine("<a onclick=\"return CheckBoxListFilterCheckNone('" + this.ClientID + "_')\" href=\".\">None</a>");
			base.Render (writer);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		public string SelectedValuesAsString
		{
			get
			{
				if(_SelectedValuesAsString == null)
				{
					// get list of selected value, comma delimited
					System.Text.StringBuilder sb = new System.Text.StringBuilder();					
					foreach (ListItem item in this.Items)
					{
						if(item.Selected)
						{
							if(sb.Length > 0)
								sb.Append(',');
							sb.Append(item.Value);
						}
					}
					_SelectedValuesAsString = sb.ToString();
				}

				return _SelectedValuesAsString;
			}
			set
			{

				// Example: "2,5" leaves checked only the items whose values are 2 and 5; an empty
				// string checks only items whose value is empty.
				string[] values = value.Split(',');
				foreach(ListItem item in this.Items)
				{
					item.Selected = false;
					foreach(string selected in values)
					{
						if(item.Value == selected)
						{
							item.Selected = true;
							break;
						}
					}
				}
			}
		}

		public string[] SelectedValuesAsStringArray
		{
			get
			{
				if(_SelectedValuesAsStringArray == null)
				{
					_SelectedValuesAsStringArray = new string[this.NumSelectedItems];					
					int position = 0;
					foreach (ListItem item in this.Items)
					{
						if(item.Selected)
							_SelectedValuesAsStringArray[position++] = item.Value;
					}
				}
				return _SelectedValuesAsStringArray;
			}
			set
			{
				// A null or empty array leaves the selection as it is, whereas the string setter
				// clears every unmatched item.
				if(value != null && value.Length > 0)
				{
					foreach(ListItem item in this.Items)
					{
						item.Selected = false;
						foreach(string selected in value)
						{
							if(item.Value == selected)
							{
								item.Selected = true;
								break;
							}
						}
					}
				}
			}
		}

		public int NumSelectedItems
		{
			get
			{
				int count = 0;
				foreach (ListItem item in this.Items)
				{
					if(item.Selected)
						count++;
				}
				return count;
			}
		}

		public bool AllSelected
		{
			get
			{
				// With no items, 0 equals 0, so this returns true.
				return NumSelectedItems == Items.Count;
			}
		}
	}

}
