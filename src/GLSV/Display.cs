using OpenTK;

namespace GLSV
{
    /// <summary>
    /// The physical screen: its centre, its horizontal axis, its normal toward the observer and its size in mm.
    /// </summary>
    public class Display
    {
        public Vector3d _position;
        private Vector3d _horizontal;
        private Vector3d _perpendicular;
        private double _widthMm;
        private double _heightMm;

        public Display(Vector3d position, Vector3d horizontal, Vector3d perpendicular, double widthMm, double heightMm)
        {
            _position = position;
            _horizontal = horizontal;
            _perpendicular = perpendicular;
            _widthMm = widthMm;
            _heightMm = heightMm;
        }

        public Vector3d Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Vector3d Horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }

        public Vector3d Perpendicular
        {
            get { return _perpendicular; }
            set { _perpendicular = value; }
        }

        public double WidthMm { get { return _widthMm; } }
        public double HeightMm { get { return _heightMm; } }

        /// <summary>
        /// Up direction of the display: Perpendicular x Horizontal.
        /// </summary>
        public Vector3d Up
        {
            get
            {
                Vector3d up = Vector3d.Cross(_perpendicular, _horizontal);
                up.Normalize();
                return up;
            }
        }
    }
}
