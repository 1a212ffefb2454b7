using OpenTK;

namespace GLSV
{
    /// <summary>
    /// The control that shows the scene: its size in pixels, the display's resolution, the zoom and the parallax.
    /// </summary>
    public class Viewport
    {
        private int _width;
        private int _height;
        private Vector2d _sizeDisplayInPixels;
        private double _zoom = 1.0;
        private double _parallax = 0;

        public Viewport(int controlWidthPx, int controlHeightPx, int displayWidthPx, int displayHeightPx)
        {
            Resize(controlWidthPx, controlHeightPx);
            _sizeDisplayInPixels = new Vector2d(displayWidthPx, displayHeightPx);
        }

        public void Resize(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public int Width { get { return _width; } }
        public int Height { get { return _height; } }

        public Vector2d SizeDisplayInPixels
        {
            get { return _sizeDisplayInPixels; }
        }

        public double Zoom
        {
            get { return _zoom; }
            set { _zoom = value; }
        }

        /// <summary>
        /// Horizontal shift between the two eyes' images, in display pixels.
        /// </summary>
        public double Parallax
        {
            get { return _parallax; }
            set { _parallax = value; }
        }
    }
}
