/*
 * Makes a node report itself as picked instead of its descendants, after passing the picked
 * child's element to an owning GCompositeElement as SelectedChildElement.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GLib.GDrawing.GElement
{
	class PComposite_Extended: GCore.PNode
	{
		public override  bool FullPick (GCore.Util.PPickPath pickPath)
		{
			if (base.FullPick (pickPath)) {
				GCore.PNode n = pickPath.PickedNode;

				if ((n.Tag is GElementBase) && Tag != null && Tag is GCompositeElement)
					((GCompositeElement)Tag).SelectedChildElement = n.Tag as GElementBase;


				while (n != this) {

					pickPath.PopMatrix (n.MatrixReference);
					pickPath.PopNode (n);

					n = pickPath.PickedNode;
				}


				return true;
			}
			return false;
		}
	}
}
