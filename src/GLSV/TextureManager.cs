/*
 * Caches GL textures by full file path, so loading a picture a second time returns the same id.
 * LoadTexture picks ReadBitmap or ReadDds by extension; both return tightly packed rows with the
 * bottom row first. It uploads them as RGBA with linear filtering and repeat wrapping, then
 * records the id. UnloadTexture deletes an id and forgets its path. The single instance is created
 * on first access to Instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// Loads each picture once into a GL texture: jpg, png, bmp through System.Drawing, dds through Pfim.
    /// </summary>
    public class TextureManager
    {
        private static TextureManager _instance;
        private readonly Dictionary<string, int> _byPath = new Dictionary<string, int>();

        private TextureManager()
        {
        }

        public static TextureManager Instance
        {
            get
            {
                if (_instance == null) _instance = new TextureManager();
                return _instance;
            }
        }

        /// <summary>
        /// Turns the code's backslashes into this platform's separator.
        /// </summary>
        public static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The GL texture of a picture, loaded on first use. Rows run from the bottom of the
        /// picture up, so a texture coordinate t of 0 is its bottom edge.
        /// </summary>
        public int LoadTexture(string path)
        {
            // Keying by full path lets different relative spellings of one file share a texture; a
            // relative path resolves against the current directory.
            string file = Path.GetFullPath(LocalPath(path));
            int id;
            if (_byPath.TryGetValue(file, out id)) return id;

            int width, height;
            byte[] pixels;
            OpenTK.Graphics.OpenGL.PixelFormat format;
            // A failing read throws before GenTexture, so nothing is created or cached.
            if (file.EndsWith(".dds", StringComparison.OrdinalIgnoreCase))
                pixels = ReadDds(file, out width, out height, out format);
            else
                pixels = ReadBitmap(file, out width, out height, out format);

            id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            // Rows are packed with no padding: a 5-pixel BGR row is 15 bytes, which the default
            // alignment of 4 would read as 16.
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, width, height, 0,
                          format, PixelType.UnsignedByte, pixels);
            // Linear minification replaces the default mipmap filter, under which a texture
            // without mipmaps would be incomplete.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            // Repeat lets coordinates beyond 0-1 tile; Skybox switches its own textures to
            // clamping.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.Repeat);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.Repeat);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            _byPath[file] = id;
            return id;
        }

        /// <summary>
        /// Deletes a GL texture that this manager loaded; an unknown id does nothing.
        /// </summary>
        public void UnloadTexture(int id)
        {
            foreach (KeyValuePair<string, int> entry in _byPath)
            {
                if (entry.Value != id) continue;
                GL.DeleteTexture(id);
                // Returning right after Remove ends the enumeration before the changed dictionary
                // is read again.
                _byPath.Remove(entry.Key);
                return;
            }
        }

        private static byte[] ReadBitmap(string file, out int width, out int height,
                                         out OpenTK.Graphics.OpenGL.PixelFormat format)
        {
            using (Bitmap bmp = new Bitmap(file))
            {
                // Flipping makes the picture's bottom row the first in memory, where GL places
                // texture coordinate t 0.
                bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);
                width = bmp.Width;
                height = bmp.Height;
                // Locking as 32bpp ARGB converts any source format; in little-endian memory each
                // pixel's bytes read B, G, R, A, hence Bgra below.
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly,
                                               System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                byte[] pixels = new byte[width * height * 4];
                for (int row = 0; row < height; row++)
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * width * 4, width * 4);
                bmp.UnlockBits(data);
                format = OpenTK.Graphics.OpenGL.PixelFormat.Bgra;
                return pixels;
            }
        }

        private static byte[] ReadDds(string file, out int width, out int height,
                                      out OpenTK.Graphics.OpenGL.PixelFormat format)
        {
            using (Pfim.IImage image = Pfim.Pfim.FromFile(file))
            {
                width = image.Width;
                height = image.Height;
                int bytes = image.BitsPerPixel / 8;
                format = image.Format == Pfim.ImageFormat.Rgba32 ? OpenTK.Graphics.OpenGL.PixelFormat.Bgra
                                                                  : OpenTK.Graphics.OpenGL.PixelFormat.Bgr;
                // Only the two formats given a GL format above are accepted; any other format
                // throws.
                if (image.Format != Pfim.ImageFormat.Rgba32 && image.Format != Pfim.ImageFormat.Rgb24)
                    throw new NotSupportedException("DDS pixel format " + image.Format + " in " + file);
                byte[] pixels = new byte[width * height * bytes];
                for (int row = 0; row < height; row++)
                    Array.Copy(image.Data, (height - 1 - row) * image.Stride, pixels, row * width * bytes, width * bytes);
                return pixels;
            }
        }
    }
}
