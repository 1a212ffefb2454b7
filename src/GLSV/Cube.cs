/*
 * Draws a lit, textured cube as six quads in immediate mode. Each face normal in Faces gives two
 * axes across that face, and the four corners are the normal plus or minus those axes, scaled by
 * _size, so an edge measures 2 * _size. Colour, Material and texture are set by BeginSurface and
 * cleared by EndSurface around the quads.
 */
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A cube whose size is half its edge, with normals and one picture on each face.
    /// </summary>
    public class Cube : Model
    {
        /// <summary>
        /// The outward unit normals of the six faces.
        /// </summary>
        private static readonly int[][] Faces =
        {
            new[] { 0, 0, 1 }, new[] { 0, 0, -1 }, new[] { 1, 0, 0 },
            new[] { -1, 0, 0 }, new[] { 0, 1, 0 }, new[] { 0, -1, 0 }
        };

        protected double _size = 1;
        protected Color _color = Color.White;
        /// <summary>
        /// 0 until LoadGlTexture sets a texture.
        /// </summary>
        protected int _texture;
        private Material _material = new Material();

        public Cube()
        {
        }

        public Cube(string id, Vector3d pos, double size, Vector3d center, Vector3d euler, Vector3d scale,
                    Color color, int layer)
            : base(pos, layer, true)
        {
            _id = id;
            _size = size;
            _center = center;
            _eulerRotation = euler;
            _scale = scale;
            _color = color;
        }

        public Material Material { get { return _material; } set { _material = value; } }

        public void LoadGlTexture(string path)
        {
            _texture = TextureManager.Instance.LoadTexture(path);
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            BeginSurface(_color, _material, _texture);
            GL.Begin(BeginMode.Quads);
            foreach (int[] n in Faces)
            {
                // Two axes across the face, chosen so that the corners run counter-clockwise seen from outside.
                Vector3d normal = new Vector3d(n[0], n[1], n[2]);
                // For the top and bottom faces, u is the X axis; for the others it is Y cross
                // normal. Example, face +Z: u = (1,0,0) and v = (0,1,0), so the corners run
                // (-1,-1), (1,-1), (1,1), (-1,1), counter-clockwise as seen from +Z.
                Vector3d u = n[1] != 0 ? new Vector3d(1, 0, 0) : Vector3d.Cross(new Vector3d(0, 1, 0), normal);
                Vector3d v = Vector3d.Cross(normal, u);
                GL.Normal3(normal);
                Corner(normal, u, v, -1, -1, 0, 0);
                Corner(normal, u, v, 1, -1, 1, 0);
                Corner(normal, u, v, 1, 1, 1, 1);
                Corner(normal, u, v, -1, 1, 0, 1);
            }
            GL.End();
            EndSurface();
            GL.PopMatrix();
        }

        private void Corner(Vector3d normal, Vector3d u, Vector3d v, int a, int b, float s, float t)
        {
            GL.TexCoord2(s, t);
            // Example: with _size 1, corner (1,1) of the +Z face is (0,0,1) + (1,0,0) + (0,1,0) =
            // (1,1,1).
            GL.Vertex3((normal + u * a + v * b) * _size);
        }

        public override Model CopyModel()
        {
            // The texture id is copied, but the Material object is shared, so changing it changes
            // both cubes.
            Cube c = new Cube(_id, _position, _size, _center, _eulerRotation, _scale, _color, _layer);
            c._texture = _texture;
            c._material = _material;
            return c;
        }
    }
}
