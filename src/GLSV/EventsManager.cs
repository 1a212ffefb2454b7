using System;
using OpenTK;

namespace GLSV
{
    /// <summary>
    /// Turns keys and mouse input into parallax, zoom and 3D pointer changes.
    /// </summary>
    public class EventsManager
    {
        /// <summary>
        /// Millimetres the pointer moves in depth per wheel notch.
        /// </summary>
        private const double DepthStep = 10;
        private readonly GLSV _engine;
        private bool _moveCursorNotParalax;

        public EventsManager(GLSV engine)
        {
            _engine = engine;
        }

        /// <summary>
        /// With it, the wheel moves the 3D pointer in depth; without it, the wheel changes the parallax.
        /// </summary>
        public bool MoveCursorNotParalax
        {
            get { return _moveCursorNotParalax; }
            set { _moveCursorNotParalax = value; }
        }

        /// <summary>
        /// Changes the parallax (display pixels) by step.
        /// </summary>
        public void KeyParalaxEvent(int step)
        {
            _engine.Viewport.Parallax += step;
        }

        /// <summary>
        /// Applies a mouse event and returns the corrected window coordinates.
        /// </summary>
        public Vector2d MouseEvent(MouseState state)
        {
            Vector2d coord = state.WinCoord;
            Pointer3D pointer = _engine.Pointer3D;
            if (state.Movement)
            {
                coord = Clamp(coord);
                if (pointer != null)
                    pointer.Position = _engine.WindowToDepthPlane(coord, pointer.Position);
            }
            else if (state.WheelRolling)
            {
                double notches = state.Wheel / 120.0;
                if (state.ButtonRight)
                {
                    _engine.Viewport.Zoom += 0.25 * notches;
                }
                else if (_moveCursorNotParalax && pointer != null)
                {
                    Vector3d n = _engine.Display.Perpendicular;
                    n.Normalize();
                    pointer.Position -= n * (DepthStep * notches);
                    coord = Clamp(_engine.WorldToWindow(pointer.Position));
                }
                else if (!_moveCursorNotParalax)
                {
                    _engine.Viewport.Parallax += notches;
                }
            }
            return coord;
        }

        private Vector2d Clamp(Vector2d coord)
        {
            double maxX = Math.Max(0, _engine.Viewport.Width - 1);
            double maxY = Math.Max(0, _engine.Viewport.Height - 1);
            return new Vector2d(Math.Max(0, Math.Min(maxX, coord.X)), Math.Max(0, Math.Min(maxY, coord.Y)));
        }
    }
}
