/*
 * Tests sound by having OpenAL's wave writer append its output to a wav file and measuring the
 * loudness of what is appended while a test waits. The static constructor keeps or writes the
 * OpenAL config, takes the capture path from the config's "file" line, and writes the two tone
 * files that the tests load. A test starts playback through Audio2D, Audio3D or a Sound3D, or
 * through keys sent to the Audio window, then calls Level. Level notes the capture's length,
 * sleeps, and returns the RMS of the samples added since. All tests share the one capture, so most
 * of them mute or destroy what they started, in a finally block or at their end, so that the next
 * test begins in silence.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    /// <summary>
    /// The capture is shared by the whole process, so these tests run alone, one after another.
    /// </summary>
    [CollectionDefinition("Audio", DisableParallelization = true)]
    public class AudioCollection
    {
    }

    /// <summary>
    /// Sound through OpenAL's wave writer (jobs 1, 6, 7, 9). OpenAL reads its settings once, when
    /// the first context opens: start the runner with ALSOFT_CONF naming a file with
    /// "[general] drivers=wave" and "[wave] file=...", or without ALSOFT_CONF (and without
    /// ALSOFT_DRIVERS), in which case these tests write such a file and set ALSOFT_CONF before
    /// any sound opens in the process.
    /// </summary>
    [Collection("Audio")]
    public class AudioTests
    {
        /// <summary>A 0.4 s, 440 Hz tone, mono mp3 at 8 kHz (made with lame).</summary>
        private const string TONE_MP3 =
            "/+MYxAAMEJLhuUMAAqkE7baAHd3d3c0RERET/d//3DgYGBizMiAEHZPiAEJTlA/wcdlAf1g4c0A/wI7n+hWAACgQCgAAAGRe/+MY" +
            "xAoPmPrRGZMoACaMf8xLpkTX+MsTIB6A1VQAVUSEzA3LK4iHQ6Yxv/wFAEARIPB4RDv+EgaEoSBr/xKEgaKq///+TQdE/+MYxAYM" +
            "mKZkAdYAAA2Cg6YCIAAMDYQgMLYSgMMI9gMY/+AMqQ6AMUIPgMFIKgFALhfMBQAoZFHA9f//9pKAoABZh4gZOUGe/+MYxA4LuKZI" +
            "AAb8RCKbvIGJQPudGPcZrYDDmHuDcYLADpQBUWAAwKAIWxROsP//9kAjABCwBCH48AoYHYD5hHA6GLqOGeXG/+MYxBoMaKZEAAey" +
            "SMKbkItJihA8GEWCGYJAGhtRGamBAi89Lf///mYnsOnJ0ckAgFQGDoDwGCwUgGLfkQGH8fgGKAJwGD4G/+MYxCMLqKZoAVYAAIBI" +
            "EAWoAGAYGKBsuv//dyA4HcutaiNX//T0NMYYp3Ow1KpFxwTp6WgoLgUyDtAOjsBZTEID/D5xrCwE/+MYxC8WMXKwAZqAAACZImTJ" +
            "ESkkbGP+UzInDBE3OpLRVSXb/zRSJuTCADZ/5MIAMmcM//03JsaXLl1tWrbVWmJ67h0ZOwHR/+MYxBEM0LoIAcwAAZGR9CIINU4A" +
            "oBTUcgJCMvJJk9LK1bzS6sIKeCvBRXDvCvxqTEFNRTMuMTAwqqqqqqqqqqqqqqqqqqqq";

        /// <summary>
        /// Holds the written config, the mp3 and the wav tone, and, when the config is the one
        /// written here, the capture.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "glsv-audio-tests");
        /// <summary>
        /// Path of the wav that OpenAL appends to, read from the config. It stays null when the
        /// config has no "file" line, and then Level's first assertion fails with its hint.
        /// </summary>
        private static readonly string Capture;

        static AudioTests()
        {
            // The folder must exist before the config and the tones are written into it.
            Directory.CreateDirectory(Folder);
            // A runner-supplied ALSOFT_CONF is kept as it is, and its own "file" line then decides
            // where the capture is.
            if (Environment.GetEnvironmentVariable("ALSOFT_CONF") == null)
            {
                string conf = Path.Combine(Folder, "alsoft.conf");
                // The written config selects the wave driver and points its output at capture.wav
                // in the same folder.
                File.WriteAllText(conf, "[general]\ndrivers=wave\n[wave]\nfile=" + Path.Combine(Folder, "capture.wav") + "\n");
                Environment.SetEnvironmentVariable("ALSOFT_CONF", conf);
            }
            // The last line whose trimmed text starts with "file" wins, and the value is
            // everything after its first '=', trimmed: "file = /tmp/x.wav" gives "/tmp/x.wav".
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("ALSOFT_CONF")))
                if (line.Trim().StartsWith("file"))
                    Capture = line.Substring(line.IndexOf('=') + 1).Trim();

            // The mp3 is rewritten each time the class is first used, so a stale or partial file
            // from an earlier run is replaced.
            File.WriteAllBytes(Path.Combine(Folder, "tone.mp3"), Convert.FromBase64String(TONE_MP3));
            // The tone is 0.3 s long, shorter than the waits in the looping tests, so a tone heard
            // after such a wait shows that it looped.
            WriteTone(Path.Combine(Folder, "tone.wav"), 0.3);
        }

        /// <summary>
        /// The windows' paths: the folder, then the file name after a backslash.
        /// </summary>
        private static string WindowsPath(string name)
        {
            // The engine is handed a folder and a name joined by a backslash, the form the windows
            // build, rather than a path from Path.Combine.
            return Folder + "\\" + name;
        }

        [Fact]
        public void Mp3PlayedOnceReachesTheCaptureThenEnds()
        {
            Audio2D audio = new Audio2D();
            // Audio's LoadScene: Destroy with nothing loaded, then Load, Play, Volume.
            audio.Destroy();
            audio.Load(WindowsPath("tone.mp3"));
            audio.Play(Loops.LOOP_OFF);
            audio.Volume = 100;
            try
            {
                // The mp3 lasts 0.4 s, so the first 300 ms window must carry it. After that window
                // and the 300 ms sleep, about 600 ms have passed and the track has ended.
                Assert.True(Level(300) > 0.05, "the mp3 does not reach the capture");
                Thread.Sleep(300);
                Assert.True(Level(300) < 0.001, "the mp3 played once goes on playing");
            }
            finally
            {
                // Destroy also runs when an assertion fails, so a failed test does not leave sound
                // in the capture for the next one.
                audio.Destroy();
            }
        }

        [Fact]
        public void LoopForeverKeepsPlayingPastTheEnd()
        {
            Audio2D audio = new Audio2D();
            audio.Load(WindowsPath("tone.wav"));
            audio.Play(Loops.LOOP_FOREVER);
            try
            {
                // 700 ms is more than twice the 0.3 s track, so the following 300 ms window is
                // loud only if the track restarted.
                Thread.Sleep(700);
                Assert.True(Level(300) > 0.05, "the 0.3 s track stopped instead of looping");
            }
            finally
            {
                audio.Destroy();
            }
        }

        [Fact]
        public void DestroySilencesAPlayingTrack()
        {
            Audio2D audio = new Audio2D();
            audio.Load(WindowsPath("tone.wav"));
            audio.Play(Loops.LOOP_FOREVER);
            // The sound is first shown to reach the capture, so silence afterwards can only come
            // from Destroy.
            Assert.True(Level(200) > 0.05, "the track does not reach the capture");

            audio.Destroy();

            // Level counts only bytes appended after it starts, so this pause keeps output mixed
            // just before and around Destroy out of the window.
            Thread.Sleep(150);
            Assert.True(Level(300) < 0.001, "the track still plays after Destroy");
        }

        [Fact]
        public void SoundNearerTheListenerIsLouder()
        {
            Audio3D audio = new Audio3D();
            // The sound at z = 500, with the listener at z = 600 facing -Z, is 100 mm in front of
            // the listener.
            audio.AddSound(new Vector3d(0, 0, 500), WindowsPath("tone.wav"), 0);
            audio.SetListener(new Vector3d(0, 0, 600), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
            // ListSounds[0] is the one sound just added.
            Sound3D sound = audio.ListSounds[0];

            sound.Play(Loops.LOOP_OFF);
            double near = Level(250);
            // 250 ms of measuring plus 200 ms of sleep exceed the 0.3 s tone, so the first play
            // has ended before the second starts.
            Thread.Sleep(200);

            // Moving the sound to z = -400 puts it 1000 mm away, ten times the first distance, and
            // the test asks only for a third of the level.
            sound.setPosition(new Vector3d(0, 0, -400));
            sound.Play(Loops.LOOP_OFF);
            double far = Level(250);
            Thread.Sleep(200);

            Assert.True(near > 0.05, "a sound 100 mm away is not heard");
            Assert.True(far > 0.001, "a sound 1000 mm away is not heard");
            Assert.True(near > 3 * far, "level does not fall with distance: " + near + " vs " + far);
        }

        [Fact]
        public void SoundAddedAgainWithItsIdReplacesTheOld()
        {
            // Audio's F2 pressed twice adds the same three sounds again and keeps using
            // ListSounds[0..2]: the old looping saber must not go on playing beside the new one.
            Audio3D audio = new Audio3D();
            // The listener stands 50 mm above the sound along Z, facing +Y with -Z as up.
            audio.SetListener(new Vector3d(0, 0, 50), new Vector3d(0, 1, 0), new Vector3d(0, 0, -1));
            audio.AddSound(new Vector3d(0, 0, 0), WindowsPath("tone.wav"), 1);
            audio.ListSounds[0].Play(Loops.LOOP_FOREVER);
            Assert.True(Level(200) > 0.05, "the looping sound does not reach the capture");

            // The same path and id 1 again: the list must keep one entry, and the first, looping
            // instance must fall silent. The new instance is never played.
            audio.AddSound(new Vector3d(0, 0, 0), WindowsPath("tone.wav"), 1);

            Assert.Equal(1, audio.ListSounds.Count);
            Thread.Sleep(150);
            Assert.True(Level(300) < 0.001, "the replaced sound still plays");
        }

        [Fact]
        public void SoundOnTheListenersRightIsHeardOnTheRight()
        {
            // The listener as Starting and Audio set it: at the observer, facing the display.
            Audio3D audio = new Audio3D();
            // The listener faces -Z with +Y up, so +X is its right. The sound at (300, 0, 600) is
            // 300 mm to that side at the listener's own height and depth.
            audio.SetListener(new Vector3d(0, 0, 600), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
            audio.AddSound(new Vector3d(300, 0, 600), WindowsPath("tone.wav"), 0);
            audio.ListSounds[0].Play(Loops.LOOP_FOREVER);
            try
            {
                Thread.Sleep(100);
                // In an interleaved stereo wav, channel 0 is left and channel 1 is right. The two
                // Level calls measure consecutive windows, which the looping sound keeps
                // comparable.
                Assert.True(Level(250, 1) > 2 * Level(250, 0), "a sound on the right is not louder on the right");
            }
            finally
            {
                // This mutes the looping sound, so it adds nothing to the capture in later tests.
                audio.ListSounds[0].AjustVolume(0);
            }
        }

        [Fact]
        public void AudiosHRaisesTheSaberSoundAboveItsRecordedLevelGLowersItAndF1StopsIt()
        {
            using (WindowDriver w = WindowDriver.Open(() => new Audio()))
            {
                // F2 and one frame bring up scene two, whose first 3D sound is the saber.
                w.Key(Keys.F2);
                w.Frame();
                // The saber's placeholder is silent: a tone takes its place (its id, its index).
                w.Engine.Audio3D.AddSound(w.Engine.Audio3D.ListSounds[0].getPosition(), WindowsPath("tone.wav"), 1);
                Sound3D saber = w.Engine.Audio3D.ListSounds[0];
                saber.Play(Loops.LOOP_FOREVER);
                try
                {
                    double start = Level(300);
                    for (int i = 0; i < 3; i++) w.Key(Keys.H);
                    double raised = Level(300);
                    // Three presses of H must raise the measured RMS by between 20 % and 40 %.
                    Assert.InRange(raised / start, 1.2, 1.4);
                    w.Key(Keys.G);
                    w.Key(Keys.G);
                    Assert.True(Level(300) < raised * 0.9, "G does not lower the sound");

                    // Back in scene one, the saber is silent and H, with no 3D sound, changes nothing.
                    w.Key(Keys.F1);
                    // The pause keeps audio written before and around F1 out of the next
                    // measurement.
                    Thread.Sleep(150);
                    Assert.True(Level(300) < 0.001, "scene two's saber plays on in scene one");
                    // Only the absence of an exception is checked here: in scene one there is no
                    // 3D sound for H to act on.
                    w.Key(Keys.H);
                }
                finally
                {
                    // Muting the saber by reference silences it even though scene one no longer
                    // lists it.
                    saber.AjustVolume(0);
                }
            }
        }

        /// <summary>
        /// Root mean square of what the capture receives in the next milliseconds.
        /// </summary>
        private static double Level(int milliseconds, int channel = -1)
        {
            Assert.True(File.Exists(Capture), "no capture at " + Capture + ": see the class comment");
            // The length before the sleep marks where this measurement's samples begin.
            long from = new FileInfo(Capture).Length;
            Thread.Sleep(milliseconds);

            int channels, bits;
            // Both the "fmt " and the "data" chunk headers are expected within these first 128
            // bytes.
            byte[] head = new byte[128];
            byte[] tail;
            using (FileStream file = new FileStream(Capture, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                file.Read(head, 0, head.Length);
                // The fmt chunk's body starts 8 bytes after its tag, past the tag and the size.
                // Channels sit at +2, after the format code, and bits per sample at +14, after the
                // rate, the byte rate and the block align.
                int fmt = IndexOf(head, "fmt ") + 8;
                channels = BitConverter.ToInt16(head, fmt + 2);
                bits = BitConverter.ToInt16(head, fmt + 14);
                int data = IndexOf(head, "data") + 8;
                int frame = channels * bits / 8;
                // The start is rounded down to a whole frame counted from the data chunk, so
                // samples stay aligned and channel numbers stay right. Example: 16-bit stereo,
                // frame 4, data at 44 and from 1003: 959 / 4 * 4 = 956, so reading starts at 1000.
                // A file shorter than its header gives 0 and starts at the data.
                file.Position = data + Math.Max(0, from - data) / frame * frame;
                // Everything from there to the current end is read, that is, what was written
                // during the sleep.
                tail = new byte[file.Length - file.Position];
                file.Read(tail, 0, tail.Length);
            }

            double sum = 0;
            int count = 0;
            // The loop steps one sample at a time, and a trailing partial sample is left out.
            for (int i = 0; i + bits / 8 <= tail.Length; i += bits / 8)
            {
                // In interleaved frames, the sample's index modulo the channel count is its
                // channel. A channel of -1 keeps all samples.
                if (channel >= 0 && i / (bits / 8) % channels != channel) continue;
                count++;
                // 32-bit samples are read as floats, and any other width as signed 16-bit scaled
                // into [-1, 1).
                double s = bits == 32 ? BitConverter.ToSingle(tail, i) : BitConverter.ToInt16(tail, i) / 32768.0;
                sum += s * s;
            }
            // No samples means the capture did not grow during the wait.
            Assert.True(count > 0, "the capture does not grow: is OpenAL writing to " + Capture + "?");
            // The tone is written at half amplitude, so its RMS in the file is about 0.35, before
            // any gain OpenAL applies.
            return Math.Sqrt(sum / count);
        }

        private static int IndexOf(byte[] bytes, string tag)
        {
            // Only the first four bytes of the tag are compared, which fits the four-character
            // chunk tags used here. The result is -1 when the tag is absent.
            byte[] t = Encoding.ASCII.GetBytes(tag);
            for (int i = 0; i + 4 <= bytes.Length; i++)
                if (bytes[i] == t[0] && bytes[i + 1] == t[1] && bytes[i + 2] == t[2] && bytes[i + 3] == t[3])
                    return i;
            return -1;
        }

        /// <summary>
        /// Writes a mono 16-bit 44.1 kHz wav of a 440 Hz tone at half amplitude.
        /// </summary>
        private static void WriteTone(string path, double seconds)
        {
            // 0.3 s at 44.1 kHz gives 13230 samples.
            int n = (int)(44100 * seconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after this field: 36 header bytes plus the data,
                // 36 + 26460 = 26496 for 0.3 s.
                w.Write(36 + n * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // A 16-byte fmt body: PCM format 1, 1 channel, 44100 Hz, 88200 bytes/s, 2-byte
                // frames, 16 bits.
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(44100);
                w.Write(44100 * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(n * 2);
                // 16384 is half of 16-bit full scale.
                for (int i = 0; i < n; i++)
                    w.Write((short)(16384 * Math.Sin(2 * Math.PI * 440 * i / 44100)));
            }
        }
    }
}
