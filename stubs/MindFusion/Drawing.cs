// Stand-in for the commercial diagramming component, written from the console's calls.
using System.Drawing;

namespace MindFusion.Drawing
{
    /// <summary>A brush of one colour, used for item text.</summary>
    public class SolidBrush
    {
        private Color _color;

        public SolidBrush(Color color)
        {
            _color = color;
        }

        public Color Color { get { return _color; } }
    }

    /// <summary>Colour and width of a link's line.</summary>
    public class Pen
    {
        private Color _color;
        private float _width;

        public Pen(Color color, float width)
        {
            _color = color;
            _width = width;
        }

        public Color Color { get { return _color; } }
        public float Width { get { return _width; } }
    }

    public enum ImageAlign { Absolute }
}
