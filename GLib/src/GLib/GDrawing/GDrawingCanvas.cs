/*
 * Draws and manages a zoomable vector drawing on a PCanvas. The canvas keeps three unit settings
 * (text scale, used unit and real-to-graphic scale) and pushes them to elements whenever a setting
 * changes or an element is added. Elements live either on the canvas's own layer, next to the
 * axes, or on extra layers that AddLayer attaches to the input event manager and to the camera.
 * InitializePiccolo must run before any unit setter, because each setter calls UpdateScales, which
 * walks m_CanvasLayer. ZoomToFit fits the camera to the union of layer bounds and rescales the
 * fixed-height texts to the new view scale.
 */
using System;
using GCore;
using System.Drawing;
using System.Windows.Forms;
using GLib.GDrawing.GElement;

namespace GLib.GDrawing
{
   public class GDrawingCanvas : PCanvas
   {
      /// <summary>
      /// Created with the canvas; InitializePiccolo puts its node on the canvas layer and makes its
      /// children unpickable, so clicks on the axes do not pick their parts.
      /// </summary>
      readonly GAxes m_Axes = new GAxes();
      PLayer m_CanvasLayer = null;
      /// <summary>
      /// Holds the menu given through ContextMenuStrip so that InitializePiccolo can assign it
      /// again.
      /// </summary>
      ContextMenuStrip m_ContextMenu = null;
      GInputEventManager m_InputEventManager = null;

      bool m_AutoZoomToFit = false;
      public bool AutoZoomToFitOnResize
      {
         get { return m_AutoZoomToFit; }
         set { m_AutoZoomToFit = value; }
      }

      /// <summary>
      /// Static, so one pen is shared by every canvas; the setter also copies it to
      /// GElementBase.CurrentCanvasDefaultPen for the elements to use.
      /// </summary>
      static Pen m_DefaultPen = null;
      public static Pen DefaultPen
      {
         get { return m_DefaultPen; }
         set { m_DefaultPen = value; GElementBase.CurrentCanvasDefaultPen = value; }
      }

      /// <summary>
      /// <para>
      /// RealToGraphicUnitScale and UsedUnit work together , for example{ if RealToGraphicUnitScale=1d/1000, UsedUnit = GUsedUnit.Real }.
      /// </para>
      /// <para>
      /// then when you store a [100mm,200mm,0] to an element use: element.SetPoint(0.1, 0.2, 0);
      /// </para>
      /// <para>
      /// then when you use element.GetPoints() to Get elements Points you need this [100,200,0]( ie.  100 = 0.1*1000, 200=0.2*1000)
      /// </para>
      /// </summary>
      GUsedUnit m_UsedUnit = GUsedUnit.Graphic;
      /// <summary>
      /// Changing the unit, like changing RealToGraphicUnitScale or TextScale, runs UpdateScales at
      /// once, so elements already on the canvas are converted again.
      /// </summary>
      public GUsedUnit UsedUnit
      {
         get { return m_UsedUnit; }
         set
         {
            m_UsedUnit = value;
            UpdateScales();
         }
      }

      double m_RealToGraphicUnitScale = 1d;
      public double RealToGraphicUnitScale
      {
         get { return m_RealToGraphicUnitScale; }
         set
         {
            m_RealToGraphicUnitScale = value; UpdateScales();
         }
      }

      double m_TextScale = 1d;
      /// <summary>
      /// <para>
      /// you can define a universal text scale for all texts on the canvas. texts always face the screen
      /// </para>
      /// <para>
      /// you can alter TextScale
      /// </para>
      /// </summary>
      public double TextScale
      {
         get { return m_TextScale; }
         set
         {
            m_TextScale = value;
            UpdateScales();
         }
      }

      /// <summary>
      /// Can be set only from inside this assembly; the canvas itself only stores the value.
      /// </summary>
      GLib.GDrawing.GElement.GElementBase m_PickedElementBase = null;
      public GLib.GDrawing.GElement.GElementBase PickedElementBase
      {
         get { return m_PickedElementBase; }
         internal set { m_PickedElementBase = value; }
      }

      public GInputEventManager InputEventManager
      {
         get { return m_InputEventManager; }
         internal set { m_InputEventManager = value; }
      }

