using System;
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
}
