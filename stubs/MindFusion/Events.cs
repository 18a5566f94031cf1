// Stand-in for the commercial diagramming component, written from the console's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
    /// <summary>A node was clicked, activated or double-clicked.</summary>
    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(DiagramNode node, MouseButtons mouseButton, PointF mousePosition)
        {
            Node = node;
            MouseButton = mouseButton;
            MousePosition = mousePosition;
        }

        public DiagramNode Node { get; private set; }
        public MouseButtons MouseButton { get; private set; }
        /// <summary>Where the mouse was, in document coordinates.</summary>
        public PointF MousePosition { get; private set; }
    }

    /// <summary>A link was clicked or created.</summary>
    public class LinkEventArgs : EventArgs
    {
        internal LinkEventArgs(DiagramLink link, MouseButtons mouseButton, PointF mousePosition)
        {
            Link = link;
            MouseButton = mouseButton;
            MousePosition = mousePosition;
        }

        public DiagramLink Link { get; private set; }
        public MouseButtons MouseButton { get; private set; }
        /// <summary>Where the mouse was, in document coordinates.</summary>
        public PointF MousePosition { get; private set; }
    }

    /// <summary>A link the user drew is about to be added; setting Cancel drops it.</summary>
    public class LinkValidationEventArgs : EventArgs
    {
        internal LinkValidationEventArgs(DiagramLink link)
        {
            Link = link;
        }

        public DiagramLink Link { get; private set; }
        public DiagramNode Origin { get { return Link.Origin; } }
        public DiagramNode Destination { get { return Link.Destination; } }
        public bool Cancel { internal get; set; }
    }

    /// <summary>The anchor points of a node are to be drawn; Graphics works in document coordinates.</summary>
    public class DrawAnchorPointEventArgs : EventArgs
    {
        internal DrawAnchorPointEventArgs(Graphics graphics, DiagramNode node, AnchorPattern anchorPattern)
        {
            Graphics = graphics;
            Node = node;
            AnchorPattern = anchorPattern;
        }

        public Graphics Graphics { get; private set; }
        public DiagramNode Node { get; private set; }
        public AnchorPattern AnchorPattern { get; private set; }
    }
}
