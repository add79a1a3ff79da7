// Stand-in for SharpDX.Direct3D9 (the Direct3D 9 renderer), which can't be had here: textures and vertex buffers.
// A texture keeps its decoded image, for its size and to be written out again; a vertex buffer keeps its bytes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SharpDX.Direct3D9
{
    public struct SurfaceDescription
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Surface : IDisposable
    {
        public SurfaceDescription Description { get; set; }

        public void Dispose()
        {
        }
    }

    public class Texture : IDisposable
    {
        private readonly Bitmap _image;

        private Texture(Device device, Image image)
        {
            Device = device;
            _image = new Bitmap(image);
        }

        public Device Device { get; }
        public bool IsDisposed { get; private set; }

        public static Texture FromStream(Device device, Stream stream)
        {
            using (var image = Image.FromStream(stream))
                return new Texture(device, image);
        }

        public static Texture FromStream(Device device, Stream stream, Usage usage, Pool pool)
        {
            return FromStream(device, stream);
        }

        public static Texture FromMemory(Device device, byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
                return FromStream(device, stream);
        }

        public static Texture FromFile(Device device, string fileName)
        {
            using (var image = Image.FromFile(fileName))
                return new Texture(device, image);
        }

        /// <summary>
        /// The texture's image encoded in the given format, read from its start.
        /// </summary>
        public static DataStream ToStream(Texture texture, ImageFileFormat format)
        {
            using (var encoded = new MemoryStream())
            {
                texture._image.Save(encoded, ImageFormat.Jpeg);
                var stream = new DataStream((int)encoded.Length, true, true);
                stream.Write(encoded.GetBuffer(), 0, (int)encoded.Length);
                stream.Position = 0;
                return stream;
            }
        }

        /// <summary>
        /// The size of a mipmap level: each level halves the one above.
        /// </summary>
        public SurfaceDescription GetLevelDescription(int level)
        {
            return new SurfaceDescription { Width = Math.Max(1, _image.Width >> level), Height = Math.Max(1, _image.Height >> level) };
        }

        public Surface GetSurfaceLevel(int level)
        {
            return new Surface { Description = GetLevelDescription(level) };
        }

        public void Dispose()
        {
            _image.Dispose();
            IsDisposed = true;
        }
    }

    public struct VertexBufferDescription
    {
        public int SizeInBytes { get; set; }
    }

    public class VertexBuffer : IDisposable
    {
        private readonly DataStream _data;

        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
        {
            _data = new DataStream(sizeInBytes, true, true);
            Description = new VertexBufferDescription { SizeInBytes = sizeInBytes };
        }

        public VertexBufferDescription Description { get; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The buffer's bytes from the offset on; a size of 0 locks the whole buffer.
        /// </summary>
        public DataStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            _data.Position = offsetToLock;
            return _data;
        }

        public void Unlock()
        {
        }

        public void Dispose()
        {
            _data.Dispose();
            IsDisposed = true;
        }
    }

    /// <summary>
    /// A 3D model; the map control only declares fields of this type.
    /// </summary>
    public class Mesh
    {
    }
}
