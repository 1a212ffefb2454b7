using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A vision mode that can draw its views through a filter.
    /// </summary>
    public interface Filtrable
    {
        void setFilter(Filter filter);
        Filter getFilter();
        void enableFilter();
        void toggleFilter();
    }

    /// <summary>
    /// One view, from the observer's active eye, through the shader path; with a filter set and
    /// enabled the view goes through the filter.
    /// </summary>
    public class MonoShaderMode : VisionMode, Filtrable
    {
        private Filter _filter;
        private bool _filterEnabled;

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            if (_filter != null && _filterEnabled)
                _filter.Draw(engine, engine.Observer.ActiveEye, 0, 0, w, h);
            else
                engine.RenderEye(engine.Observer.ActiveEye, 0, 0, w, h);
        }

        public void setFilter(Filter filter)
        {
            _filter = filter;
        }

        public Filter getFilter()
        {
            return _filter;
        }

        public void enableFilter()
        {
            _filterEnabled = true;
        }

        public void toggleFilter()
        {
            _filterEnabled = !_filterEnabled;
        }
    }

    /// <summary>
    /// QuadStereoMode through the shader path; swapDrawBuffers exchanges the eyes' buffers.
    /// </summary>
    public class QuadStereoShaderMode : QuadStereoMode
    {
        public void swapDrawBuffers()
        {
            _swapped = !_swapped;
        }
    }

    /// <summary>
    /// The eyes side by side, left eye in the left half, each seen through a window of half the
    /// control's width centred as the mono view (so nothing is squeezed) and warped by a lens
    /// (barrel) distortion shader.
    /// </summary>
    public class OculusRiftShaderMode : VisionMode
    {
        private Render2SingleAndDepthTexture _eyeImage;

        public override void Draw(GLSV engine)
        {
            int w = engine.Viewport.Width, h = engine.Viewport.Height;
            if (_eyeImage == null)
                _eyeImage = new Render2SingleAndDepthTexture((int)engine.Viewport.SizeDisplayInPixels.X / 2,
                    (int)engine.Viewport.SizeDisplayInPixels.Y, Shader.EngineFile("lens.vert"), Shader.EngineFile("lens.frag"), engine.Shader);
            if (Sees(engine, EActiveEye.LeftEye)) DrawEye(engine, EActiveEye.LeftEye, 0, w / 2, h);
            if (Sees(engine, EActiveEye.RightEye)) DrawEye(engine, EActiveEye.RightEye, w / 2, w - w / 2, h);
        }

        private void DrawEye(GLSV engine, EActiveEye eye, int x, int w, int h)
        {
            Filter.RenderInto(_eyeImage, engine, eye, true);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            GL.Viewport(x, 0, w, h);
            _eyeImage.Draw(engine, null);
        }
    }
}
