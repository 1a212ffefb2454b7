/*
 * Draws a three-axis cross at Position, only while visible: a yellow line of width 2 along X, Y
 * and Z, each reaching Size either side of the point. Show and Hide only switch visibility.
 * CoordOpenGl returns the same vector as Position.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A small 3D cursor drawn in each eye's view at a world point (mm).
    /// </summary>
    public class Pointer3D
    {
        /// <summary>
        /// Half-length of each arm. For a pointer at (0,0,0) the X arm runs from (-6,0,0) to
        /// (6,0,0), so each arm is 12 long in all.
        /// </summary>
        private const double Size = 6;
        private Vector3d _position;
        private bool _visible = true;

        public Pointer3D(Vector3d position)
        {
            _position = position;
        }

        public Vector3d Position { get { return _position; } set { _position = value; } }

        /// <summary>
        /// The pointer's point in OpenGL's world coordinates (mm).
        /// </summary>
        public Vector3d CoordOpenGl { get { return _position; } }

        public void Show()
        {
            _visible = true;
        }

        public void Hide()
        {
            _visible = false;
        }

        internal void Draw()
        {
            if (!_visible) return;
            // Saves the enable flags, the current colour and the line width, so turning off
            // lighting and texture, the yellow colour and the width of 2 are all undone by
            // PopAttrib and do not leak into later models.
            GL.PushAttrib(AttribMask.EnableBit | AttribMask.CurrentBit | AttribMask.LineBit);
            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.Texture2D);
            GL.LineWidth(2);
            GL.Color3(1.0f, 1.0f, 0.0f);
            GL.Begin(BeginMode.Lines);
            GL.Vertex3(_position.X - Size, _position.Y, _position.Z);
            GL.Vertex3(_position.X + Size, _position.Y, _position.Z);
            GL.Vertex3(_position.X, _position.Y - Size, _position.Z);
            GL.Vertex3(_position.X, _position.Y + Size, _position.Z);
            GL.Vertex3(_position.X, _position.Y, _position.Z - Size);
            GL.Vertex3(_position.X, _position.Y, _position.Z + Size);
            GL.End();
            GL.PopAttrib();
        }
    }
}
