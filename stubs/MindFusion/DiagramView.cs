// Stand-in for the commercial diagramming component, written from the console's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
    /// <summary>
    /// Shows a Diagram and turns the user's clicks and drags into its events. Document
    /// coordinates are pixels shifted by the scroll position.
    /// </summary>
    public class DiagramView : ScrollableControl
    {
        #region Data Members
        private Diagram _diagram;
        private bool _pressed;
        private Point _pressPoint;
        /// <summary>The document point shown at the top left when not scrolled: items may lie at negative coordinates.</summary>
        private PointF _origin;
        #endregion

        #region Constructors
        public DiagramView()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            AutoScroll = true;
            BackColor = Color.White;
        }
        #endregion

        #region Properties
        public Diagram Diagram
        {
            get { return _diagram; }
            set
            {
                if (_diagram != null)
                    _diagram.Changed -= _diagramChanged;
                _diagram = value;
                if (_diagram != null)
                    _diagram.Changed += _diagramChanged;
                _diagramChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Methods
        public PointF ClientToDoc(Point pt)
        {
            return new PointF(pt.X - AutoScrollPosition.X + _origin.X, pt.Y - AutoScrollPosition.Y + _origin.Y);
        }

        public RectangleF ClientToDoc(Rectangle rc)
        {
            return new RectangleF(ClientToDoc(rc.Location), rc.Size);
        }

        public Point DocToClient(PointF pt)
        {
            return new Point((int)(pt.X - _origin.X) + AutoScrollPosition.X, (int)(pt.Y - _origin.Y) + AutoScrollPosition.Y);
        }

        /// <summary>Scrolls the item to the middle of the view, as far as the scroll range allows.</summary>
        public void BringIntoView(DiagramItem item)
        {
            RectangleF r = item.GetRepaintRect(false);
            AutoScrollPosition = new Point(Math.Max(0, (int)(r.X - _origin.X + r.Width / 2 - ClientSize.Width / 2)),
                Math.Max(0, (int)(r.Y - _origin.Y + r.Height / 2 - ClientSize.Height / 2)));
        }

        private void _diagramChanged(object sender, EventArgs e)
        {
            if (_diagram != null)
            {
                // The document point at the view's top left stays where it is, so ClientToDoc
                // gives the same answer before and after items are added.
                PointF topLeft = ClientToDoc(Point.Empty);
                RectangleF extent = RectangleF.Union(_diagram.GetExtent(), new RectangleF(topLeft, ClientSize));
                _origin = new PointF(Math.Min(0, extent.Left - 20), Math.Min(0, extent.Top - 20));
                AutoScrollMinSize = new Size((int)(extent.Right - _origin.X) + 20, (int)(extent.Bottom - _origin.Y) + 20);
                AutoScrollPosition = new Point((int)(topLeft.X - _origin.X), (int)(topLeft.Y - _origin.Y));
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_diagram == null)
                return;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TranslateTransform(AutoScrollPosition.X - _origin.X, AutoScrollPosition.Y - _origin.Y);
            foreach (DiagramLink link in _diagram.Links)
                _drawLink(g, link);
            foreach (DiagramNode node in _diagram.Nodes)
                _drawNode(g, node);
            foreach (DiagramNode node in _diagram.Nodes)
            {
                ShapeNode shapeNode = node as ShapeNode;
                if (shapeNode == null || shapeNode.AnchorPattern == null)
                    continue;
                // One call per node: the handler draws every point of the pattern it is given.
                _diagram.OnDrawAnchorPoint(new DrawAnchorPointEventArgs(g, node, shapeNode.AnchorPattern));
            }
        }

        /// <summary>The polyline, a filled head at its end, the text over the middle segment.</summary>
        private void _drawLink(Graphics g, DiagramLink link)
        {
            List<PointF> pts = link.ControlPoints.Items;
            MindFusion.Drawing.Pen linkPen = link.Pen != null ? link.Pen : _diagram.LinkPen;
            using (Pen pen = new Pen(linkPen.Color, linkPen.Width))
            using (Brush fill = new SolidBrush(linkPen.Color))
            {
                g.DrawLines(pen, pts.ToArray());
                PointF end = pts[pts.Count - 1];
                int i = pts.Count - 2;
                while (i > 0 && pts[i] == end)
                    i--;
                float dx = end.X - pts[i].X, dy = end.Y - pts[i].Y;
                float len = (float)Math.Sqrt(dx * dx + dy * dy);
                if (link.HeadShape != null && len > 0)
                {
                    dx /= len;
                    dy /= len;
                    float w = link.HeadShape.HeadHalfWidth;
                    PointF back = new PointF(end.X - dx * 8f, end.Y - dy * 8f);
                    g.FillPolygon(fill, new PointF[] { end,
                        new PointF(back.X - dy * w, back.Y + dx * w),
                        new PointF(back.X + dy * w, back.Y - dx * w) });
                }
            }
            if (string.IsNullOrEmpty(link.Text))
                return;

            int m = (pts.Count - 2) / 2;
            PointF mid = new PointF((pts[m].X + pts[m + 1].X) / 2, (pts[m].Y + pts[m + 1].Y) / 2);
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(link.GetEffectiveBrush().Color))
            {
                format.Alignment = link.TextAlignment;
                format.LineAlignment = StringAlignment.Far;
                g.DrawString(link.Text, link.GetEffectiveFont(), brush, mid, format);
            }
        }

        /// <summary>The image, the outline when enabled, the text and the selection frame.</summary>
        private void _drawNode(Graphics g, DiagramNode node)
        {
            RectangleF b = node.Bounds;
            ShapeNode shapeNode = node as ShapeNode;
            Shape shape = shapeNode != null ? shapeNode.Shape : null;
            if (shape != null && shape.Image != null)
                g.DrawImage(shape.Image, b);
            if (shape == null || shape.EnableOutline)
                g.DrawRectangle(Pens.Black, b.X, b.Y, b.Width, b.Height);

            if (!string.IsNullOrEmpty(node.Text))
            {
                using (Brush brush = new SolidBrush(node.GetEffectiveBrush().Color))
                {
                    StringFormat format = shapeNode != null ? shapeNode.TextFormat : StringFormat.GenericDefault;
                    g.DrawString(node.Text, node.GetEffectiveFont(), brush, _textArea(b, shape), format);
                }
            }

            if (node.Selected)
            {
                RectangleF r = RectangleF.Inflate(b, 2f, 2f);
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = DashStyle.Dash;
                    g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                }
                if (shapeNode != null && shapeNode.HandlesStyle == HandlesStyle.SquareHandles)
                {
                    foreach (PointF c in new PointF[] { r.Location, new PointF(r.Right, r.Top),
                        new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) })
                    {
                        g.FillRectangle(Brushes.White, c.X - 3, c.Y - 3, 6, 6);
                        g.DrawRectangle(Pens.Black, c.X - 3, c.Y - 3, 6, 6);
                    }
                }
            }
        }

        /// <summary>The box around the text-area lines (percent of the bounds), else the bounds.</summary>
        private static RectangleF _textArea(RectangleF b, Shape shape)
        {
            if (shape == null || shape.TextArea == null || shape.TextArea.Length == 0)
                return b;
            List<PointF> pts = new List<PointF>();
            foreach (LineTemplate line in shape.TextArea.OfType<LineTemplate>())
                pts.AddRange(new PointF[] { line.Start, line.End });
            return RectangleF.FromLTRB(b.X + b.Width * pts.Min(p => p.X) / 100f, b.Y + b.Height * pts.Min(p => p.Y) / 100f,
                b.X + b.Width * pts.Max(p => p.X) / 100f, b.Y + b.Height * pts.Max(p => p.Y) / 100f);
        }

        /// <summary>
        /// A second press of a double click goes straight to the diagram; a first press waits for
        /// the release to tell a click from a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _pressed = false;
            if (_diagram == null)
                return;
            if (e.Clicks > 1)
            {
                _diagram.Click(ClientToDoc(e.Location), e.Button, true);
                return;
            }
            _pressed = true;
            _pressPoint = e.Location;
        }

        /// <summary>
        /// A release within 4 pixels of the press is a click; further away, with the left button,
        /// a drag that may draw a link.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_pressed)
                return;
            _pressed = false;
            if (Math.Abs(e.X - _pressPoint.X) <= 4 && Math.Abs(e.Y - _pressPoint.Y) <= 4)
                _diagram.Click(ClientToDoc(e.Location), e.Button, false);
            else if (e.Button == MouseButtons.Left)
                _diagram.Drag(ClientToDoc(_pressPoint), ClientToDoc(e.Location));
        }
        #endregion
    }
}
