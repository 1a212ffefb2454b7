using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// How the eyes' views reach the screen.
    /// </summary>
    public abstract class VisionMode
    {
        public abstract void Draw(GLSV engine);

        /// <summary>
        /// Whether this eye's image is drawn: ActiveEye names it, or CenterEye asks for both.
        /// </summary>
        protected static bool Sees(GLSV engine, EActiveEye eye)
        {
            EActiveEye active = engine.Observer.ActiveEye;
            return active == EActiveEye.CenterEye || active == eye;
        }

        /// <summary>
        /// Sets a pixel-sized orthographic projection over the whole control, with no depth test or lighting.
        /// </summary>
        protected static void BeginScreen(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            GL.Viewport(0, 0, w, h);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(0, w, 0, h, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.Texture2D);
        }

        /// <summary>
        /// Copies what the control shows into a texture (made on first use) and returns it.
        /// </summary>
        protected static int CopyScreen(int texture, int w, int h)
        {
            if (texture == 0) texture = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, texture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.CopyTexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgb, 0, 0, w, h, 0);
            return texture;
        }

        /// <summary>
        /// A quad over the whole control, with texture coordinates 0-1.
        /// </summary>
        protected static void ScreenQuad(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            GL.Begin(BeginMode.Quads);
            GL.TexCoord2(0, 0); GL.Vertex2(0, 0);
            GL.TexCoord2(1, 0); GL.Vertex2(w, 0);
            GL.TexCoord2(1, 1); GL.Vertex2(w, h);
            GL.TexCoord2(0, 1); GL.Vertex2(0, h);
            GL.End();
        }
    }

    /// <summary>
    /// One view, from the observer's active eye.
    /// </summary>
    public class MonoMode : VisionMode
    {
        public override void Draw(GLSV engine)
        {
            engine.RenderEye(engine.Observer.ActiveEye, 0, 0, engine.Viewport.Width, engine.Viewport.Height);
        }
    }

    /// <summary>
    /// The left eye in the left half of the control and the right eye in the right half.
    /// </summary>
    public class SideBySideMode : VisionMode
    {
        protected virtual EActiveEye LeftHalf { get { return EActiveEye.LeftEye; } }
        protected virtual EActiveEye RightHalf { get { return EActiveEye.RightEye; } }

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            if (Sees(engine, LeftHalf)) engine.RenderEye(LeftHalf, 0, 0, w / 2, h);
            if (Sees(engine, RightHalf)) engine.RenderEye(RightHalf, w / 2, 0, w - w / 2, h);
        }
    }

    /// <summary>
    /// Side by side with the halves swapped, for crossed eyes.
    /// </summary>
    public class CrossEyeMode : SideBySideMode
    {
        protected override EActiveEye LeftHalf { get { return EActiveEye.RightEye; } }
        protected override EActiveEye RightHalf { get { return EActiveEye.LeftEye; } }
    }

    /// <summary>
    /// Both views over the whole control, each through its eye's glasses colour.
    /// </summary>
    public class AnaglyphMode : VisionMode
    {
        private int _leftImage;

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            bool left = Sees(engine, EActiveEye.LeftEye), right = Sees(engine, EActiveEye.RightEye);
            if (left)
            {
                engine.RenderEye(EActiveEye.LeftEye, 0, 0, w, h);
                Filter(engine, engine.Observer.FilterLeft);
            }
            if (left && right)
            {
                _leftImage = CopyScreen(_leftImage, w, h);
                GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            }
            if (right)
            {
                engine.RenderEye(EActiveEye.RightEye, 0, 0, w, h);
                Filter(engine, engine.Observer.FilterRight);
            }
            if (left && right)
            {
                BeginScreen(engine);
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, _leftImage);
                GL.Color3(1f, 1f, 1f);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactorSrc.One, BlendingFactorDest.One);
                ScreenQuad(engine);
                GL.Disable(EnableCap.Blend);
                GL.Disable(EnableCap.Texture2D);
            }
            GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Multiplies what the control shows by the colour.
        /// </summary>
        private static void Filter(GLSV engine, Vector3 colour)
        {
            BeginScreen(engine);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.Zero, BlendingFactorDest.SrcColor);
            GL.Color3(colour);
            ScreenQuad(engine);
            GL.Disable(EnableCap.Blend);
        }
    }

    /// <summary>
    /// Even rows show the left eye and odd rows the right eye, counted from the top. The left
    /// eye's image is kept in a texture and laid over the even rows (no stencil buffer needed).
    /// </summary>
    public class InterlacedMode : VisionMode
    {
        private int _leftImage;

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            bool left = Sees(engine, EActiveEye.LeftEye), right = Sees(engine, EActiveEye.RightEye);
            if (left)
            {
                engine.RenderEye(EActiveEye.LeftEye, 0, 0, w, h);
                _leftImage = CopyScreen(_leftImage, w, h);
            }
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            if (right) engine.RenderEye(EActiveEye.RightEye, 0, 0, w, h);
            BeginScreen(engine);
            if (left)
            {
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, _leftImage);
            }
            float[] colour = { 1f, 1f, 1f, 1f };
            if (!left) GL.GetFloat(GetPName.ColorClearValue, colour);
            GL.Color3(colour[0], colour[1], colour[2]);
            GL.Begin(BeginMode.Quads);
            for (int row = 0; row < h; row += 2)
            {
                double top = h - row, bottom = h - row - 1;
                GL.TexCoord2(0, bottom / h); GL.Vertex2(0, bottom);
                GL.TexCoord2(1, bottom / h); GL.Vertex2(w, bottom);
                GL.TexCoord2(1, top / h); GL.Vertex2(w, top);
                GL.TexCoord2(0, top / h); GL.Vertex2(0, top);
            }
            GL.End();
            GL.Disable(EnableCap.Texture2D);
            GL.Enable(EnableCap.DepthTest);
        }
    }

    /// <summary>
    /// Alternate frames in one buffer: the left eye, then the right eye.
    /// </summary>
    public class MonochannelStereoMode : VisionMode
    {
        private bool _rightFrame;

        public override void Draw(GLSV engine)
        {
            EActiveEye eye = _rightFrame ? EActiveEye.RightEye : EActiveEye.LeftEye;
            if (engine.Observer.ActiveEye != EActiveEye.CenterEye) eye = engine.Observer.ActiveEye;
            engine.RenderEye(eye, 0, 0, engine.Viewport.Width, engine.Viewport.Height);
            _rightFrame = !_rightFrame;
        }
    }

    /// <summary>
    /// The left eye to the back-left buffer and the right eye to the back-right buffer; a context
    /// without stereo buffers gets the left eye in its back buffer alone.
    /// </summary>
    public class QuadStereoMode : VisionMode
    {
        protected bool _swapped;

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            if (!GL.GetBoolean(GetPName.Stereo))
            {
                if (Sees(engine, EActiveEye.LeftEye)) DrawEye(engine, EActiveEye.LeftEye, 0, 0, w, h);
                return;
            }
            EActiveEye first = _swapped ? EActiveEye.RightEye : EActiveEye.LeftEye;
            EActiveEye second = _swapped ? EActiveEye.LeftEye : EActiveEye.RightEye;
            GL.DrawBuffer(DrawBufferMode.BackRight);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            GL.DrawBuffer(DrawBufferMode.BackLeft);
            if (Sees(engine, first)) DrawEye(engine, first, 0, 0, w, h);
            GL.DrawBuffer(DrawBufferMode.BackRight);
            GL.Clear(ClearBufferMask.DepthBufferBit);
            if (Sees(engine, second)) DrawEye(engine, second, 0, 0, w, h);
            GL.DrawBuffer(DrawBufferMode.Back);
        }

        protected virtual void DrawEye(GLSV engine, EActiveEye eye, int x, int y, int w, int h)
        {
            engine.RenderEye(eye, x, y, w, h);
        }
    }
}
