/*
 * Holds one line segment as two SharpDX 2D endpoints and a BGRA color, in public fields that can
 * be changed after construction.
 */
using System;
using SharpDX;

namespace Telvato.CommonControls.DxAreaSharp
{
    [Serializable]
    public class sLine
    {
        public Vector2 StartPoint;
        public Vector2 EndPoint;
        public ColorBGRA LineColor;

        /// <summary>
        /// Leaves both points and the color at their struct defaults, with every component zero.
        /// </summary>
        public sLine()
        {
        }

        public sLine(Vector2 startPoint, Vector2 endPoint, ColorBGRA lineColor)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            LineColor = lineColor;
        }
    }
}
