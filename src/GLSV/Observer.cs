using OpenTK;

namespace GLSV
{
    /// <summary>
    /// The viewer: the point between both eyes, the direction that joins them and their distance.
    /// </summary>
    public class Observer
    {
        public Vector3d _position;
        private Vector3d _horizontal = new Vector3d(1, 0, 0);
        private double _interaxial;
        private double _near;
        private double _far;
        private EActiveEye _activeEye = EActiveEye.CenterEye;
        private Vector3 _filterLeft = new Vector3(1, 0, 0);
        private Vector3 _filterRight = new Vector3(0, 1, 1);

        public Observer(Vector3d position, Vector3d horizontal, double interaxialMm, double nearMm, double farMm)
        {
            _position = position;
            _horizontal = horizontal;
            _interaxial = interaxialMm;
            _near = nearMm;
            _far = farMm;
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

        public double Near { get { return _near; } }
        public double Far { get { return _far; } }

        /// <summary>
        /// Eye that sees in the mono modes; in the stereo modes one eye alone or, with CenterEye, both.
        /// </summary>
        public EActiveEye ActiveEye
        {
            get { return _activeEye; }
            set { _activeEye = value; }
        }

        /// <summary>
        /// Colours (0-1) through which the anaglyph mode shows the left and the right eye.
        /// </summary>
        public Vector3 FilterLeft { get { return _filterLeft; } }
        public Vector3 FilterRight { get { return _filterRight; } }

        /// <summary>
        /// Sets the anaglyph glasses: the left eye is seen through (rLeft, gLeft, 0) and the right
        /// eye through (0, gRight, bRight), each value from 0 to 255.
        /// </summary>
        public void SetFiltersRGBglasses(int rLeft, int gLeft, int gRight, int bRight)
        {
            _filterLeft = new Vector3(rLeft / 255f, gLeft / 255f, 0);
            _filterRight = new Vector3(0, gRight / 255f, bRight / 255f);
        }

        /// <summary>
        /// Position of one eye: half the interaxial distance along Horizontal from the centre.
        /// </summary>
        public Vector3d EyePosition(EActiveEye eye)
        {
            Vector3d h = _horizontal;
            h.Normalize();
            if (eye == EActiveEye.LeftEye) return _position - h * (_interaxial / 2.0);
            if (eye == EActiveEye.RightEye) return _position + h * (_interaxial / 2.0);
            return _position;
        }
    }
}
