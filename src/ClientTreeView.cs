/*
 * Builds a tree view whose nodes write an empty anchor, with id "a" plus the node value, ahead of
 * each node's usual markup.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanraZo.Web
{
	[ToolboxData("<{0}:ClientTreeView runat=server></{0}:ClientTreeView>")]
	public class ClientTreeView : TreeView
	{
		protected override TreeNode CreateNode()
		{
			// Nodes the tree creates itself come out as ClientTreeNode, so they get the anchor
			// too.
			return new ClientTreeNode(this, false);
		}
	}

	public class ClientTreeNode : TreeNode
	{
		/// <summary>
		/// Used when a postback restores the tree's nodes from view state.
		/// </summary>
		public ClientTreeNode()
		{
		}

		public ClientTreeNode(TreeView owner, bool isRoot)
			: base(owner, isRoot)
		{
		}

		public ClientTreeNode(string name, string value)
			: base(name, value)
		{
		}

		protected override void RenderPreText(HtmlTextWriter writer)
		{
			writer.WriteBeginTag("a");
			// Nodes with the same value get the same id.
			writer.WriteAttribute("id", "a" + Value);
			writer.Write(" />");
			base.RenderPreText(writer);
		}
	}
}
