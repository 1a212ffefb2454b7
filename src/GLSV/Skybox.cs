/*
 * Draws a cube of six pictures around the eye as a backdrop. The public constructor loads the
 * pictures, while the private one only stores fields and also serves CopyModel, so copies share
 * the same texture ids. DrawHead finds the eye from the modelview matrix and centres the cube on
 * it. It then pins the cube's depth to the far plane and draws each face from Faces through the
 * engine's shader, before restoring depth state and the matrix.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// Six pictures on the inside of a cube, whose edge is size, kept centred on the eye and drawn
    /// behind everything else, through the engine's shader.
    /// </summary>
    public class Skybox : Model
    {
        // Per face (front, back, left, right, down, up): the direction of its centre, then the
        // directions of the picture's right and up edges seen from inside.
        private static readonly Vector3d[][] Faces =
        {
            new[] { new Vector3d(0, 0, -1), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0) },
            new[] { new Vector3d(0, 0, 1), new Vector3d(-1, 0, 0), new Vector3d(0, 1, 0) },
            new[] { new Vector3d(-1, 0, 0), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0) },
            new[] { new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector3d(0, 1, 0) },
            new[] { new Vector3d(0, -1, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, -1) },
            new[] { new Vector3d(0, 1, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1) }
        };

        private readonly int[] _textures;
        private readonly double _size;
        private readonly bool _lit;
        private readonly GLSV _engine;

        public Skybox(string front, string back, string left, string right, string down, string up,
                      double size, bool lit, GLSV engine)
            : this(new int[6], size, lit, engine)
        {
            string[] paths = { front, back, left, right, down, up };
            for (int i = 0; i < 6; i++)
            {
                _textures[i] = TextureManager.Instance.LoadTexture(paths[i]);
                GL.BindTexture(TextureTarget.Texture2D, _textures[i]);
                // Clamping keeps each face's border from sampling the opposite edge, which would
                // show as seams between faces. TextureManager's cache hands out this same texture
                // object for the same picture, so other models loading it share the clamped
                // wrapping.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            }
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }

        private Skybox(int[] textures, double size, bool lit, GLSV engine)
            : base(Vector3d.Zero, 0, true)
        {
            _textures = textures;
            _size = size;
            _lit = lit;
            _engine = engine;
        }

        public override void DrawHead()
        {
            if (Shader.Collecting) return;
            GL.PushMatrix();
            ApplyTransform();
            // The eye is the origin of eye coordinates: centre the cube on it.
            double[] m = new double[16];
            // GL returns the matrix column by column, which matches the row layout of OpenTK's
            // Matrix4d, so after inverting, Row3 holds the translation. That translation is the
            // eye's position in the coordinates left by ApplyTransform, so the cube keeps the
            // model's rotation but stays on the eye.
            GL.GetDouble(GetPName.ModelviewMatrix, m);
            Vector3d eye = Matrix4d.Invert(new Matrix4d(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15])).Row3.Xyz;
            GL.Translate(eye);
            // Every fragment gets depth 1, the far plane. With Lequal it still passes against a
            // depth buffer cleared to 1, while anything nearer, drawn before or after, stays in
            // front.
            GL.DepthRange(1, 1);
            GL.DepthFunc(DepthFunction.Lequal);
            _engine.Shader.BeginModel(_engine, _lit);
            GL.Color4(1f, 1f, 1f, 1f);
            double h = _size / 2;
            for (int i = 0; i < 6; i++)
            {
                Vector3d c = Faces[i][0], u = Faces[i][1], v = Faces[i][2];
                _engine.Shader.SetSurface(_textures[i]);
                GL.Begin(PrimitiveType.Quads);
                GL.Normal3(-c);
                // Front face example: size 10 gives h 5, c (0,0,-1), u (1,0,0) and v (0,1,0), so
                // this corner is (-5,-5,-5) with texture coordinate (0,0), the picture's bottom
                // left. The normal -c points inward at the eye.
                GL.TexCoord2(0, 0); GL.Vertex3((c - u - v) * h);
                GL.TexCoord2(1, 0); GL.Vertex3((c + u - v) * h);
                GL.TexCoord2(1, 1); GL.Vertex3((c + u + v) * h);
                GL.TexCoord2(0, 1); GL.Vertex3((c - u + v) * h);
                GL.End();
            }
            _engine.Shader.EndModel();
            // Puts back GL's default depth test and range so that models drawn afterwards get
            // ordinary depths.
            GL.DepthFunc(DepthFunction.Less);
            GL.DepthRange(0, 1);
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            // Copies keep the rotation and its order; the private constructor fixes the position
            // at zero.
            Skybox s = new Skybox(_textures, _size, _lit, _engine);
            s._eulerRotation = _eulerRotation;
            s._rotOrder = _rotOrder;
            return s;
        }
    }
}
