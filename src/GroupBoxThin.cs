/*
 * Draws a panel inside a table-based group box. The begin tag writes an outer table whose first
 * row holds a header table with the label, then opens a body cell. The panel's children render
 * into that cell, and the end tag closes it. When the control is not visible, neither tag writes
 * anything.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	[Designer("System.Web.UI.Design.WebControls.PanelContainerDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class GroupBoxThin : Panel
	{
		/// <summary>
		/// Both are plain fields, not view state, so values set from code are not kept across
		/// postbacks.
		/// </summary>
		private string _HeaderCssClass;
		private string _Text;

		[Bindable(true), Category("Appearance"), DefaultValue(""), Description("Label for the group box.")]
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		[Bindable(true), Category("Appearance"), DefaultValue("groupBoxHeader"), Description("Style class for the label area.")]
		public string HeaderCssClass
		{
			get { return _HeaderCssClass; }
			set { _HeaderCssClass = value; }
		}

		public GroupBoxThin()
		{
			_HeaderCssClass = "groupBoxHeader";
		}

		public override void RenderBeginTag(HtmlTextWriter output)
		{
			if( Visible )
			{
				output.Write("<TABLE cellSpacing=\"0\" cellPadding=\"0\" border=\"0\"><TR><TD>");

				output.Write("<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"100%\" border=\"0\">");
					// The label cell spans both rows of the header table, so the second row's two
					// cells land in the first and third columns, to the left and right of the
					// label.
					output.Write("<TR><TD>&nbsp;</TD><TD noWrap rowSpan=\"2\"");
						if( _HeaderCssClass != null && _HeaderCssClass.Length > 0 )
						{
							output.Write("class=\"");
							output.Write(_HeaderCssClass);
							output.Write("\"");
						}	
						// The text is written as given, between non-breaking spaces.
						output.Write(">&nbsp;");
						output.Write(_Text);
						output.Write("&nbsp;</TD><TD></TD></TR>");
					output.Write("<TR>");
						output.Write("<TD class=\"groupBoxTopLeft\">&nbsp;&nbsp;</TD>");
						output.Write("<TD class=\"groupBoxTopRight\" width=\"100%\">&nbsp;</TD>");
					output.Write("</TR>");
				output.Write("</TABLE>");

				output.Write("</TD>");
				output.Write("</TR>");

				output.Write("<TR><TD class=\"groupBoxBody\">");
			}
		}

        public override void RenderEndTag( HtmlTextWriter output )
        {
			if( Visible )
			{
                // Closes the body cell, the row and the outer table opened at the end of
                // RenderBeginTag; the two methods must stay paired.
                output.Write("</TD></TR></TABLE>");
			}
		}
	}
}
