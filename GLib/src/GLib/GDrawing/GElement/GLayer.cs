using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GLib.GDrawing.GElement
{
	/// <summary>
	/// GLayer is a wrapper class of PLayer (from GCore),it also provide enhanced functions.
	/// </summary>
	public class GLayer : GElementBase
	{


		public GLayer (): base ()
		{
			WrappedNode = new GCore.PLayer ();
		}


		/// <summary>
		/// Hiding the layer also makes its children unpickable, and showing it makes them pickable
		/// again.
		/// </summary>
		public override bool Visible {
			get {
				return base.Visible;
			}
			set {
				base.Visible = value;
				WrappedNode.ChildrenPickable = value;
			}
		}

		// Methods used to change PLayer methods' access modifiers
		internal virtual void AddInputEventListener (GCore.Event.PInputEventListener listener)
		{
			// The cast relies on WrappedNode still being the PLayer created in the constructor.
			((GCore.PLayer)WrappedNode).AddInputEventListener (listener);
		}


	}
}
