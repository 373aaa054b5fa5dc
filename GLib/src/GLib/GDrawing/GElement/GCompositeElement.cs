/*
 * An element that groups others. It wraps a PComposite_Extended node and records which child
 * element is selected, a value that only code in the same assembly can set.
 */
using GCore.Nodes;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GCore;

namespace GLib.GDrawing.GElement
{
    public class GCompositeElement : GElementBase
    {
        GElementBase m_SelectedChildElement;

        public GCompositeElement()
        {
            this.WrappedNode = new PComposite_Extended();
        }

        public GElementBase SelectedChildElement
        {
            get
            {
                return m_SelectedChildElement;
            }
            internal set
            {
                m_SelectedChildElement = value;
            }
        }
        public static GCompositeElement CreateComposite()
        {
            return new GCompositeElement();
        }
    }
}
