/*
 * Lists the kinds of input event and declares one handler delegate per kind, all with the same
 * sender and GInputEventArgs shape. The enum groups key events, clicks, mouse button and motion,
 * mouse enter, leave and wheel, drag-and-drop, then focus. Its values are positions, so inserting
 * or reordering a member changes the numbers of all members after it.
 */
namespace GLib.GDrawing
{
	/// <summary>
	/// Kinds of input event, in the same order as the scene graph's own input types.
	/// </summary>
	public enum GInputType
	{
		KeyDown, KeyPress, KeyUp,
		Click, DoubleClick,
		MouseDown, MouseUp, MouseMove, MouseDrag,
		MouseEnter, MouseLeave, MouseWheel,
		DragEnter, DragLeave, DragOver, DragDrop,
		/// <summary>
		/// Since values follow declaration order, KeyDown is 0 and LostFocus is 17.
		/// </summary>
		GotFocus, LostFocus
	}

	/// <summary>
	/// The delegates differ only in name; each of the eighteen GInputType members has one, listed
	/// here alphabetically.
	/// </summary>
	public delegate void ClickDelegate(object sender, GInputEventArgs e);
	public delegate void DoubleClickDelegate(object sender, GInputEventArgs e);
	public delegate void DragDropDelegate(object sender, GInputEventArgs e);
	public delegate void DragEnterDelegate(object sender, GInputEventArgs e);
	public delegate void DragLeaveDelegate(object sender, GInputEventArgs e);
	public delegate void DragOverDelegate(object sender, GInputEventArgs e);
	public delegate void GotFocusDelegate(object sender, GInputEventArgs e);
	public delegate void KeyDownDelegate(object sender, GInputEventArgs e);
	public delegate void KeyPressDelegate(object sender, GInputEventArgs e);
	public delegate void KeyUpDelegate(object sender, GInputEventArgs e);
	public delegate void LostFocusDelegate(object sender, GInputEventArgs e);
	public delegate void MouseDownDelegate(object sender, GInputEventArgs e);
	public delegate void MouseDragDelegate(object sender, GInputEventArgs e);
	public delegate void MouseEnterDelegate(object sender, GInputEventArgs e);
	public delegate void MouseLeaveDelegate(object sender, GInputEventArgs e);
	public delegate void MouseMoveDelegate(object sender, GInputEventArgs e);
	public delegate void MouseUpDelegate(object sender, GInputEventArgs e);
	public delegate void MouseWheelDelegate(object sender, GInputEventArgs e);
}