      /// <summary>
      /// <para>
      /// set a ContextMenu for mouse ContextMenu event! and to remove it just set it to a null reference.
      /// </para>
      /// </summary>
      public override ContextMenuStrip ContextMenuStrip
      {
         get
         {
            return base.ContextMenuStrip;
         }
         set
         {
            // The menu is kept in m_ContextMenu before it goes to the base, so the value survives
            // for InitializePiccolo to reapply; setting null removes the menu.
            m_ContextMenu = value;
            base.ContextMenuStrip = m_ContextMenu;
         }
      }

      public enum GUsedUnit
      {
         /// <summary>
         /// read mtert, milimeter, etc.
         /// </summary>
         Real = 0,
         /// <summary>
         /// read pixels.
         /// </summary>
         Graphic
      }

      /// <summary>
      /// The layer is captured first because the unit setters at the end call UpdateScales, which
      /// iterates m_CanvasLayer.
      /// </summary>
      internal void InitializePiccolo()
      {
         m_CanvasLayer = Layer;

         m_InputEventManager = new GInputEventManager(this);

         m_Axes.ChildrenPickable = false;
         m_Axes.OriginText = "G";
         m_CanvasLayer.AddChild(m_Axes.WrappedNode);

         ContextMenuStrip = m_ContextMenu;

         m_AutoZoomToFit = false;

         // A separate Pen is built from the black pen's colour and width, because the stock
         // Pens.Black cannot be modified.
         DefaultPen = new Pen(Pens.Black.Color, Pens.Black.Width);

         // Each of these setters calls UpdateScales, so the reset to graphic units, scale 1 and
         // text scale 1 reaches whatever is already on the canvas layer.
         UsedUnit = GUsedUnit.Graphic;
         RealToGraphicUnitScale = 1d;
         TextScale = 1d;
      }

