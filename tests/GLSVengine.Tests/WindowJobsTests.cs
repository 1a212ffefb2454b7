/*
 * Drives three application windows through WindowDriver, which opens a form, renders frames as
 * byte arrays, sends keys, and reads fields or calls methods by name. Each test presses keys or
 * makes calls, then checks engine state: vision mode, active eye, colour filter, nodes that follow
 * sound sources, and an observer that follows the display. Frame bytes are compared with each
 * other, so no reference images are needed.
 */
using System.Reflection;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    public class WindowJobsTests
    {
        [Fact]
        public void StartingDrawsItsSceneAndItsKeysChangeModeFilterAndGlasses()
        {
            using (WindowDriver w = WindowDriver.Open(() => new Starting()))
            {
                // This unmodified frame is the baseline. G must change the rendered bytes and H
                // must restore them exactly.
                byte[] plain = w.Frame();
                Assert.IsType<MonoShaderMode>(w.Engine.VisionMode);
                Assert.Equal(w.Engine.Audio3D.ListSounds[0].getPosition(), ((Node)w.Field("minodo")).Position);
                w.Key(Keys.G);
                Assert.NotEqual(plain, w.Frame());
                w.Key(Keys.H);
                Assert.Equal(plain, w.Frame());

                // After F2 and one rendered frame, the node in "minodo" must still sit on the
                // first sound's position.
                w.Key(Keys.F2);
                w.Frame();
                Assert.Equal(w.Engine.Audio3D.ListSounds[0].getPosition(), ((Node)w.Field("minodo")).Position);

                w.Key(Keys.X);
                Assert.Equal(EActiveEye.RightEye, w.Engine.Observer.ActiveEye);
                w.Key(Keys.V);
                Assert.Equal(EActiveEye.CenterEye, w.Engine.Observer.ActiveEye);
                ((TrackBar)w.Field("trackBarG_l")).Value = 255;
                w.Call("setFilter");
                Assert.Equal(new Vector3(0, 1, 0), w.Engine.Observer.FilterLeft);
            }
        }

        [Fact]
        public void AudioSceneTwoGrowsTheSaberAtThePointerAndFliesTheTie()
        {
            using (WindowDriver w = WindowDriver.Open(() => new Audio()))
            {
                w.Frame();
                w.Key(Keys.F2);
                w.Call("glControl1_MouseMove", w.Field("glControl1"), new MouseEventArgs(MouseButtons.None, 0, 300, 200, 0));
                // Twelve frames give the saber time to grow. The check only requires a scale of at
                // least 1.
                for (int i = 0; i < 12; i++) w.Frame();
                Node saber = (Node)w.Field("saberNode");
                Vector3d pointer = w.Engine.Pointer3D.Position;
                Assert.True(saber.Scale.X >= 1);
                // The saber must sit exactly at the pointer offset by +10 X, -50 Y and -1 Z.
                Assert.Equal(new Vector3d(pointer.X + 10, pointer.Y - 50, pointer.Z - 1), saber.Position);

                w.Key(Keys.T);
                Node tie = (Node)w.Field("tieNode");
                double start = tie.Position.X, sound = w.Engine.Audio3D.ListSounds[1].getPosition().X;
                for (int i = 0; i < 10; i++) w.Frame();
                // After ten frames the tie must have moved 120 along X, checked to 6 decimals. The
                // second sound must have moved 7, checked to 3 decimals.
                Assert.Equal(start + 120, tie.Position.X, 6);
                Assert.Equal(sound + 7, w.Engine.Audio3D.ListSounds[1].getPosition().X, 3);
            }
        }

        [Fact]
        public void HeadMountedDisplayShowsTheSunAndMovesTheObserverWithItsDisplay()
        {
            using (WindowDriver w = WindowDriver.Open(() => new HeadMountedDisplay()))
            {
                Assert.IsType<QuadStereoMode>(w.Engine.VisionMode);
                int[] size = w.Size();
                byte[] frame = w.Frame();
                // This is the byte index of the pixel 40 to the right of the centre, at 4 bytes
                // per pixel. For example, 800x600 gives (300*800+400+40)*4 = 961760.
                int i = (size[1] / 2 * size[0] + size[0] / 2 + 40) * 4;
                Assert.True(frame[i] > 100, "the sun is drawn at the centre");
                double z = w.Engine.Observer.Position.Z;
                w.Key(Keys.NumPad8);
                Assert.True(w.Engine.Observer.Position.Z < z);
                // The observer's new Z minus the display's Z must equal the old Z. That holds when
                // the observer's step matches the display's Z shift.
                Assert.Equal(w.Engine.Observer.Position.Z - w.Engine.Display.Position.Z, z, 6);
                Control view = (Control)w.Field("glControl1");
                // OnDoubleClick is protected, so reflection raises it on the UI thread. The form
                // must then drop its border.
                WindowDriver.OnUi(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { System.EventArgs.Empty }));
                Assert.Equal(FormBorderStyle.None, w.Form.FormBorderStyle);
            }
        }
    }
}
