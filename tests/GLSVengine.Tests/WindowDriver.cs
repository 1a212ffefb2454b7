using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics.OpenGL;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GLSVengine.Tests
{
    /// <summary>
    /// Shows the program's windows on one UI thread of their own (run the tests under xvfb-run)
    /// and drives them through their own handlers, as a user's keys and frames would.
    /// </summary>
    public sealed class WindowDriver : IDisposable
    {
        private static Form _pump;
        private readonly Form _form;

        private WindowDriver(Form form)
        {
            _form = form;
        }

        public Form Form { get { return _form; } }

        public static T OnUi<T>(Func<T> action)
        {
            lock (typeof(WindowDriver))
            {
                if (_pump == null)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    Thread thread = new Thread(() =>
                    {
                        _pump = new Form { ShowInTaskbar = false };
                        _pump.Load += (s, e) => ready.Set();
                        _pump.Opacity = 0;
                        Application.Run(_pump);
                    });
                    thread.IsBackground = true;
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    ready.WaitOne();
                }
            }
            return (T)_pump.Invoke(action);
        }

        public static void OnUi(Action action)
        {
            OnUi<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Shows a new window and waits until its GL control has loaded the scene.
        /// </summary>
        public static WindowDriver Open(Func<Form> create)
        {
            return OnUi(() =>
            {
                Form form = create();
                form.Show();
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!(bool)Get(form, "loaded") && DateTime.Now < end)
                    Application.DoEvents();
                Application.DoEvents();
                return new WindowDriver(form);
            });
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public object Field(string name)
        {
            return Get(_form, name);
        }

        public GLSV.GLSV Engine { get { return (GLSV.GLSV)Field("_engine"); } }

        public object Call(string method, params object[] args)
        {
            return OnUi(() =>
            {
                ((GLControl)Field("glControl1")).MakeCurrent();
                return _form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(_form, args);
            });
        }

        /// <summary>
        /// Hands a key to the window's key handler.
        /// </summary>
        public void Key(Keys key)
        {
            Call("glControl1_KeyDown", Field("glControl1"), new KeyEventArgs(key));
        }

        /// <summary>
        /// Draws one frame through the window's Dibuja and reads the pixels back (rows from the bottom).
        /// </summary>
        public byte[] Frame()
        {
            return OnUi(() =>
            {
                GLControl gl = (GLControl)Field("glControl1");
                gl.MakeCurrent();
                _form.GetType().GetMethod("Dibuja").Invoke(_form, null);
                GL.Finish();
                byte[] pixels = new byte[gl.Width * gl.Height * 4];
                GL.ReadPixels(0, 0, gl.Width, gl.Height, PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
                return pixels;
            });
        }

        /// <summary>
        /// Width and height of the GL control.
        /// </summary>
        public int[] Size()
        {
            return OnUi(() =>
            {
                GLControl gl = (GLControl)Field("glControl1");
                return new[] { gl.Width, gl.Height };
            });
        }

        public void Dispose()
        {
            OnUi(() => _form.Close());
        }
    }

    /// <summary>
    /// Tests that draw through an engine of their own in a GLControl on the windows' UI thread and
    /// read the pixels back; the display has as many pixels as the control, so that a point on the
    /// display plane at (x, y) mm lies at pixel (W / 2 + x * W / 475, H / 2 + y * H / 295).
    /// </summary>
    public abstract class GlTest : IDisposable
    {
        protected const int W = 320, H = 200;
        private Form _form;
        private OpenTK.GLControl _control;
        protected GLSV.GLSV _engine;

        protected GlTest()
        {
            WindowDriver.OnUi(() =>
            {
                _form = new Form { ClientSize = new Size(W, H) };
                _control = new OpenTK.GLControl { Dock = DockStyle.Fill };
                _form.Controls.Add(_control);
                _form.Show();
                Application.DoEvents();
                _control.MakeCurrent();
                _engine = new GLSV.GLSV();
                _engine.SetViewportParams(W, H, W, H);
                _engine.ClearColor = Color.Black;
            });
        }

        public void Dispose()
        {
            WindowDriver.OnUi(() => _form.Dispose());
        }

        /// <summary>
        /// Runs a test's GL work on the windows' UI thread, with this control's context current.
        /// </summary>
        protected void OnGl(Action test)
        {
            WindowDriver.OnUi(() =>
            {
                _control.MakeCurrent();
                test();
            });
        }

        protected void AddCube(Vector3d position, double size)
        {
            _engine.AddSceneObject(new GLSV.Cube("c", position, size, position, Vector3d.Zero, Vector3d.One, Color.White, 0));
        }

        protected static byte[] Pixel(int x, int y)
        {
            GL.Finish();
            byte[] rgb = new byte[3];
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(x, y, 1, 1, OpenTK.Graphics.OpenGL.PixelFormat.Rgb, PixelType.UnsignedByte, rgb);
            return rgb;
        }

        protected byte[] Draw(int x, int y)
        {
            _engine.DrawScene();
            return Pixel(x, y);
        }

        /// <summary>
        /// Draws the scene and reads the whole control (rows from the bottom, RGB).
        /// </summary>
        protected byte[] DrawAll()
        {
            _engine.DrawScene();
            GL.Finish();
            byte[] rgb = new byte[W * H * 3];
            GL.PixelStore(PixelStoreParameter.PackAlignment, 1);
            GL.ReadPixels(0, 0, W, H, OpenTK.Graphics.OpenGL.PixelFormat.Rgb, PixelType.UnsignedByte, rgb);
            return rgb;
        }

        /// <summary>
        /// Columns and rows of a frame from DrawAll with a pixel brighter than 128 in red.
        /// </summary>
        protected static int[] LitExtent(byte[] rgb, int fromX, int toX)
        {
            bool[] columns = new bool[W], rows = new bool[H];
            for (int y = 0; y < H; y++)
                for (int x = fromX; x < toX; x++)
                    if (rgb[(y * W + x) * 3] > 128) columns[x] = rows[y] = true;
            return new[] { Array.FindAll(columns, c => c).Length, Array.FindAll(rows, r => r).Length };
        }
    }
}
