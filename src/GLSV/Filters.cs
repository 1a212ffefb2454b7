using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A filter of a Filtrable vision mode: the view is drawn into its render target and then to
    /// the screen through its program.
    /// </summary>
    public abstract class Filter
    {
        /// <summary>
        /// Draws the eye's view into the filter's target, then into the control's part x, y, w, h
        /// of the current framebuffer through the filter's program.
        /// </summary>
        internal abstract void Draw(GLSV engine, EActiveEye eye, int x, int y, int w, int h);

        /// <summary>
        /// Draws the eye's view (through the whole window, or one of half its width) into a target, filling it.
        /// </summary>
        internal static void RenderInto(Render2SingleAndDepthTexture target, GLSV engine, EActiveEye eye, bool halfWidth = false)
        {
            target.Bind();
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            engine.RenderEye(eye, 0, 0, target.Width, target.Height, halfWidth);
        }
    }

    /// <summary>
    /// Filter values that Filtrable.setFilter takes.
    /// </summary>
    public static class ShaderFilters
    {
        /// <summary>No filter: setFilter(NO_FILTER) clears the filter.</summary>
        public static readonly Filter NO_FILTER = null;
    }

    /// <summary>
    /// A filter with one render target and one program, built from vertexPath and fragmentPath.
    /// </summary>
    public abstract class FilterBase : Filter
    {
        protected GLSV _engine;
        protected string path;
        protected string vertexPath;
        protected string fragmentPath;
        protected Render2SingleAndDepthTexture myRender2Single;
        protected int textureSingle;

        public FilterBase(GLSV engine)
        {
            _engine = engine;
        }

        /// <summary>
        /// Makes the render target with the program of vertexPath and fragmentPath (DepthFilter's own).
        /// </summary>
        protected virtual void Init()
        {
        }

        /// <summary>
        /// Sets the filter's own uniforms on the program.
        /// </summary>
        public virtual void setShaderParameters(int programID)
        {
        }

        internal override void Draw(GLSV engine, EActiveEye eye, int x, int y, int w, int h)
        {
            RenderInto(myRender2Single, engine, eye);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            GL.Viewport(x, y, w, h);
            myRender2Single.Draw(engine, this);
        }
    }

    /// <summary>
    /// Two passes: the first program's output feeds the second program, which draws to the screen.
    /// </summary>
    public class DoublePassFilter : FilterBase
    {
        private Render2SingleAndDepthTexture _second;

        public DoublePassFilter(string vertexPath1, string vertexPath2, string fragmentPath1, string fragmentPath2, GLSV engine)
            : base(engine)
        {
            int w = (int)engine.Viewport.SizeDisplayInPixels.X, h = (int)engine.Viewport.SizeDisplayInPixels.Y;
            myRender2Single = new Render2SingleAndDepthTexture(w, h, vertexPath1, fragmentPath1, engine.Shader);
            _second = new Render2SingleAndDepthTexture(w, h, vertexPath2, fragmentPath2, engine.Shader);
            textureSingle = myRender2Single.getTextureIDs()[0];
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }

        internal override void Draw(GLSV engine, EActiveEye eye, int x, int y, int w, int h)
        {
            RenderInto(myRender2Single, engine, eye);
            _second.Bind();
            myRender2Single.Draw(engine, this);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            GL.Viewport(x, y, w, h);
            _second.Draw(engine, this);
        }
    }

    /// <summary>
    /// A framebuffer with a colour and a depth texture of one size, and the program that draws
    /// them to another framebuffer.
    /// </summary>
    public class Render2SingleAndDepthTexture
    {
        private readonly int _framebuffer;
        private readonly int _colour;
        private readonly int _depth;
        private readonly int _program;
        private readonly int _width;
        private readonly int _height;

        public Render2SingleAndDepthTexture(int width, int height, string vertexPath, string fragmentPath, Shader shader)
        {
            _width = width;
            _height = height;
            _program = shader.CreateProgram(vertexPath, fragmentPath);
            _colour = NewTexture(PixelInternalFormat.Rgba8, PixelFormat.Rgba, PixelType.UnsignedByte);
            _depth = NewTexture(PixelInternalFormat.DepthComponent24, PixelFormat.DepthComponent, PixelType.Float);
            _framebuffer = GL.GenFramebuffer();
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, _framebuffer);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, TextureTarget.Texture2D, _colour, 0);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2D, _depth, 0);
            FramebufferErrorCode status = GL.CheckFramebufferStatus(FramebufferTarget.Framebuffer);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            if (status != FramebufferErrorCode.FramebufferComplete)
                throw new System.Exception("Framebuffer incomplete: " + status);
        }

        internal int Width { get { return _width; } }
        internal int Height { get { return _height; } }

        /// <summary>
        /// The colour and the depth texture.
        /// </summary>
        public int[] getTextureIDs()
        {
            return new[] { _colour, _depth };
        }

        private int NewTexture(PixelInternalFormat internalFormat, PixelFormat format, PixelType type)
        {
            int id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            GL.TexImage2D(TextureTarget.Texture2D, 0, internalFormat, _width, _height, 0, format, type, System.IntPtr.Zero);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            return id;
        }

        /// <summary>
        /// Makes this framebuffer the one drawn into, over its whole size.
        /// </summary>
        internal void Bind()
        {
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, _framebuffer);
            GL.Viewport(0, 0, _width, _height);
        }

        /// <summary>
        /// Draws the textures over the current viewport through the program: colorTexture (unit 0),
        /// depthTexture (unit 1), texelSize, near and far, and the filter's own uniforms.
        /// </summary>
        internal void Draw(GLSV engine, FilterBase filter)
        {
            GL.UseProgram(_program);
            GL.ActiveTexture(TextureUnit.Texture1);
            GL.BindTexture(TextureTarget.Texture2D, _depth);
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, _colour);
            GL.Uniform1(GL.GetUniformLocation(_program, "colorTexture"), 0);
            GL.Uniform1(GL.GetUniformLocation(_program, "depthTexture"), 1);
            GL.Uniform2(GL.GetUniformLocation(_program, "texelSize"), 1f / _width, 1f / _height);
            GL.Uniform1(GL.GetUniformLocation(_program, "near"), (float)engine.Observer.Near);
            GL.Uniform1(GL.GetUniformLocation(_program, "far"), (float)engine.Observer.Far);
            if (filter != null) filter.setShaderParameters(_program);
            GL.Disable(EnableCap.DepthTest);
            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0, 0); GL.Vertex2(-1, -1);
            GL.TexCoord2(1, 0); GL.Vertex2(1, -1);
            GL.TexCoord2(1, 1); GL.Vertex2(1, 1);
            GL.TexCoord2(0, 1); GL.Vertex2(-1, 1);
            GL.End();
            GL.Enable(EnableCap.DepthTest);
            GL.UseProgram(0);
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }
    }
}
