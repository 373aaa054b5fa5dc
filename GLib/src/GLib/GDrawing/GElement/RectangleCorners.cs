namespace GLib.GDrawing.GElement
{
	/// <summary>
	/// The corners of a GRoundedRectangle that are rounded; combine them as bit flags.
	/// </summary>
	[System.Flags]
	public enum RectangleCorners
	{
		None = 0,
		LeftTop = 1,
		RightTop = 2,
		LeftBottom = 4,
		RightBottom = 8
	}
}
