/*
 * Tests that tracker input moves the program's objects. Helpers send UDP text from a chosen
 * loopback address, poll a condition with a deadline, and compare vectors with a tolerance. Some
 * tests drive SocketConnection directly; others open the TrackingSockets, HeadMountedDisplay and
 * TrackingWiimote windows. One runs the README's shell command as a separate process group and
 * checks through /proc that it binds the expected port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    public class TrackingTests
    {
        private static int FreeUdpPort()
        {
            // Binding port 0 lets the system pick a free port, which is read back before the probe
            // is disposed.
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        private static void Send(string fromIp, int port, string text)
        {
            // The sender is bound to fromIp so the receiver sees that address as the source; any
            // 127.x.x.x address is loopback.
            using (UdpClient sender = new UdpClient(new IPEndPoint(IPAddress.Parse(fromIp), 0)))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                sender.Send(bytes, bytes.Length, "127.0.0.1", port);
            }
        }

        /// <summary>
        /// Polls done for ten seconds, or the milliseconds given, at most.
        /// </summary>
        private static bool Within(Func<bool> done, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
                Thread.Sleep(10);
            // Calling done once more after the loop means a condition met right at the deadline
            // still counts as success.
            return done();
        }

        private static bool Near(Vector3d expected, Vector3d actual)
        {
            // Two vectors count as equal when their distance is below 1e-4.
            return (expected - actual).Length < 1e-4;
        }

        [Fact]
        public async Task ReceiveTakesTheTrackerHostsNumbersInInvariantCulture()
        {
            int port = FreeUdpPort();
            SocketConnection connection = new SocketConnection("127.0.0.1", port);
            try
            {
                Send("127.0.0.2", port, "9 9 9");
                Send("127.0.0.1", port, "1.5 -2;3e1");
                Task<List<float>> received = Task.Run(() =>
                {
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // de-DE uses a comma as its decimal mark, so getting 1.5 back shows the
                    // numbers are parsed with the invariant culture.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    try { return connection.Receive("127.0.0.1", port); }
                    finally { Thread.CurrentThread.CurrentCulture = culture; }
                });
                // Racing against a 5 s delay makes a hung Receive fail the test instead of
                // blocking it.
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(5000)));
                Assert.Equal(new List<float> { 1.5f, -2f, 30f }, await received);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public async Task CloseEndsAWaitingReceiveWithNoNumbers()
        {
            SocketConnection connection = new SocketConnection("127.0.0.1", FreeUdpPort());
            // No datagram is sent, so Receive waits until Close, 200 ms later, ends it with an
            // empty list.
            Task<List<float>> received = Task.Run(() => connection.Receive("127.0.0.1", 11000));
            await Task.Delay(200);
            connection.Close();
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(5000)));
            Assert.Empty(await received);
        }

        [Fact]
        public void TrackingSocketsMovesSphereAndLightToTheTrackersPositionsUntilClosed()
        {
            Thread reader;
            using (WindowDriver w = WindowDriver.Open(() => new TrackingSockets()))
            {
                // The reader thread is kept so that, after Dispose closes the window, Join can
                // check it has stopped.
                reader = (Thread)w.Field("ReadThread");
                Send("127.0.0.1", 11000, "10 20 30");
                // The sent y of 20 is expected as -20, while x and z pass unchanged.
                Vector3d moved = new Vector3d(10, -20, 30);
                Assert.True(Within(() => ((Sphere)w.Field("esfera")).Position == moved
                    && ((Light)w.Field("luces")).Position == moved));
            }
            Assert.True(reader.Join(5000));
        }

        /// <summary>
        /// Whether a UDP socket of this machine is bound to 127.0.0.1:port (Mono's sockets share
        /// addresses, so a second bind would not tell).
        /// </summary>
        private static bool Bound(int port)
        {
            return File.ReadAllText("/proc/net/udp").Contains(" 0100007F:" + port.ToString("X4") + " ");
        }

        /// <summary>
        /// The README's caller (csharp.exe, with the program's settings) showing TrackingSockets.
        /// </summary>
        [Fact]
        public void TrackingSocketsShownByTheReadmesCallerListensWhereItsSettingsSay()
        {
            // Four levels above the startup folder is taken as the folder holding README.md.
            string root = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "..", "..", ".."));
            // Takes the indented command that starts with the cd into src/bin/Debug/net48, up to
            // the first ");'" across lines.
            Match caller = Regex.Match(File.ReadAllText(Path.Combine(root, "README.md")), @"    cd src/bin/Debug/net48 && cp .*?\);'", RegexOptions.Singleline);
            Assert.True(caller.Success, "the README has no caller");
            File.Delete(Path.Combine(Application.StartupPath, "csharp.exe.config"));
            string script = Path.GetTempFileName();
            File.WriteAllText(script, caller.Value.Replace("LightMaterialTexture", "TrackingSockets"));
            // A session of its own, so that the caller, its Xvfb and its window end together.
            Process shell = Process.Start(new ProcessStartInfo("setsid", "bash " + script) { WorkingDirectory = root, UseShellExecute = false });
            try
            {
                Assert.True(Within(() => Bound(11000) || shell.HasExited, 60000) && !shell.HasExited, "TrackingSockets does not open");
                Send("127.0.0.1", 11000, "10 20 30");
                // A second after receiving a message the process must still be running.
                Thread.Sleep(1000);
                Assert.False(shell.HasExited);
            }
            finally
            {
                // The negative id sends TERM to the whole process group that setsid created.
                Process.Start("kill", "-TERM -- -" + shell.Id).WaitForExit();
                shell.WaitForExit(10000);
                File.Delete(script);
            }
        }

        [Fact]
        public void HeadMountedDisplayTurnsObserverAndDisplayByTheInertiaCubeAndYTakesItAsRest()
        {
            // The window plays music: OpenAL gets the output that AudioTests set up for the process.
            RuntimeHelpers.RunClassConstructor(typeof(AudioTests).TypeHandle);
            using (WindowDriver w = WindowDriver.Open(() => new HeadMountedDisplay()))
            {
                // (x, y, z, w) that the window reads as a quarter turn about its z axis.
                double s = Math.Sqrt(0.5);
                Send("127.0.0.1", 3883, string.Format(CultureInfo.InvariantCulture, "InertiaCube2 0 {0} 0 0 {1}\n", -s, s));
                Assert.True(Within(() =>
                {
                    // The test calls updateTraker itself on each poll, so the sent orientation is
                    // applied through that method.
                    w.Call("updateTraker");
                    return Near(new Vector3d(0, 1, 0), w.Engine.Observer.Horizontal);
                }));
                Assert.True(Near(new Vector3d(0, 1, 0), w.Engine.Display.Horizontal));
                // The display keeps 2388 along -z from the observer.
                Assert.True(Near(w.Engine.Observer.Position - new Vector3d(0, 0, 2388), w.Engine.Display.Position));

                // Y takes the current orientation as rest, so the next update turns Horizontal
                // back to (1, 0, 0).
                w.Key(Keys.Y);
                w.Call("updateTraker");
                Assert.True(Near(new Vector3d(1, 0, 0), w.Engine.Observer.Horizontal));
            }
        }

        [Fact]
        public void TrackingWiimoteMovesTheObserverByOneIrDot()
        {
            string device = Path.GetTempFileName();
            // One IR dot at (612, 284); the other three dots are given as -1.
            File.WriteAllText(device, "ir 612 284 -1 -1 -1 -1 -1 -1\n");
            Environment.SetEnvironmentVariable("WIIMOTE_DEVICE", device);
            try
            {
                using (WindowDriver w = WindowDriver.Open(() => new TrackingWiimote()))
                {
                    w.Key(Keys.W);
                    // The dot 100 px right of and above the camera's centre, the observer 400 mm away.
                    double d = 400 * 100 / (384.0 / Math.Tan(22.5 / 180 * Math.PI));
                    Assert.True(Within(() => Near(new Vector3d(-d, -d, 400), w.Engine.Observer.Position)));
                }
            }
            finally
            {
                // The variable and the temporary file are removed even when the test fails.
                Environment.SetEnvironmentVariable("WIIMOTE_DEVICE", null);
                File.Delete(device);
            }
        }
    }
}
