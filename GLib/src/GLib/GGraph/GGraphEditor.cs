/*
 * Wraps a ZedGraph chart control that fills this user control and exposes a GGraphCanvas built
 * from it. The constructor runs InitializeComponent and then InitializeGraph. InitializeGraph
 * docks and adds the chart, creates the canvas from a Graphics of this control plus the chart, and
 * empties the chart's pane list so the canvas starts with no panes. It also hooks the chart's
 * context menu so that the built-in entries are relabelled or hidden each time the menu opens.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GLib.GGraph ;

namespace GLib.GGraph
{
	/// <summary>
	/// Summary description for GGraphEditor.
	/// </summary>
	internal class GGraphEditor : System.Windows.Forms.UserControl
	{
		#region Fields
		private ZedGraph.ZedGraphControl m_ZedGraphControl = new ZedGraph.ZedGraphControl() ;
		private GGraphCanvas m_GraphCanvas ;
		private System.ComponentModel.IContainer components ;
		#endregion

		#region Ctor
		public GGraphEditor()
		{
			this.InitializeComponent();
			InitializeGraph() ;
		}
		#endregion

		#region Properties
		public GGraphCanvas GraphCanvas
		{
			get {return m_GraphCanvas ;}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Initiliize the graph
		/// </summary>
		protected void InitializeGraph()
		{
			this.m_ZedGraphControl.Dock = DockStyle.Fill ;
			this.Controls.Add(this.m_ZedGraphControl) ;
			Graphics g = this.CreateGraphics() ;
			// The canvas gets the chart control itself, so panes it adds appear in this chart.
			this.m_GraphCanvas = new GGraphCanvas(g, this.m_ZedGraphControl) ;
			this.m_ZedGraphControl.MasterPane.PaneList.Clear() ;
			// The handler runs on every opening, so the relabelling and hiding are reapplied each
			// time.
			this.m_ZedGraphControl.ContextMenuStrip.Opening +=new CancelEventHandler(contextMenuStrip1_Opening) ;
		}
		#endregion
	
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			ToolStripItemCollection items = this.m_ZedGraphControl.ContextMenuStrip.Items ;
			for (int i = 0; i < items.Count; i++)
			{
				// Items are matched by their Tag text, and every test is checked for each item.
				if (items[i].Tag.ToString() == "copy")
				{
					items[i].Text = "Copy to Clipboard";
				}
				if (items[i].Tag.ToString() == "save_as")
				{
					items[i].Text = "Save Image As...";
				}
				if (items[i].Tag.ToString() == "page_setup")
				{
				// Page setup, print, unzoom and set_default are hidden, while the other tagged
				// entries keep working under new labels.
				items[i].Visible = false;
				}
				if (items[i].Tag.ToString() == "print")
				{
					items[i].Visible = false;
				}
				if (items[i].Tag.ToString() == "show_val")
				{
					items[i].Text = "Show Point Values";
				}
				if (items[i].Tag.ToString() == "unzoom")
				{
					
					items[i].Visible = false;

				}
				if (items[i].Tag.ToString() == "undo_all")
				{
					
					items[i].Text = "Restore Default";
				
				}
				if (items[i].Tag.ToString() == "set_default")
				{
					items[i].Visible = false;
				}
			}
		}

		/// <summary>
		/// The chart is in Controls, so base.Dispose disposes it along with this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose() ;
			}
			base.Dispose(disposing) ;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout() ;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F) ;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font ;
			this.Name = "GGraphEditor" ;
			this.Size = new System.Drawing.Size(523, 381) ;
			this.ResumeLayout(false) ;
		}
	}
}
