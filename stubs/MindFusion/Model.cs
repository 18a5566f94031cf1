// Stand-in for the commercial diagramming component, written from the console's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
    public enum Orientation { Auto }

    public enum MarkStyle { Custom }

    public enum HandlesStyle { Custom, SquareHandles }

    public enum AdjustmentHandles { Resize }

    public enum LinkTextStyle { MiddleSegment }

    /// <summary>
    /// Holds the nodes and links and the defaults their drawing falls back to. DiagramView hands
    /// the user's clicks and drags to it, and it raises the matching events.
    /// </summary>
    public class Diagram
    {
        #region Data Members
        private ObservableCollection<DiagramNode> _nodes = new ObservableCollection<DiagramNode>();
        private ObservableCollection<DiagramLink> _links = new ObservableCollection<DiagramLink>();
        private Factory _factory;
        private Font _font = new Font("Arial", 8f);
        private Color _textColor = Color.Black;
        private MindFusion.Drawing.Pen _linkPen = new MindFusion.Drawing.Pen(Color.Black, 1f);
        #endregion

        #region Constructors
        public Diagram()
        {
            _nodes.CollectionChanged += _itemsChanged;
            _links.CollectionChanged += _itemsChanged;
            _factory = new Factory(this);
        }
        #endregion

        #region Events
        public event EventHandler<NodeEventArgs> NodeActivated;
        public event EventHandler<NodeEventArgs> NodeClicked;
        public event EventHandler<NodeEventArgs> NodeDoubleClicked;
        public event EventHandler<LinkEventArgs> LinkClicked;
        public event EventHandler<LinkEventArgs> LinkCreated;
        public event EventHandler<LinkValidationEventArgs> LinkCreating;
        public event EventHandler<DrawAnchorPointEventArgs> DrawAnchorPoint;
        /// <summary>Raised on every change that needs a repaint.</summary>
        internal event EventHandler Changed;
        #endregion

        #region Properties
        public Factory Factory { get { return _factory; } }
        public Font Font { get { return _font; } }
        public Color TextColor { get { return _textColor; } }
        public MindFusion.Drawing.Pen LinkPen { get { return _linkPen; } }
        public ObservableCollection<DiagramNode> Nodes { get { return _nodes; } }
        public ObservableCollection<DiagramLink> Links { get { return _links; } }
        #endregion

        #region Methods
        public void ClearAll()
        {
            _nodes.Clear();
            _links.Clear();
        }

        /// <summary>Items added to Nodes or Links belong to this diagram; every change repaints.</summary>
        private void _itemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (DiagramItem item in e.NewItems)
                    item.Diagram = this;
            }
            OnChanged();
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        internal void OnDrawAnchorPoint(DrawAnchorPointEventArgs e)
        {
            if (DrawAnchorPoint != null)
                DrawAnchorPoint(this, e);
        }

        /// <summary>The rectangle that shows every item, always holding the origin.</summary>
        internal RectangleF GetExtent()
        {
            List<RectangleF> rects = _nodes.Select(n => n.GetRepaintRect(false)).ToList();
            rects.AddRange(_links.Select(l => l.GetRepaintRect(false)));
            return rects.Aggregate(RectangleF.Empty, RectangleF.Union);
        }

        /// <summary>The topmost (last added) node containing the point, or null.</summary>
        internal DiagramNode GetNodeAt(PointF pt)
        {
            for (int i = _nodes.Count - 1; i >= 0; i--)
            {
                if (_nodes[i].Bounds.Contains(pt))
                    return _nodes[i];
            }
            return null;
        }

        /// <summary>The topmost link whose polyline passes within 4 units of the point, or null.</summary>
        internal DiagramLink GetLinkAt(PointF pt)
        {
            for (int i = _links.Count - 1; i >= 0; i--)
            {
                if (_links[i].DistanceTo(pt) <= 4f)
                    return _links[i];
            }
            return null;
        }

        /// <summary>
        /// A click at a document point: a node gets NodeClicked (and NodeActivated for the left
        /// button) or NodeDoubleClicked; otherwise a link under the point gets LinkClicked.
        /// </summary>
        internal void Click(PointF pos, MouseButtons button, bool doubleClick)
        {
            DiagramNode node = GetNodeAt(pos);
            if (node != null)
            {
                NodeEventArgs e = new NodeEventArgs(node, button, pos);
                if (doubleClick)
                {
                    if (NodeDoubleClicked != null)
                        NodeDoubleClicked(this, e);
                    return;
                }
                if (NodeClicked != null)
                    NodeClicked(this, e);
                if (button == MouseButtons.Left && NodeActivated != null)
                    NodeActivated(this, e);
                return;
            }
            DiagramLink link = GetLinkAt(pos);
            if (link != null && !doubleClick && LinkClicked != null)
                LinkClicked(this, new LinkEventArgs(link, button, pos));
        }

        /// <summary>
        /// A left-button drag from one node to another proposes a link between them, attached to
        /// the anchors nearest the two points. It is added unless a LinkCreating handler cancels.
        /// </summary>
        internal void Drag(PointF from, PointF to)
        {
            DiagramNode origin = GetNodeAt(from);
            DiagramNode destination = GetNodeAt(to);
            if (origin == null || destination == null)
                return;

            DiagramLink link = new DiagramLink(this, origin, destination);
            link.OriginAnchor = origin.GetNearestAnchor(from);
            link.DestinationAnchor = destination.GetNearestAnchor(to);
            LinkValidationEventArgs e = new LinkValidationEventArgs(link);
            if (LinkCreating != null)
                LinkCreating(this, e);
            if (e.Cancel)
                return;

            _links.Add(link);
            if (LinkCreated != null)
                LinkCreated(this, new LinkEventArgs(link, MouseButtons.Left, to));
        }
        #endregion
    }

    /// <summary>Creates items inside its diagram.</summary>
    public class Factory
    {
        private Diagram _diagram;

        internal Factory(Diagram diagram)
        {
            _diagram = diagram;
        }

        public ShapeNode CreateShapeNode(PointF position, SizeF size)
        {
            ShapeNode node = new ShapeNode(_diagram);
            node.Bounds = new RectangleF(position, size);
            _diagram.Nodes.Add(node);
            return node;
        }
    }

    /// <summary>What nodes and links share: tag, text and its look, selection.</summary>
    public abstract class DiagramItem
    {
        #region Data Members
        private Diagram _diagram;
        private object _tag;
        private string _text = string.Empty;
        private Font _font;
        private MindFusion.Drawing.SolidBrush _textBrush;
        private bool _selected;
        #endregion

        #region Constructors
        internal DiagramItem(Diagram diagram)
        {
            _diagram = diagram;
        }
        #endregion

        #region Properties
        public object Tag { get { return _tag; } set { _tag = value; } }
        public string Text { get { return _text; } set { _text = value; OnChanged(); } }
        public Font Font { internal get { return _font; } set { _font = value; OnChanged(); } }
        public MindFusion.Drawing.SolidBrush TextBrush
        {
            internal get { return _textBrush; }
            set { _textBrush = value; OnChanged(); }
        }
        public bool Selected { get { return _selected; } set { _selected = value; OnChanged(); } }
        internal Diagram Diagram { get { return _diagram; } set { _diagram = value; } }
        #endregion

        #region Methods
        public abstract RectangleF GetRepaintRect(bool includeConnected);

        /// <summary>The item's Font, else the diagram's.</summary>
        internal Font GetEffectiveFont()
        {
            return _font != null ? _font : _diagram.Font;
        }

        /// <summary>The item's TextBrush, else one of the diagram's TextColor.</summary>
        internal MindFusion.Drawing.SolidBrush GetEffectiveBrush()
        {
            return _textBrush != null ? _textBrush : new MindFusion.Drawing.SolidBrush(_diagram.TextColor);
        }

        internal void OnChanged()
        {
            if (_diagram != null)
                _diagram.OnChanged();
        }
        #endregion
    }

    /// <summary>A node: a rectangle in document coordinates that links attach to.</summary>
    public abstract class DiagramNode : DiagramItem
    {
        #region Data Members
        private RectangleF _bounds;
        #endregion

        #region Constructors
        internal DiagramNode(Diagram diagram) : base(diagram)
        {
        }
        #endregion

        #region Properties
        public RectangleF Bounds { get { return _bounds; } internal set { _bounds = value; OnChanged(); } }
        /// <summary>The diagram's links that start at this node.</summary>
        public List<DiagramLink> OutgoingLinks
        {
            get
            {
                List<DiagramLink> links = new List<DiagramLink>();
                foreach (DiagramLink link in Diagram.Links)
                {
                    if (link.Origin == this)
                        links.Add(link);
                }
                return links;
            }
        }
        /// <summary>The node's anchor points, or null.</summary>
        internal AnchorPointCollection Anchors
        {
            get
            {
                ShapeNode shapeNode = this as ShapeNode;
                return shapeNode != null && shapeNode.AnchorPattern != null ? shapeNode.AnchorPattern.Points : null;
            }
        }
        #endregion

        #region Methods
        public override RectangleF GetRepaintRect(bool includeConnected)
        {
            return _bounds;
        }

        /// <summary>
        /// Document position of an anchor (X/Y are percent of the bounds); the centre when the
        /// index is -1 or there is no such anchor.
        /// </summary>
        internal PointF GetAnchorPoint(int index)
        {
            AnchorPointCollection anchors = Anchors;
            if (anchors == null || index < 0 || index >= anchors.Count)
                return new PointF(_bounds.X + _bounds.Width / 2, _bounds.Y + _bounds.Height / 2);
            return new PointF(_bounds.X + _bounds.Width * anchors[index].X / 100f,
                _bounds.Y + _bounds.Height * anchors[index].Y / 100f);
        }

        /// <summary>Index of the anchor nearest the point, or -1 when the node has none.</summary>
        internal int GetNearestAnchor(PointF pt)
        {
            AnchorPointCollection anchors = Anchors;
            int nearest = -1;
            double best = double.MaxValue;
            for (int i = 0; anchors != null && i < anchors.Count; i++)
            {
                PointF a = GetAnchorPoint(i);
                double d = Math.Pow(a.X - pt.X, 2) + Math.Pow(a.Y - pt.Y, 2);
                if (d < best)
                {
                    best = d;
                    nearest = i;
                }
            }
            return nearest;
        }
        #endregion
    }

    /// <summary>A node drawn as its Shape's image with its text in the Shape's text area.</summary>
    public class ShapeNode : DiagramNode
    {
        #region Data Members
        private Shape _shape;
        private StringFormat _textFormat = new StringFormat();
        private AnchorPattern _anchorPattern;
        #endregion

        #region Constructors
        internal ShapeNode(Diagram diagram) : base(diagram)
        {
            _textFormat.Alignment = StringAlignment.Center;
            _textFormat.LineAlignment = StringAlignment.Center;
        }
        #endregion

        #region Properties
        public Shape Shape { get { return _shape; } set { _shape = value; OnChanged(); } }
        public ImageAlign ImageAlign { internal get; set; }
        public HandlesStyle HandlesStyle { internal get; set; }
        public AdjustmentHandles EnabledHandles { internal get; set; }
        public StringFormat TextFormat { get { return _textFormat; } }
        public AnchorPattern AnchorPattern
        {
            get { return _anchorPattern; }
            set { _anchorPattern = value; OnChanged(); }
        }
        public Font EffectiveFont { get { return GetEffectiveFont(); } }
        public object EffectiveBrush { get { return GetEffectiveBrush(); } }
        #endregion

        #region Methods
        /// <summary>Makes the bounds the size of the Shape's image (the position stays).</summary>
        public void ResizeToFitImage()
        {
            if (_shape != null && _shape.Image != null)
                Bounds = new RectangleF(Bounds.Location, _shape.Image.Size);
        }
        #endregion
    }

    /// <summary>A node's look (image, outline, text area) or a link's head shape.</summary>
    public class Shape
    {
        public Image Image { internal get; set; }
        public bool EnableOutline { internal get; set; } = true;
        /// <summary>Lines whose bounding box (percent of the node bounds) holds the node's text.</summary>
        public ElementTemplate[] TextArea { internal get; set; }
        /// <summary>Half the width of an arrowhead of this shape.</summary>
        internal float HeadHalfWidth { get; set; } = 4f;
    }

    /// <summary>The arrowheads links can end with.</summary>
    public static class ArrowHeads
    {
        private static Shape _pointerArrow = new Shape { HeadHalfWidth = 2.5f };
        private static Shape _triangle = new Shape();

        public static Shape PointerArrow { get { return _pointerArrow; } }
        public static Shape Triangle { get { return _triangle; } }
    }

    /// <summary>A part of a shape outline or text area.</summary>
    public abstract class ElementTemplate
    {
    }

    /// <summary>A line from (x1, y1) to (x2, y2), in percent of the node bounds.</summary>
    public class LineTemplate : ElementTemplate
    {
        private PointF _start;
        private PointF _end;

        public LineTemplate(float x1, float y1, float x2, float y2)
        {
            _start = new PointF(x1, y1);
            _end = new PointF(x2, y2);
        }

        internal PointF Start { get { return _start; } }
        internal PointF End { get { return _end; } }
    }

    /// <summary>A point where links attach to a node; X and Y are percent of the node bounds.</summary>
    public class AnchorPoint
    {
        #region Data Members
        private float _x;
        private float _y;
        private bool _allowIncoming;
        private bool _allowOutgoing;
        private Color _color;
        private object _tag;
        #endregion

        #region Constructors
        public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle, Color color)
        {
            _x = x;
            _y = y;
            _allowIncoming = allowIncoming;
            _allowOutgoing = allowOutgoing;
            _color = color;
        }
        #endregion

        #region Properties
        public float X { get { return _x; } }
        public float Y { get { return _y; } }
        public bool AllowIncoming { get { return _allowIncoming; } }
        public bool AllowOutgoing { get { return _allowOutgoing; } }
        public Color Color { get { return _color; } }
        public object Tag { get { return _tag; } set { _tag = value; } }
        #endregion
    }

    public class AnchorPointCollection : List<AnchorPoint>
    {
        internal AnchorPointCollection(IEnumerable<AnchorPoint> points) : base(points)
        {
        }
    }

    /// <summary>The anchor points of a node.</summary>
    public class AnchorPattern
    {
        private AnchorPointCollection _points;

        public AnchorPattern(AnchorPoint[] points)
        {
            _points = new AnchorPointCollection(points);
        }

        public AnchorPointCollection Points { get { return _points; } }
    }

    /// <summary>A link from one node to another, drawn as a polyline through its control points.</summary>
    public class DiagramLink : DiagramItem
    {
        #region Data Members
        private DiagramNode _origin;
        private DiagramNode _destination;
        private int _segmentCount = 1;
        private int _originAnchor = -1;
        private int _destinationAnchor = -1;
        private PointCollection _controlPoints;
        private MindFusion.Drawing.Pen _pen;
        #endregion

        #region Constructors
        public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination) : base(parent)
        {
            _origin = origin;
            _destination = destination;
            _controlPoints = new PointCollection(this);
            HeadShape = ArrowHeads.Triangle;
            TextAlignment = StringAlignment.Center;
            _layPoints();
        }
        #endregion

        #region Properties
        public DiagramNode Origin { get { return _origin; } }
        public DiagramNode Destination { get { return _destination; } }
        public int SegmentCount { get { return _segmentCount; } set { _segmentCount = value; _layPoints(); } }
        public int OriginAnchor { get { return _originAnchor; } set { _originAnchor = value; _layPoints(); } }
        public int DestinationAnchor
        {
            internal get { return _destinationAnchor; }
            set { _destinationAnchor = value; _layPoints(); }
        }
        public PointCollection ControlPoints { get { return _controlPoints; } }
        public MindFusion.Drawing.Pen Pen { get { return _pen; } set { _pen = value; OnChanged(); } }
        public Orientation CascadeOrientation { internal get; set; }
        public StringAlignment TextAlignment { internal get; set; }
        public LinkTextStyle TextStyle { internal get; set; }
        public Shape HeadShape { internal get; set; }
        #endregion

        #region Methods
        /// <summary>Bounding box of the control points, inflated to take in the arrowhead.</summary>
        public override RectangleF GetRepaintRect(bool includeConnected)
        {
            List<PointF> pts = _controlPoints.Items;
            RectangleF r = RectangleF.FromLTRB(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
            r.Inflate(5f, 5f);
            return r;
        }

        /// <summary>Shortest distance from the point to the polyline.</summary>
        internal float DistanceTo(PointF pt)
        {
            List<PointF> pts = _controlPoints.Items;
            double best = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                double dx = pts[i + 1].X - pts[i].X, dy = pts[i + 1].Y - pts[i].Y;
                double lengthSquared = dx * dx + dy * dy;
                double t = lengthSquared == 0 ? 0 : ((pt.X - pts[i].X) * dx + (pt.Y - pts[i].Y) * dy) / lengthSquared;
                t = Math.Max(0, Math.Min(1, t));
                double ex = pts[i].X + t * dx - pt.X, ey = pts[i].Y + t * dy - pt.Y;
                best = Math.Min(best, Math.Sqrt(ex * ex + ey * ey));
            }
            return (float)best;
        }

        /// <summary>
        /// SegmentCount + 1 points evenly spaced on the straight line from the origin's anchor to
        /// the destination's anchor.
        /// </summary>
        private void _layPoints()
        {
            PointF start = _origin.GetAnchorPoint(_originAnchor);
            PointF end = _destination.GetAnchorPoint(_destinationAnchor);
            int n = Math.Max(1, _segmentCount);
            List<PointF> pts = _controlPoints.Items;
            pts.Clear();
            for (int i = 0; i <= n; i++)
                pts.Add(new PointF(start.X + (end.X - start.X) * i / n, start.Y + (end.Y - start.Y) * i / n));
            OnChanged();
        }
        #endregion
    }

    /// <summary>A link's control points.</summary>
    public class PointCollection
    {
        private List<PointF> _items = new List<PointF>();
        private DiagramItem _owner;

        internal PointCollection(DiagramItem owner)
        {
            _owner = owner;
        }

        internal List<PointF> Items { get { return _items; } }

        public PointF GetAt(int index)
        {
            return _items[index];
        }

        public void SetAt(int index, PointF point)
        {
            _items[index] = point;
            _owner.OnChanged();
        }
    }

    /// <summary>A text label for a link.</summary>
    public class LinkLabel
    {
        public Font Font { internal get; set; }
        public StringAlignment HorizontalAlign { internal get; set; }
        public string Text { internal get; set; }
    }
}

namespace MindFusion.Common
{
    /// <summary>The console imports this namespace but uses none of its types.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MindFusion.Diagramming.Layout
{
    /// <summary>The console imports this namespace but uses none of its types.</summary>
    internal static class NamespaceMarker
    {
    }
}
