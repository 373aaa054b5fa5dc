/*
 * Hosts one of two child editors, a drawing editor and a graph editor, and exposes both canvases.
 * Both children are created once in the constructor and kept for the control's lifetime, so their
 * state survives switching. Setting EditorType swaps which child sits in Controls, while the
 * canvas and auto-scroll properties reach the children directly whichever one is shown.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb ;

namespace GLib
{
	public class GEditor : System.Windows.Forms.UserControl
	{
		#region Fields
		private GLib.GDrawing.GDrawingEditor m_DrawingEditor ;
		private GLib.GGraph.GGraphEditor m_GraphEditor ;
		private EditorType m_EditorType ;
		private System.ComponentModel.IContainer components ;
		#endregion

		#region Ctor
		public GEditor()
		{
			this.InitializeComponent();
			m_DrawingEditor = new GDrawing.GDrawingEditor() ;
			m_GraphEditor = new GGraph.GGraphEditor() ;
			// Both children fill the whole control, so whichever one is added takes all the space.
			m_DrawingEditor.Dock = DockStyle.Fill ;
			m_GraphEditor.Dock = DockStyle.Fill ;
			this.Controls.Add(m_DrawingEditor) ;

		}
		#endregion

		#region Properties
		/// <summary>
		/// get/set editor type
		/// </summary>
		public EditorType EditorType 
		{
			get {return m_EditorType ;}
			set 
			{
				// An unchanged value returns early, so the shown child is not removed and
				// re-added.
				if (m_EditorType != value)
				{
					// Clear only detaches the current child and does not dispose it, so it can be
					// re-added on a later switch.
					this.Controls.Clear() ;
					m_EditorType = value ;
					// A value other than Drawing or Graph leaves the control with no child shown.
					if(value==EditorType.Drawing)
						this.Controls.Add(m_DrawingEditor) ;
					if(value==EditorType.Graph)
						this.Controls.Add(m_GraphEditor) ;
				}
			}
		}
		public GLib.GGraph.GGraphCanvas GraphCanvas
		{
			get {return m_GraphEditor.GraphCanvas ;}
		}
		public GLib.GDrawing.GDrawingCanvas DrawingCanvas
		{
			get {return m_DrawingEditor.Canvas ;}
		}
		/// <summary>
		/// Only the drawing editor is affected; the graph editor has no such setting here.
		/// </summary>
		public bool AutoScrollCanvas
		{
			get {return m_DrawingEditor.AutoScrollCanvas ;}
			set {m_DrawingEditor.AutoScrollCanvas = value ;}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose() ;
			}
			// Only the hosted editor is in Controls, so both are disposed here.
			if (disposing)
			{
				m_DrawingEditor.Dispose() ;
				m_GraphEditor.Dispose() ;
			}
			base.Dispose(disposing) ;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout() ;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F) ;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font ;
			this.Name = "GEditor" ;
			this.Size = new System.Drawing.Size(606, 545) ;
			this.ResumeLayout(false) ;
		}
	}
}
