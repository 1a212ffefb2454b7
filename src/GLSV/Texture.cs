using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A picture on a rectangle of size (w, h) mm centred on the position, its width along
    /// horizontal and facing along perpendicular; with IsTransparent it blends by the picture's alpha.
    /// </summary>
    public class Texture : Model
    {
        protected string _path;
        protected Vector3d _horizontal;
        protected Vector3d _perpendicular;
        protected Vector2d _size;
        protected int _texture;

        public Texture(string path, Vector3d position, Vector3d horizontal, Vector3d perpendicular, Vector2d size,
                       bool visible, int layer)
            : base(position, layer, visible)
        {
            _path = path;
            _horizontal = horizontal;
            _perpendicular = perpendicular;
            _size = size;
            _texture = TextureManager.Instance.LoadTexture(path);
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            BeginSurface(System.Drawing.Color.White, null, _texture);
            DrawRectangle();
            EndSurface();
            GL.PopMatrix();
        }

        /// <summary>
        /// The picture's rectangle, with its normal and texture coordinates.
        /// </summary>
        protected void DrawRectangle()
        {
            Vector3d h = _horizontal;
            h.Normalize();
            Vector3d up = Vector3d.Cross(_perpendicular, h);
            up.Normalize();
            h *= _size.X / 2;
            up *= _size.Y / 2;
            GL.Begin(BeginMode.Quads);
            GL.Normal3(_perpendicular);
            GL.TexCoord2(0, 0); GL.Vertex3(-h - up);
            GL.TexCoord2(1, 0); GL.Vertex3(h - up);
            GL.TexCoord2(1, 1); GL.Vertex3(h + up);
            GL.TexCoord2(0, 1); GL.Vertex3(-h + up);
            GL.End();
        }

        public override Model CopyModel()
        {
            return new Texture(_path, _position, _horizontal, _perpendicular, _size, Visible, _layer);
        }
    }
}
