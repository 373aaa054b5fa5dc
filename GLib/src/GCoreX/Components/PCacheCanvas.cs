/*
 * Builds the canvas scenegraph with a PCacheCamera in place of the default camera: the root holds
 * the camera and one layer, and the camera views that layer.
 */
using GCore;
using GCore.Nodes;
using GCore.Util;
using GCore.Activities;
using GCore.Event;
using System.Drawing.Drawing2D;
using GCoreX.Nodes;

namespace GCoreX.Components
{
	/// <summary>
	/// Undocumentated
	/// </summary>
	public class PCacheCanvas: PCanvas
	{
		/// <summary>
		/// Undocumentated
		/// </summary>
		protected override PCamera CreateBasicScenegraph ()
		{
			PRoot root = new PRoot ();
			PLayer layer = new PLayer ();
			PCamera cam = new PCacheCamera ();

			root.AddChild (cam);
			root.AddChild (layer);
			cam.AddLayer (layer);
			return cam;
		}
	}
}
