// Stand-in for SharpDX.Direct3D9 (the Direct3D 9 renderer), which can't be had here: sprites and fonts.
// They draw nothing; a font measures its text with System.Drawing.
using System;
using System.Drawing;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct3D9
{
    public class Sprite : IDisposable
    {
        public Sprite(Device device)
        {
        }

        public Matrix Transform { get; set; }

        public void Begin(SpriteFlags flags)
        {
        }

        public void SetWorldViewRH(ref Matrix world, ref Matrix view)
        {
        }

        public void Draw(Texture texture, RawColorBGRA color, RawRectangle? sourceRectangle = null, RawVector3? center = null, RawVector3? position = null)
        {
        }

        public void End()
        {
        }

        public void OnLostDevice()
        {
        }

        public void OnResetDevice()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Font : IDisposable
    {
        private readonly System.Drawing.Font _font;

        public Font(Device device, System.Drawing.Font font)
        {
            _font = (System.Drawing.Font)font.Clone();
        }

        /// <summary>
        /// A font of the given cell height in pixels.
        /// </summary>
        public Font(Device device, int height, int width, FontWeight weight, int mipLevels, bool isItalic, FontCharacterSet characterSet,
            FontPrecision precision, FontQuality quality, FontPitchAndFamily pitchAndFamily, string faceName)
        {
            _font = new System.Drawing.Font(faceName, height, isItalic ? FontStyle.Italic : FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The size of the text's box, at the origin.
        /// </summary>
        public Rectangle MeasureText(Sprite sprite, string text, FontDrawFlags drawFlags)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var size = graphics.MeasureString(text ?? string.Empty, _font);
                return new Rectangle(0, 0, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            }
        }

        /// <summary>
        /// Returns the height of the text, as drawing it would.
        /// </summary>
        public int DrawText(Sprite sprite, string text, RawRectangle rect, FontDrawFlags drawFlags, RawColorBGRA color)
        {
            return MeasureText(sprite, text, drawFlags).Height;
        }

        public int DrawText(Sprite sprite, string text, int x, int y, RawColorBGRA color)
        {
            return MeasureText(sprite, text, FontDrawFlags.Left).Height;
        }

        public void OnLostDevice()
        {
        }

        public void OnResetDevice()
        {
        }

        public void Dispose()
        {
            _font.Dispose();
        }
    }
}
