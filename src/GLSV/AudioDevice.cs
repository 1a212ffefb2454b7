using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NLayer;
using OpenTK.Audio;
using OpenTK.Audio.OpenAL;

namespace GLSV
{
    /// <summary>
    /// The engine's one OpenAL context, opened on first need and shared by Audio2D and Audio3D,
    /// and the loading of sound files into OpenAL buffers.
    /// </summary>
    internal static class AudioDevice
    {
        private static AudioContext _context;

        /// <summary>
        /// Opens the default output device the first time it is called.
        /// </summary>
        public static void Open()
        {
            if (_context == null)
                _context = new AudioContext();
        }

        /// <summary>
        /// Opens the device if needed and loads a whole .mp3 or .wav file into a new buffer.
        /// The path may use '\' as separator.
        /// </summary>
        public static int LoadBuffer(string path)
        {
            Open();
            path = path.Replace('\\', Path.DirectorySeparatorChar);

            short[] samples;
            int channels, rate;
            if (Path.GetExtension(path).ToLowerInvariant() == ".mp3")
                samples = ReadMp3(path, out channels, out rate);
            else
                samples = ReadWav(path, out channels, out rate);

            int buffer = AL.GenBuffer();
            AL.BufferData(buffer, channels == 1 ? ALFormat.Mono16 : ALFormat.Stereo16, samples, samples.Length * 2, rate);
            return buffer;
        }

        /// <summary>
        /// Decodes an mp3 with NLayer into 16-bit samples.
        /// </summary>
        private static short[] ReadMp3(string path, out int channels, out int rate)
        {
            using (MpegFile mp3 = new MpegFile(path))
            {
                channels = mp3.Channels;
                rate = mp3.SampleRate;
                List<short> samples = new List<short>();
                float[] block = new float[4096];
                int read;
                while ((read = mp3.ReadSamples(block, 0, block.Length)) > 0)
                    for (int i = 0; i < read; i++)
                        samples.Add((short)(Math.Max(-1f, Math.Min(1f, block[i])) * short.MaxValue));
                return samples.ToArray();
            }
        }

        /// <summary>
        /// Reads a PCM wav file (8 or 16 bits, mono or stereo) into 16-bit samples.
        /// </summary>
        private static short[] ReadWav(string path, out int channels, out int rate)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                    throw new InvalidDataException("Not a wav file: " + path);
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    throw new InvalidDataException("Not a wav file: " + path);

                channels = 0;
                rate = 0;
                int bits = 0;
                while (true)
                {
                    string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (chunk == "fmt ")
                    {
                        reader.ReadInt16();
                        channels = reader.ReadInt16();
                        rate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        bits = reader.ReadInt16();
                        reader.ReadBytes(size - 16 + (size & 1));
                    }
                    else if (chunk == "data")
                    {
                        byte[] data = reader.ReadBytes(size);
                        if (bits == 16)
                            return ToShorts(data);
                        if (bits != 8)
                            throw new NotSupportedException(bits + "-bit wav: " + path);
                        short[] samples = new short[data.Length];
                        for (int i = 0; i < data.Length; i++)
                            samples[i] = (short)((data[i] - 128) << 8);
                        return samples;
                    }
                    else
                        reader.ReadBytes(size + (size & 1));
                }
            }
        }

        private static short[] ToShorts(byte[] bytes)
        {
            short[] samples = new short[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, samples, 0, samples.Length * 2);
            return samples;
        }
    }
}