      /// <summary>
      /// Pushes the current text scale, unit and real-to-graphic scale to the top-level elements on
      /// the canvas layer and to the layers added to the camera, with all their elements.
      /// </summary>
      internal void UpdateScales()
      {
         // Only direct children of the canvas layer whose Tag is a GElementBase are updated; other
         // nodes are skipped.
         foreach (PNode node in m_CanvasLayer.ChildrenReference)
         {
            GLib.GDrawing.GElement.GElementBase item = node.Tag as GLib.GDrawing.GElement.GElementBase;
            if (item != null)
            {
               item.UpdateScales(m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
            }
         }

         // The camera's layers include those added by AddLayer, and each is reached through its
         // node's Tag.
         foreach (PNode node in Camera.LayersReference)
         {
            GLib.GDrawing.GElement.GElementBase item = node.Tag as GLib.GDrawing.GElement.GElementBase;
            if (item != null)
            {
               item.UpdateScales(m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
            }
         }
      }

      /// <summary>
      /// The layer is attached to the input event manager before it goes to the camera, so its
      /// events are handled once it is visible; pass the returned layer to AddChild(child, layer).
      /// </summary>
      public GLib.GDrawing.GElement.GLayer AddLayer()
      {
         GLib.GDrawing.GElement.GLayer gLayer = new GLayer();
         InputEventManager.AttachLayer(gLayer);
         Camera.AddLayer(gLayer.WrappedNode as PLayer);
         return gLayer;
      }

      public void AddChild(GLib.GDrawing.GElement.GElementBase child, GLib.GDrawing.GElement.GLayer layer)
      {
         layer.AddChild(child);
         // UpdateScales runs only when a setting changes, so a new child needs the current scales
         // here.
         child.UpdateScales(m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
      }

      public void AddChild(GLib.GDrawing.GElement.GElementBase child)
      {
         m_CanvasLayer.AddChild(child.WrappedNode);
         child.UpdateScales(m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
      }

      public void RemoveChild(GLib.GDrawing.GElement.GElementBase child)
      {
         // Returns quietly when the element is not a direct child of the canvas layer, for example
         // when it was added to a GLayer instead.
         int index = m_CanvasLayer.IndexOfChild(child.WrappedNode);
         if (index < 0)
         {
            return;
         }
         m_CanvasLayer.RemoveChild(child.WrappedNode);
      }

      public void ShowAxes(bool show)
      {
         m_Axes.Visible = show;
      }

      public void ShowAxes(bool show, string originText,
                           string xAxisTitle, System.Drawing.Color xAxisColor,
                           string yAxisTitle, System.Drawing.Color yAxisColor)
      {
         m_Axes.OriginText = originText;
         m_Axes.XAxisText = xAxisTitle;
         m_Axes.YAxisText = yAxisTitle;
         m_Axes.XAxisColor = xAxisColor;
         m_Axes.YAxisColor = yAxisColor;
         m_Axes.Visible = show;
      }

      /// <summary>
      /// Computes the camera scale as the smaller of the view-to-drawing width and height ratios
      /// and resizes fixed-height texts by its inverse, then recentres. Example: view 800 by 600
      /// and drawing 400 by 100 give min(2, 6) = 2, so texts are updated by 0.5.
      /// </summary>
      public void old_ZoomToFit()
      {
         if (ClientSize.Width == 0 || ClientSize.Height == 0)
         {
            return;
         }

         RefreshFixedHeightTexts();

         RectangleF drawingBoundingBox = Camera.UnionOfLayerFullBounds;
         {
            // With an empty drawing the bounds are 0 by 0, and the division gives infinity, so the
            // method stops.
            double cameraScale = System.Math.Min(Camera.ViewBounds.Width / drawingBoundingBox.Width, Camera.ViewBounds.Height / drawingBoundingBox.Height);
            if (double.IsNaN(cameraScale) || double.IsInfinity(cameraScale))
            {
               return;
            }

            foreach (PLayer l in m_InputEventManager.Canvas.Camera.LayersReference)
            {
               if (cameraScale > 0)
               {
                  GLib.GDrawing.GElement.GElementBase.UpdateFixedScalesBy(l, 1d / cameraScale);
               }
            }
            
            // Bounds are read again because resizing the texts has changed the drawing's extent.
            drawingBoundingBox = Camera.UnionOfLayerFullBounds;
            Camera.AnimateViewToCenterBounds(drawingBoundingBox, true, 0);
         }
      }

      /// <summary>
      /// Fits the view, resizes fixed-height texts for the new view scale, and fits again when that
      /// changed the bounds by more than 20% in either direction. Example: width 100 before and 130
      /// after gives 130 / 100 = 1.3 &gt; 1.2, so it recurses.
      /// </summary>
      public void ZoomToFit()
      {
         if (ClientSize.Width == 0 || ClientSize.Height == 0)
         {
            return;
         }

         var drawingBoundingBox = Camera.UnionOfLayerFullBounds;

         // Scales the view to fit, and a duration of 0 applies the change at once, so
         // Camera.ViewScale below already holds the new value.
         Camera.AnimateViewToCenterBounds(drawingBoundingBox, true, 0);
         // A near-zero view scale stops the method before texts are resized by a huge factor.
         if (Camera.ViewScale < 0.0001)
         {
            return;
         }

         var oldDrawingBoundingBox = drawingBoundingBox;

         RefreshFixedHeightTexts();
         var newDrawingBoundingBox = Camera.UnionOfLayerFullBounds;
         
         if(System.Math.Max(oldDrawingBoundingBox.Width,newDrawingBoundingBox.Width)/System.Math.Min(oldDrawingBoundingBox.Width,newDrawingBoundingBox.Width) >1.2
            || System.Math.Max(oldDrawingBoundingBox.Height, newDrawingBoundingBox.Height) / System.Math.Min(oldDrawingBoundingBox.Height, newDrawingBoundingBox.Height) > 1.2)
         {
            ZoomToFit();
         }
      }

      /// <summary>
      /// Hands 1 / ViewScale to every camera layer so that fixed-height texts keep their size on
      /// screen. Example: ViewScale 4 gives 0.25 world units per unit of text height.
      /// </summary>
      public void RefreshFixedHeightTexts()
      {
         if (ClientSize.Width == 0 || ClientSize.Height == 0)
         {
            return;
         }
         // Guards the division below, which would otherwise give infinity.
         if (Camera.ViewScale == 0)
         {
            return;
         }

         foreach (PLayer l in m_InputEventManager.Canvas.Camera.LayersReference)
         {
            if ((float)(1.0 / Camera.ViewScale) > 0)
            {
               GLib.GDrawing.GElement.GElementBase.UpdateFixedScales(l, (float)(1.0 / Camera.ViewScale));
            }
         }
      }
   }
}
