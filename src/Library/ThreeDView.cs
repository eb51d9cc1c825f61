// Plain stand-in for the 3D renderer, which is not rebuilt: it draws the bed and each model's
// footprint seen from above, and turns clicks and drags into the view's selection and move events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SmartPrep.Controls;

namespace SmartPrep.Library
{
    public class ThreeDView : UserControl
    {
        /// <summary>
        /// Order matters. ModelAt searches from the last node back, and OnPaint draws from first to
        /// last, so on overlap the model drawn on top is the one a click hits.
        /// </summary>
        public LinkedList<ThreeDModel> models = new LinkedList<ThreeDModel>();
        public onObjectSelected eventObjectSelected;
        public onObjectMoved eventObjectMoved;
        public bool objectsSelected;
        public bool autoupdateable;
        bool editor;
        bool dragging;
        /// <summary>
        /// This is the pointer position at the previous drag step, so each move event reports only
        /// the distance since then.
        /// </summary>
        Point lastMouse;

        public ThreeDView()
        {
            DoubleBuffered = true;
            BackColor = ColorTranslator.FromHtml(Configuration.WindowBackColor);
        }

        /// <summary>
        /// In the editor, dragging a selected model moves the selection.
        /// </summary>
        public void SetEditor(bool editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Pixels a millimetre, leaving room for the ruler left of the bed.
        /// </summary>
        float Zoom
        {
            // Millimetres map to pixels at the smaller of the two fitting ratios, never below 0.1.
            // For example, with a 620×300 control and a 280 mm bed: (600/300 = 2, 280/280 = 1)
            // gives a zoom of 1.
            get { return Math.Max(0.1f, Math.Min((Width - 20) / (PrintArea.PrintAreaWidth + 20), (Height - 20) / PrintArea.PrintAreaDepth)); }
        }

        RectangleF ToScreen(float xMin, float yMin, float xMax, float yMax)
        {
            // The x origin sits 10 px plus 15 mm in from the left. The y axis is flipped so bed y
            // grows upward: the top edge is Height − 10 − yMax·Zoom.
            return new RectangleF(10 + (xMin + 15) * Zoom, Height - 10 - yMax * Zoom, (xMax - xMin) * Zoom, (yMax - yMin) * Zoom);
        }

        /// <summary>
        /// This hit-tests each model's footprint rectangle, skipping entries that are not
        /// PrintModel. It returns null when nothing is under the point.
        /// </summary>
        PrintModel ModelAt(Point point)
        {
            for (LinkedListNode<ThreeDModel> node = models.Last; node != null; node = node.Previous)
            {
                PrintModel model = node.Value as PrintModel;
                if (model != null && ToScreen(model.xMin, model.yMin, model.xMax, model.yMax).Contains(point))
                    return model;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            PrintModel model = ModelAt(e.Location);
            if (model != null && eventObjectSelected != null)
                eventObjectSelected(model);
            // Selected is read after the selection handler has run, so a handler that selects the
            // model lets the same press start a drag.
            dragging = editor && model != null && model.Selected;
            lastMouse = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging && eventObjectMoved != null && e.Location != lastMouse)
            {
                // Pixel deltas become millimetres, with y negated because screen y grows downward.
                // For example, 10 px right at zoom 2 moves the selection 5 mm in x.
                eventObjectMoved((e.X - lastMouse.X) / Zoom, (lastMouse.Y - e.Y) / Zoom);
                lastMouse = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        /// <summary>
        /// Outside models are grey, overlapping ones red, selected ones light; each model is drawn
        /// where its bounds lie.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            RectangleF bed = ToScreen(0, 0, PrintArea.PrintAreaWidth, PrintArea.PrintAreaDepth);
            g.FillRectangle(Brushes.DimGray, bed);
            // Grid lines fall every 10 mm below the bed width. Both directions share this bound,
            // since PrintArea gives width and depth the same value.
            for (float line = 10; line < PrintArea.PrintAreaWidth; line += 10)
            {
                g.DrawLine(Pens.Gray, bed.Left + line * Zoom, bed.Top, bed.Left + line * Zoom, bed.Bottom);
                g.DrawLine(Pens.Gray, bed.Left, bed.Bottom - line * Zoom, bed.Right, bed.Bottom - line * Zoom);
            }
            foreach (ThreeDModel node in models)
            {
                PrintModel model = node as PrintModel;
                if (model == null)
                    continue;
                // Being outside the bed outranks overlapping, which outranks the normal colour.
                Color color = model.outside ? Color.Gray : model.bboxIntersected ? Color.IndianRed : Color.SeaGreen;
                if (model.Selected)
                    color = ControlPaint.Light(color);
                RectangleF box = ToScreen(model.xMin, model.yMin, model.xMax, model.yMax);
                using (Brush brush = new SolidBrush(color))
                    g.FillRectangle(brush, box);
                g.DrawRectangle(model.Selected ? Pens.White : Pens.Black, box.X, box.Y, box.Width, box.Height);
            }
        }
    }
}
