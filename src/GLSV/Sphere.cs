/*
 * Tessellates a sphere into latitude bands drawn as quad strips, with each vertex carrying a unit
 * normal and a texture coordinate taken from its latitude and longitude. The constructors set
 * radius, colour and transform. DrawHead draws the bands between BeginSurface and EndSurface under
 * the model transform.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A UV sphere with normals and texture coordinates: an equirectangular picture wraps it once,
    /// its poles on the sphere's Z axis and the picture's top at +Z.
    /// </summary>
    public class Sphere : Model
    {
        private const int Stacks = 24;
        private const int Slices = 48;

        protected double _radius = 1;
        protected Color _color = Color.White;
        protected int _texture;
        private Material _material = new Material();

        public Sphere()
        {
        }

        public Sphere(string id, Vector3d pos, double radius, Color color, int layer)
            : base(pos, layer, true)
        {
            _id = id;
            _radius = radius;
            _color = color;
        }

        public Sphere(string id, Vector3d pos, double radius, Vector3d center, Vector3d euler, Vector3d scale,
                      Color color, int layer)
            : this(id, pos, radius, color, layer)
        {
            _center = center;
            _eulerRotation = euler;
            _scale = scale;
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
            for (int i = 0; i < Stacks; i++)
            {
                // For i 0, lat0 is -π/2, the -Z pole, with t 0, which is the picture's bottom row
                // as TextureManager loads it; for i 23, lat1 ends at +π/2 with t 1.
                double lat0 = Math.PI * i / Stacks - Math.PI / 2;
                double lat1 = Math.PI * (i + 1) / Stacks - Math.PI / 2;
                GL.Begin(BeginMode.QuadStrip);
                // j runs to Slices inclusive, so the seam vertex appears twice, once with s 0 and
                // once with s 1, and the last column does not jump back across the picture.
                for (int j = 0; j <= Slices; j++)
                {
                    double lon = 2 * Math.PI * j / Slices;
                    // Taking the upper latitude before the lower one in each column makes every
                    // quad counter-clockwise seen from outside.
                    Vertex(lat1, lon, (double)j / Slices, (double)(i + 1) / Stacks);
                    Vertex(lat0, lon, (double)j / Slices, (double)i / Stacks);
                }
                GL.End();
            }
            EndSurface();
            GL.PopMatrix();
        }

        private void Vertex(double lat, double lon, double s, double t)
        {
            // lon 0 points along +Y, where s is 0, and longitude grows towards -X, so seen from
            // outside s grows left to right and the picture is not mirrored. The unit direction
            // serves as the normal and, times the radius, as the position.
            double x = -Math.Cos(lat) * Math.Sin(lon);
            double y = Math.Cos(lat) * Math.Cos(lon);
            double z = Math.Sin(lat);
            GL.Normal3(x, y, z);
            GL.TexCoord2(s, t);
            GL.Vertex3(x * _radius, y * _radius, z * _radius);
        }

        public override Model CopyModel()
        {
            Sphere s = new Sphere(_id, _position, _radius, _center, _eulerRotation, _scale, _color, _layer);
            // The copy reuses the loaded texture id, and it is always made visible because the
            // constructor passes true.
            s._texture = _texture;
            s._material = _material;
            return s;
        }
    }
}
