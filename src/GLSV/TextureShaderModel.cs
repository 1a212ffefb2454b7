/*
 * Draws a Texture's rectangle between the engine shader's BeginModel and EndModel, passing the
 * picture's id to the shader, and draws nothing while Shader.Collecting is set.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A Texture drawn through the engine's shader, lit by the LightForShader lights when lit.
    /// </summary>
    public class TextureShaderModel : Texture
    {
        private readonly bool _lit;
        private readonly GLSV _engine;

        public TextureShaderModel(string path, Vector3d position, Vector3d horizontal, Vector3d perpendicular,
                                  Vector2d size, bool visible, int layer, bool lit, GLSV engine)
            : base(path, position, horizontal, perpendicular, size, visible, layer)
        {
            _lit = lit;
            _engine = engine;
        }

        public override void DrawHead()
        {
            if (Shader.Collecting) return;
            GL.PushMatrix();
            ApplyTransform();
            _engine.Shader.BeginModel(_engine, _lit);
            BeginSurface(System.Drawing.Color.White, null, _texture);
            // The same texture goes both to Model's surface state and to the shader, and the
            // shader's model is ended before the surface.
            _engine.Shader.SetSurface(_texture);
            DrawRectangle();
            _engine.Shader.EndModel();
            EndSurface();
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            // The path loads again through TextureManager's cache, so the copy gets the same
            // texture id.
            return new TextureShaderModel(_path, _position, _horizontal, _perpendicular, _size, Visible, _layer, _lit, _engine);
        }
    }
}
