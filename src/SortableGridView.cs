using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	/// <summary>
	/// Provides support for sorting and paging.
	/// </summary>
	public class SortableGridView : GridView
	{
		/// <summary>
		/// Each flag only adds its event handlers when set true; setting it back to false leaves
		/// them attached, and setting true twice attaches them twice.
		/// </summary>
		private bool _SelfSortable = false;
		private bool _SelfPageable = false;
		private bool _StoreDataInSession = false;

		[Description("Allows columns to self-sort. To do this, the controls stores a copy of the data."), Bindable(true), DefaultValue(false), Category("Behavior")]
		public bool SelfSortable
		{
			get { return _SelfSortable; }
			set
			{
				_SelfSortable = value;
				if(_SelfSortable)
				{
					this.Sorting += new GridViewSortEventHandler(SortableGridView_Sorting);
					this.RowCreated += new GridViewRowEventHandler(SortableGridView_RowCreated);
					this.EnableViewState = true; // have to have this set to show the arrows
				}
			}
		}

		[Description("Allows columns to self-paginate. To do this, the controls stores a copy of the data."), Bindable(true), DefaultValue(false), Category("Behavior")]
		public bool SelfPageable
		{
			get { return _SelfPageable; }
			set
			{
				_SelfPageable = value;
				if(_SelfPageable)
				{
					this.PageIndexChanging += new GridViewPageEventHandler(SortableGridView_PageIndexChanging);
					this.EnableViewState = true;
				}
			}
		}

		[Description("Stores the data in the Session instead of ViewState. Use this for large data sets to prevent exceeding postback limits."), Bindable(true), DefaultValue(false), Category("Behavior")]
		public bool StoreDataInSession
		{
			get { return _StoreDataInSession; }
			set
			{
				_StoreDataInSession = value;
			}
		}

		/// <summary>
		/// Key is the page path without "~/" plus the ClientID, so two grids on one page, or one
		/// grid on two pages, never share a Session slot.
		/// </summary>
		private string SessionDataKey
		{
			get { return this.Page.AppRelativeVirtualPath.Replace("~/", "") + "_" + this.ClientID; }
		}

		// this page stores a copy of the data when using the automatic sort/paginate
		public DataTable CurrentData
		{
			get
			{
				// Returns null when nothing has been stored yet; UpdateDataBind then fails on
				// CurrentData.DefaultView, so bind through DataBindWithSort first.
				if(StoreDataInSession)
				{
					if(this.Page.Session[SessionDataKey] != null)
						return (DataTable)this.Page.Session[SessionDataKey];
				}
				else
				{
					if(this.ViewState["CurrentData"] != null)
						return (DataTable)this.ViewState["CurrentData"];
				}
				return null;
			}
			set
			{
				if(StoreDataInSession)
					this.Page.Session[SessionDataKey] = value;
				else
					this.ViewState["CurrentData"] = value;
			}
		}

		/// <summary>
		/// Kept in ViewState regardless of StoreDataInSession, so sort state survives postbacks
		/// even when the table lives in Session.
		/// </summary>
		public string CurrentSortExpression
		{
			get
			{
				if(this.ViewState["SortExpression"] != null)
					return (string)this.ViewState["SortExpression"];
				return string.Empty;
			}
			set { this.ViewState["SortExpression"] = value; }
		}

		public bool CurrentSortAsc
		{
			get
			{
				if(this.ViewState["SortAsc"] != null)
					return Convert.ToBoolean(this.ViewState["SortAsc"]);
				return false;
			}
			set { this.ViewState["SortAsc"] = value; }
		}

		/// <summary>
		/// Rebinds the data and sorts on the hidden sort expression.
		/// </summary>
		public virtual void UpdateDataBind()
		{
			// Sorts and pages the stored copy, never the original source; the view's Sort is
			// rebuilt from ViewState on every call.
			DataView view = CurrentData.DefaultView;
			if(!string.IsNullOrEmpty(CurrentSortExpression))
			{
				try
				{
					// massage expression
					string sortExpression = CurrentSortExpression;
					// Bracketed names may hold commas, so the search for the first key's end
					// starts after the first ']'. Example: "[A,B],C" descending becomes "[A,B]
					// DESC,C", then "A,B DESC,C".
					int lastBracket = sortExpression.LastIndexOf(']');
					if(!this.CurrentSortAsc)
					{
						// append to one expression
						if(lastBracket > 1) lastBracket = sortExpression.IndexOf(']') + 1; // +1 to search from the character after the first ']'
						else lastBracket = 0;

						int pos = sortExpression.IndexOf(',', lastBracket);
						// Only the first sort key gets DESC; any later keys keep ascending order.
						if(pos < 0) sortExpression += " DESC";
						else sortExpression = sortExpression.Insert(pos, " DESC");
					}
					// Brackets are stripped only when one was found past position 0, so the view
					// receives plain column names.
					if(lastBracket > 0) sortExpression = sortExpression.Replace("[", "").Replace("]", "");

					view.Sort = sortExpression;
				}
				catch(Exception ex)
				{
					throw new ArgumentException("Cannot sort on \"" + CurrentSortExpression + "\".", ex);
				}
			}

			this.DataSource = view;
			this.DataBind();
		}

		/// <summary>
		/// Binds the source to the SortableGridView.
		/// </summary>
		/// <param name="data">The data source to serve to the grid.</param>
		/// <remarks>We have to keep a reference to the source data between postbacks since we allow paging and sorting where a rebind re-queries the database.
		///	Instead, we can sort and page through this copy of the data instead of another hit on the database.
		/// <list type="number">
		///		<item><description>Call this once you've queried your data from your database.</description></item>
		/// </list>
		/// </remarks>
		public virtual void DataBindWithSort(DataTable data)
		{
			if(data == null) throw new ArgumentNullException("data");
			this.CurrentData = data;
			// Sets the field directly, so no Sorting or RowCreated handlers are attached here; the
			// page must wire them or set SelfSortable.
			this._SelfSortable = true;
			this.EnableViewState = true; // have to have this set to show the arrows
			UpdateDataBind();
		}

		public virtual void DataBindWithSort(DataTable data, string initialSort, bool initialAsc)
		{
			// A null or empty initialSort keeps any sort expression already in ViewState.
			if(!string.IsNullOrEmpty(initialSort)) this.CurrentSortExpression = initialSort;
			this.CurrentSortAsc = initialAsc;
			this.DataBindWithSort(data);
		}

		private void SortableGridView_Sorting(object sender, GridViewSortEventArgs e)
		{
			// e.SortDirection doesn't provide toggle bit
			if(e.SortExpression != this.CurrentSortExpression)
			{
				this.CurrentSortAsc = true;
				this.CurrentSortExpression = e.SortExpression;
			}
			else this.CurrentSortAsc = !this.CurrentSortAsc;
			this.UpdateDataBind();
		}

		// inserts sort arrows into the header
		private void SortableGridView_RowCreated(object sender, GridViewRowEventArgs e)
		{
			if(e.Row.RowType == DataControlRowType.Header && !string.IsNullOrEmpty(this.CurrentSortExpression))
			{
				// In the Webdings font "5" draws an up arrow and "6" a down arrow.
				string arrowDirection = (CurrentSortAsc ? "5" : "6");
				for(int i = 0; i < this.Columns.Count; i++)
				{
					if(this.CurrentSortExpression == this.Columns[i].SortExpression) // Columns could be tempalte/button also, if so, we don't want to mod
					{
						TableCell cell = e.Row.Cells[i];
						Label arrow = new Label();
						arrow.Font.Name = "webdings";
						arrow.Font.Size = FontUnit.XSmall;
						arrow.Text = arrowDirection;
						cell.Controls.Add(arrow);
					}
				}
			}
		}

		private void SortableGridView_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			// The grid does not move pages itself when self-paging; the new index must be set
			// before rebinding.
			this.PageIndex = e.NewPageIndex;
			this.UpdateDataBind();
		}
	}
}
