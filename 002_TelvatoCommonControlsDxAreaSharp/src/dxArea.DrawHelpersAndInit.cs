/*
 * Draws the editing overlays of the dxArea control and builds or rebuilds its Direct3D 9
 * resources. Paste previews, selection frames and centred text are laid out in screen pixels with
 * sprites. Rectangles, squares and the rotate cursor are drawn as vertex primitives in world space
 * on the shared _device. Focus events keep the _controlActive flag, and other handlers finish a
 * view rectangle, pick a perimeter node to snap to and turn an object from the mouse. The sprites
 * and textures are recreated on the current device, and ManageDeviceNotReset tears everything down
 * and rebuilds it, then restores the camera.
 */
using log4net;
using System;
using System.Collections.Generic;
using SharpDX.Direct3D9;
using System.Windows.Forms;
using SharpDX.DirectInput;
using SharpDX;
using System.Linq;
using System.Drawing;
using System.IO;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.DxAreaSharp.FixedResources;
using Telvato.CommonControls.DxAreaSharp.NativeCAD;
using Telvato.CommonControls.ProgressRings;
using Color = System.Drawing.Color;
using Font = SharpDX.Direct3D9.Font;
using Point = SharpDX.Point;
using Rectangle = SharpDX.Rectangle;
using RectangleF = SharpDX.RectangleF;

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea : UserControl
    {
        /// <summary>
        /// Draws a translucent frame (alpha 80) for each clipboard item at the spot it would be
        /// pasted, so the preview follows the mouse. Perimeter nodes get no frame of their own.
        /// Polygons and tracks are framed by the span of their scaled nodes, and every other item
        /// by its Bounds2D size.
        /// </summary>
        private void DrawPasteItemsBounds()
        {
            // The anchor recorded when the items were copied; offsets of the items are measured
            // from it.
            Vector3 PositionInitial = _cursorPositionStartCopyItems;
            Vector3 PositionFinal = Point2Space(CurrentMouseLocation);
            strucSelection strucItem = _objectsInClipboard.First();
            // A zero InitialLocation on the first clipboard item stops the preview before anything
            // is drawn, even if later items hold real locations.
            if (strucItem.InitialLocation == new Vector3(0, 0, 0))
            {
                return;
            }
            float scaleFactor = _scaleFactorPasteItemsBounds;
            foreach (strucSelection item in _objectsInClipboard)
            {
                // Each item keeps its offset from the copy anchor, scaled by scaleFactor, and is
                // placed relative to the current mouse position. For example, an offset of (10,4)
                // with scaleFactor 2 gives (20,8) from the cursor. Z is forced to 1.
                Vector3 vr = item.InitialLocation - PositionInitial;
                vr = new Vector3(vr.X * scaleFactor, vr.Y * scaleFactor, 1);
                Vector3 Position = PositionFinal + vr;
                // Generic branch: the frame has the item's unscaled Bounds2D size and is centred
                // on the projected paste position.
                if (!(item.Item is PerimeterNodeObject) && !(item.Item is PerimeterTrackObject) && !(item.Item is PolygonArea))
                {
                    Point screenPosition = Space2Point(Position);
                    RectangleF previewBounds = new RectangleF(screenPosition.X, screenPosition.Y, item.Item.Bounds2D.Size.Width, item.Item.Bounds2D.Size.Height);
                    // Moves the corner from the centre point to the top-left by half the width and
                    // half the height. For example, a 40x20 frame at (300,200) starts at
                    // (280,190).
                    previewBounds.Location = new Vector2(previewBounds.Location.X - previewBounds.Size.Width / 2, previewBounds.Location.Y - previewBounds.Size.Height / 2);
                    DrawSelBoundsDesignMode(previewBounds, 80);
                }
                if (item.Item is PolygonArea)
                {
                    List<Vector3> points = new List<Vector3>();
                    // Each node is placed around the item's own CenterPoint at its scaled offset
                    // from InitialLocation, so the node spread grows or shrinks with scaleFactor.
                    foreach (PolygonArea.PolygonNode node in (item.Item as PolygonArea).GetNodes())
                    {
                        Vector3 nodeOffset = node.CenterPoint - item.InitialLocation;
                        nodeOffset = nodeOffset * scaleFactor;
                        Vector3 nodePosition = item.Item.CenterPoint + nodeOffset;
                        points.Add(nodePosition);
                    }
                    // Axis extents of the scaled nodes, found by sorting the points once per
                    // bound.
                    float xmin = points.OrderBy(O => O.X).First().X;
                    float xmax = points.OrderByDescending(O => O.X).First().X;
                    float ymin = points.OrderBy(O => O.Y).First().Y;
                    float ymax = points.OrderByDescending(O => O.Y).First().Y;
                    // As in the track branch below, (xmin,ymin) projects to the bottom-left corner
                    // on screen and (xmax,ymax) to the top-right one.
                    Vector2 bottomLeft = Space2Point(new Vector3(xmin, ymin, 0) + vr + PositionFinal);
                    Vector2 topRight = Space2Point(new Vector3(xmax, ymax, 0) + vr + PositionFinal);
                    // Pads the projected box by 10 pixels on each side, so width and height each
                    // grow by 20. For example, extents projecting to x 100..160 give a
                    // 80-pixel-wide frame.
                    topRight.Y = topRight.Y - 10;
                    bottomLeft.Y = bottomLeft.Y + 10;
                    topRight.X = topRight.X + 10;
                    bottomLeft.X = bottomLeft.X - 10;
                    Point screenPosition = Space2Point(Position);
                    // Only the width and height of the projected extents are kept. The box is
                    // re-centred on the pasted position.
                    RectangleF previewBounds = new RectangleF(screenPosition.X, screenPosition.Y, topRight.X - bottomLeft.X, bottomLeft.Y - topRight.Y);
                    previewBounds.Location = new Vector2(previewBounds.Location.X - previewBounds.Size.Width / 2, previewBounds.Location.Y - previewBounds.Size.Height / 2);
                    DrawSelBoundsDesignMode(previewBounds, 80);
                }
                // Tracks use the same extent-and-pad steps as polygons, with the track's Nodes in
                // place of polygon nodes.
                if (item.Item is PerimeterTrackObject)
                {
                    List<Vector3> points = new List<Vector3>();
                    foreach (PerimeterNodeObject node in (item.Item as PerimeterTrackObject).Nodes)
                    {
                        Vector3 nodeOffset = node.CenterPoint - item.InitialLocation;
                        nodeOffset = nodeOffset * scaleFactor;
                        Vector3 nodePosition = item.Item.CenterPoint + nodeOffset;
                        points.Add(nodePosition);
                    }
                    float xmin = points.OrderBy(O => O.X).First().X;
                    float xmax = points.OrderByDescending(O => O.X).First().X;
                    float ymin = points.OrderBy(O => O.Y).First().Y;
                    float ymax = points.OrderByDescending(O => O.Y).First().Y;
                    Vector2 bottomLeft = Space2Point(new Vector3(xmin, ymin, 0) + vr + PositionFinal);
                    Vector2 topRight = Space2Point(new Vector3(xmax, ymax, 0) + vr + PositionFinal);
                    topRight.Y = topRight.Y - 10;
                    bottomLeft.Y = bottomLeft.Y + 10;
                    topRight.X = topRight.X + 10;
                    bottomLeft.X = bottomLeft.X - 10;

                    Point screenPosition = Space2Point(Position);
                    RectangleF previewBounds = new RectangleF(screenPosition.X, screenPosition.Y, topRight.X - bottomLeft.X, bottomLeft.Y - topRight.Y);
                    previewBounds.Location = new Vector2(previewBounds.Location.X - previewBounds.Size.Width / 2, previewBounds.Location.Y - previewBounds.Size.Height / 2);
                    DrawSelBoundsDesignMode(previewBounds, 80);
                }
            }
        }

        /// <summary>
        /// Convenience overload that draws the rectangle in white.
        /// </summary>
        private void DrawRect(Vector3 position, float Width, float Height, bool Filled)
        {
            ColorBGRA backcolor = myGraphics.getBGRA(Color.White);
            DrawRect(position, Width, Height, Filled, backcolor);
        }

        /// <summary>
        /// Draws an axis-aligned rectangle centred on position, in world units, at the position's
        /// Z. Width and Height are full sizes, so each side lies half of them from the centre.
        /// </summary>
        private void DrawRect(Vector3 position, float Width, float Height, bool Filled, ColorBGRA backcolor)
        {
            Vertex[] a = null;

            float dWidth = Width / 2;
            float dHeight = Height / 2;

            // Filled: four corners drawn as a triangle fan make two triangles that cover the
            // rectangle.
            if (Filled)
            {
                a = new Vertex[4];
                a[0].Position = new SharpDX.Vector3(position.X - dWidth, position.Y - dHeight, position.Z);
                a[1].Position = new SharpDX.Vector3(position.X + dWidth, position.Y - dHeight, position.Z);
                a[2].Position = new SharpDX.Vector3(position.X + dWidth, position.Y + dHeight, position.Z);
                a[3].Position = new SharpDX.Vector3(position.X - dWidth, position.Y + dHeight, position.Z);

                for (int i = 0; i < 4; i++)
                    a[i].Color = backcolor.ToBgra();

                _device.DrawUserPrimitives(PrimitiveType.TriangleFan, 0, 2, a);
            }
            else
            {
                // Outline: the fifth vertex repeats the first, so the four-segment line strip
                // closes the rectangle.
                a = new Vertex[5];
                a[0].Position = new SharpDX.Vector3(position.X - dWidth, position.Y + dHeight, position.Z);
                a[1].Position = new SharpDX.Vector3(position.X + dWidth, position.Y + dHeight, position.Z);
                a[2].Position = new SharpDX.Vector3(position.X + dWidth, position.Y - dHeight, position.Z);
                a[3].Position = new SharpDX.Vector3(position.X - dWidth, position.Y - dHeight, position.Z);
                a[4].Position = a[0].Position;

                for (int i = 0; i < 5; i++)
                    a[i].Color = backcolor.ToBgra();

                _device.DrawUserPrimitives(PrimitiveType.LineStrip, 0, 4, a);
            }
        }

        /// <summary>
        /// Draws the rotate cursor at CenterPoint, scaled by Scale. It is a thick arc ending in an
        /// arrowhead, with two short dashes past its start.
        /// </summary>
        private void DrawRotateCursor(Vector3 CenterPoint, float Scale)
        {
            Vertex[] plain =  new Vertex[30];
            Vertex[] lines = new Vertex[28];

            //Padding del angulo.
            float angpad = ((float)Math.PI / 8);
            float ang;
            
            // Inner and outer radii of the arc band, which is 15 units thick. The arrowhead is
            // centred on 40, midway between them.
            float Radio01 = 32.5f;
            float Radio02 = 47.5f;
            int i = 0;

            int ixr = 29;
            //Agregamos todos los puntos del poligono externo
            for (int ix = 1; ix <= 13; ix++)
            {
                ang = (ix - 1) * angpad;
                plain[ix].Position = new Vector3((float)(Radio01 * Math.Cos(ang)), -(float)(Radio01 * Math.Sin(ang)), CenterPoint.Z);
                plain[ixr].Position = new Vector3((float)(Radio02 * Math.Cos(ang)), -(float)(Radio02 * Math.Sin(ang)), CenterPoint.Z);
                ixr--;
            }

            //Este punto regresa al primero para formar el poligono completo
            plain[0].Position = plain[29].Position;

            //Agregar los puntos de la flecha.
            plain[14].Position = new Vector3(0, 17.5f, CenterPoint.Z);
            plain[15].Position = new Vector3(22.5f, 40, CenterPoint.Z);
            plain[16].Position = new Vector3(0, 62.5f, CenterPoint.Z);
            
            //Cambiar color a negro.
            for (int ix = 0; ix < lines.Length; ix++)
            {
                plain[ix].Color = Color.Black.ToArgb();
            }

            //Agregar los colores restantes del circulo.
            for (int ix = 0; ix <= 13; ix++)
            {
                // Each step adds an inner and an outer vertex at the same angle, giving 28 strip
                // vertices for angles 0 to 13·π/8. The Y negation makes the angles run the
                // opposite way from the usual counter-clockwise sense.
                ang = (ix) * angpad;
                lines[i].Position = new Vector3((float)(Radio01 * Math.Cos(ang)), -(float)(Radio01 * Math.Sin(ang)), CenterPoint.Z);
                lines[i].Color = Color.White.ToArgb();
                lines[i + 1].Position = new Vector3((float)(Radio02 * Math.Cos(ang)), -(float)(Radio02 * Math.Sin(ang)), CenterPoint.Z);
                lines[i + 1].Color = Color.White.ToArgb();
                i += 2;
            }

            var previousWorld = _device.GetTransform(TransformState.World);
            // Scales the cursor shape, then moves it to CenterPoint plus the translation already
            // in the world matrix, so the cursor tracks the panned view.
            var cursorWorld = Matrix.Scaling(Scale, Scale, 1) * Matrix.Translation(CenterPoint.X + previousWorld.M41, CenterPoint.Y + previousWorld.M42, 0);
            _device.SetTransform(TransformState.World, cursorWorld);

            // Every primitive drawn from here until EndAlphaBlending uses the subtract blend
            // operation that myGraphics sets.
            myGraphics.StartNegativeAlphaBlending(_device, BlendOperation.Subtract);

            // 24 triangles use the first 26 strip vertices, so the band runs from angle 0 to
            // 12·π/8. At that end the band meets x = 0, between y 32.5 and 47.5.
            _device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, 24, lines);

            lines = new Vertex[3];
            // The arrowhead's flat edge runs along x = 0 from 17.5 to 62.5, across the end of the
            // band, and its tip is at (22.5, 40).
            lines[0].Position = new Vector3(0, 62.5f, CenterPoint.Z);
            lines[1].Position = new Vector3(0, 17.5f, CenterPoint.Z);
            lines[2].Position = new Vector3(22.5f, 40f, CenterPoint.Z);
            
            for (int ix = 0; ix < lines.Length; ix++)
            {
                lines[ix].Color = Color.White.ToArgb();
            }

            _device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 1, lines);

            // A negative step of π/16 places the dashes on the far side of angle 0, away from the
            // arrowhead end.
            angpad = -((float)Math.PI / 16);

            lines = new Vertex[4];
            i = 0;
            // First dash spans −π/16 to −2π/16. The four-vertex array is reused for the second
            // dash, which spans −3π/16 to −4π/16.
            for (int ix = 1; ix < 3; ix++)
            {
                ang = (ix) * angpad;
                lines[i].Position = new Vector3((float)(Radio01 * Math.Cos(ang)), -(float)(Radio01 * Math.Sin(ang)), CenterPoint.Z);
                lines[i].Color = Color.White.ToArgb();
                lines[i + 1].Position = new Vector3((float)(Radio02 * Math.Cos(ang)), -(float)(Radio02 * Math.Sin(ang)), CenterPoint.Z);
                lines[i + 1].Color = Color.White.ToArgb();
                i += 2;
            }
            _device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, 2, lines);
            i = 0;
            for (int ix = 3; ix < 5; ix++)
            {
                ang = (ix) * angpad;
                lines[i].Position = new Vector3((float)(Radio01 * Math.Cos(ang)), -(float)(Radio01 * Math.Sin(ang)), CenterPoint.Z);
                lines[i].Color = Color.White.ToArgb();
                lines[i + 1].Position = new Vector3((float)(Radio02 * Math.Cos(ang)), -(float)(Radio02 * Math.Sin(ang)), CenterPoint.Z);
                lines[i + 1].Color = Color.White.ToArgb();
                i += 2;
            }

            _device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, 2, lines);
            myGraphics.EndAlphaBlending(_device);
            // Restores the saved world matrix, so later draws do not get the cursor's scale and
            // offset.
            _device.SetTransform(TransformState.World, previousWorld);
        }

        /// <summary>
        /// Draws a gray frame 6 pixels outside the bounds. In design mode it also draws eight
        /// 8-pixel handles 10 pixels out from the corners and edge midpoints. The returned
        /// rectangle is inflated by 6 only when not in design mode.
        /// </summary>
        private RectangleF DrawSelBoundsDesignMode(RectangleF bounds2d, int alpha = 255)
        {
            using (Sprite _s = new Sprite(_device))
            {
                // Handle size and how far the outer edge of each handle sits from the bounds, both
                // in pixels.
                int BlockWidth = 8;
                int DistFromBlocks = 10;
                _s.Begin(SpriteFlags.AlphaBlend);
                // Grows the box by 6 pixels on each side, so the gray frame clears the item's own
                // edges.
                bounds2d.Inflate(6, 6);
                // Transparent fill with a gray border gives an outline only.
                DrawRectangle2d(_s, new Rectangle((int)bounds2d.Left, (int)bounds2d.Top, (int)bounds2d.Width, (int)bounds2d.Height), myGraphics.getBGRA(Color.Transparent), myGraphics.getBGRA(Color.Gray));
                if (m_ActiveMode == ActiveMode.DesignMode)
                {
                    // Shrinks back to the original bounds before placing the handles, so in design
                    // mode the returned rectangle equals the input.
                    bounds2d.Inflate(-6, -6);
                    // Corner handles span from 10 to 2 pixels outside each edge. For example, with
                    // Left 100 a left handle covers x 90..98.
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Left - DistFromBlocks, (int)bounds2d.Top - DistFromBlocks, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Right + DistFromBlocks - BlockWidth, (int)bounds2d.Top - DistFromBlocks, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Left - DistFromBlocks, (int)bounds2d.Bottom + DistFromBlocks - BlockWidth, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Right + DistFromBlocks - BlockWidth, (int)bounds2d.Bottom + DistFromBlocks - BlockWidth, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));

                    // Centres a handle on the top and bottom edges. For example, with Left 100 and
                    // Width 50, x = 100 + 21 = 121, so the handle covers 121..129 around 125.
                    DrawRectangle2d(_s, new Rectangle((int)(bounds2d.Left + (bounds2d.Width - BlockWidth) / 2), (int)bounds2d.Top - DistFromBlocks, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)(bounds2d.Left + (bounds2d.Width - BlockWidth) / 2), (int)bounds2d.Bottom + DistFromBlocks - BlockWidth, BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Left - DistFromBlocks, (int)(bounds2d.Top + (bounds2d.Height - BlockWidth) / 2), BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));
                    DrawRectangle2d(_s, new Rectangle((int)bounds2d.Right + DistFromBlocks - BlockWidth, (int)(bounds2d.Top + (bounds2d.Height - BlockWidth) / 2), BlockWidth, BlockWidth), myGraphics.getBGRA(alpha, Color.White), myGraphics.getBGRA(Color.Black));

                }

                _s.End();
                _s.Dispose();
            }

            return bounds2d;
        }

        /// <summary>
        /// Draws a square outline in LightBlue centred on position, and when Filled first paints a
        /// CornflowerBlue fill beneath it.
        /// </summary>
        private void DrawSquare(Vector3 position, float Width, bool Filled)
        {
            Vertex[] a = null;

            float dWidth = Width / 2;
            
            if (Filled)
            {
                a = new Vertex[4];
                a[0].Position = new Vector3(position.X - dWidth, position.Y - dWidth, position.Z);
                a[1].Position = new Vector3(position.X + dWidth, position.Y - dWidth, position.Z);
                a[2].Position = new Vector3(position.X + dWidth, position.Y + dWidth, position.Z);
                a[3].Position = new Vector3(position.X - dWidth, position.Y + dWidth, position.Z);

                for (int i = 0; i < 4; i++)
                    a[i].Color = Color.CornflowerBlue.ToArgb();

                _device.DrawUserPrimitives(PrimitiveType.TriangleFan, 0, 2, a);
            }

            // The outline is drawn in both cases, after any fill. With Z testing off, later draws
            // appear on top.
            a = new Vertex[5];
            a[0].Position = new Vector3(position.X - dWidth, position.Y + dWidth, position.Z);
            a[1].Position = new Vector3(position.X + dWidth, position.Y + dWidth, position.Z);
            a[2].Position = new Vector3(position.X + dWidth, position.Y - dWidth, position.Z);
            a[3].Position = new Vector3(position.X - dWidth, position.Y - dWidth, position.Z);
            a[4].Position = a[0].Position;

            for (int i = 0; i < 5; i++)
                a[i].Color = Color.LightBlue.ToArgb();

            _device.DrawUserPrimitives(PrimitiveType.LineStrip, 0, 4, a);

        }

        /// <summary>
        /// Draws Text centred on a screen point. A null Text draws nothing, and any exception
        /// during measuring or drawing is swallowed, so a failed label just disappears.
        /// </summary>
        private void DrawText(string Text, Point position, Vector3 Scale, ColorBGRA TextColor, Font Font)
        {
            try
            {
                if (Text != null)
                {
                    // Measured with _spriteText but drawn with _spriteOsdCursor.
                    RectangleF dr = Font.MeasureText(_spriteText, Text, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
                    _spriteOsdCursor.Begin(SpriteFlags.AlphaBlend);
                    // Subtracts half the measured size to centre the text. For example, text 40
                    // pixels wide at x 200 starts at 180.
                    Font.DrawText(_spriteOsdCursor, Text, position.X - (int)(dr.Width / 2), position.Y - (int)(dr.Height / 2), TextColor);
                    _spriteOsdCursor.End();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Runs when the control is disposed. It stops the loop timer, destroys the current
        /// instance and removes this control from StaticManager.
        /// </summary>
        private void dxArea_Disposed(object sender, EventArgs e)
        {
            // Stopping the timer first keeps its ticks from firing while the instance is being
            // destroyed.
            _timerLoop.Stop();
            DestroyCurrentInstance();
            StaticManager.DeregisterDxArea(this);
        }

        private void dxArea_GotFocus(object sender, EventArgs e)
        {
            // _controlActive is true between GotFocus and either LostFocus or an explicit
            // Deactivate call.
            _controlActive = true;
        }

        public void Deactivate()
        {
            _controlActive = false;
        }

        /// <summary>
        /// Read-only view of the focus flag kept by the handlers around it.
        /// </summary>
        public bool ControlActive
        {
            get { return _controlActive; }
        }

        private void dxArea_Leave(object sender, EventArgs e)
        {
           
        }

        private void dxArea_LostFocus(object sender, EventArgs e)
        {
            _controlActive = false;
        }

        private void dxArea_SizeChanged(object sender, EventArgs e)
        {
            ManageSizeChanged();
        }

        /// <summary>
        /// Finishes a dragged view rectangle. If MapViewCreated has a handler, it is raised with
        /// the view's centre and bounds in space. The add mode always returns to MousePointer.
        /// </summary>
        private void EndViewCreation()
        {
            if (MapViewCreated != null)
            {
                float xtran = m_WorldTranslate.X;
                float ytran = m_WorldTranslate.Y;
                // Min and max order the drag corners, so the result is the same whichever
                // direction the mouse was dragged.
                int ptop = Math.Min(_viewBeginPoint2D.Y, _viewEndPoint2D.Y);
                int pbottom = Math.Max(_viewBeginPoint2D.Y, _viewEndPoint2D.Y);
                int pleft = Math.Min(_viewBeginPoint2D.X, _viewEndPoint2D.X);
                int pright = Math.Max(_viewBeginPoint2D.X, _viewEndPoint2D.X);
                Vector3 UpLeft = Point2Space(new Point(pleft, ptop));
                Vector3 DownRight = Point2Space(new Point(pright, pbottom));
                // Height is taken before the world translation is added. Both corners get the same
                // shift, so it does not change.
                float height = UpLeft.Y - DownRight.Y;
                // Adds m_WorldTranslate to the unprojected corners, so the reported bounds include
                // the current world offset.
                UpLeft.X = UpLeft.X + xtran;
                DownRight.X = DownRight.X + xtran;

                UpLeft.Y = UpLeft.Y + ytran;
                DownRight.Y = DownRight.Y + ytran;

                // deg is converted to radians. z equals half the height divided by tan(deg); for
                // example, deg 45 and height 200 give z 100.
                float z = ((float)(height / 2 / Math.Sin(deg * (Math.PI / 180)) * Math.Cos(deg * (Math.PI / 180))));

                _viewCenterPoint = new Vector3((DownRight.X + UpLeft.X) / 2, (DownRight.Y + UpLeft.Y) / 2, z);

                // Space Y grows upward, so the top-left corner has the larger Y. Subtracting
                // DownRight.Y from UpLeft.Y gives a positive height.
                RectangleF SpaceViewBounds = new RectangleF(UpLeft.X, UpLeft.Y, DownRight.X - UpLeft.X, UpLeft.Y - DownRight.Y);

                MapViewCreated(this, _viewCenterPoint, SpaceViewBounds);
            }
            m_AddObjectType = ObjectType.MousePointer;
        }

        private void Form1_Load(object sender, EventArgs e)
        {

        }

        private void Form1_MouseEnter(object sender, EventArgs e)
        {
            MouseOver = true;
        }

        private void Form1_MouseLeave(object sender, EventArgs e)
        {

        }

        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Returns a label size in the control's scale: the measured text gets 100 added to its
        /// width and 70 to its height, then both are multiplied by 0.35. For example, text 60x20
        /// gives 56x31.5.
        /// </summary>
        private System.Drawing.SizeF getLabelSize(Font f, Sprite s, string text)
        {
            //Devuelve la medida del label en sistema escalar para DXAREA
            RectangleF dr = f.MeasureText(s, text, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
            return new System.Drawing.SizeF((dr.Width + 100) * 0.35f, (dr.Height + 70) * 0.35f);
        }

        /// <summary>
        /// Looks for a perimeter node under the mouse other than the active object. It outlines
        /// that node and stores its index in NodeToSnap, or stores −1 when there is none.
        /// </summary>
        private void HighlightNearNode()
        {
            Vector3 mouseSpace = Point2Space(CurrentMouseLocation);

            // The pick box grows with zTrasl. For example, zTrasl 2660 gives a factor of 2, so a
            // 10x10 node is picked inside a 20x20 box around the mouse.
            float enlarge_factor = zTrasl / 1330;
            int nearNodeIndex = -1;
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterNode)
                {
                    System.Drawing.SizeF newSize = new System.Drawing.SizeF(_mapObjectsList[i].Size.Width * enlarge_factor, _mapObjectsList[i].Size.Height * enlarge_factor);
                    RectangleF pickBox = new RectangleF(mouseSpace.X - newSize.Width / 2, mouseSpace.Y - newSize.Height / 2, newSize.Width, newSize.Height);

                    // The first matching node in list order wins, and the loop stops there.
                    if (pickBox.Contains(new Vector2(_mapObjectsList[i].CenterPoint.X, _mapObjectsList[i].CenterPoint.Y)))
                    {
                        if (_mapObjectsList[i] != m_ObjectActive)
                        {
                            nearNodeIndex = i;
                            break;
                        }
                    }
                }
            }

            // Holding LeftShift, as reported by ks.IsPressed, turns snapping off: no outline is
            // drawn and NodeToSnap becomes −1.
            if ((-1 < nearNodeIndex) && (!ks.IsPressed(Key.LeftShift)))
            {
                // The outline size is zTrasl/50, so it keeps about the same size on screen at any
                // zoom.
                DrawSquare(_mapObjectsList[nearNodeIndex].CenterPoint, zTrasl / 50, false);
                NodeToSnap = nearNodeIndex;
            }
            else
                NodeToSnap = -1;
        }

        /// <summary>
        /// Recreates the two OSD sprites on the current _device. On any exception it raises Error,
        /// logs, and returns false.
        /// </summary>
        private bool InitializeFont()
        {
            try
            {

                // Old sprites are disposed before new ones replace them, so calling this again on
                // a rebuilt device does not leave the earlier sprites alive.
                if (_spriteOsd != null)
                {
                    _spriteOsd.Dispose();
                }
                if (_spriteOsdCursor != null)
                {
                    _spriteOsdCursor.Dispose();
                }
                this._spriteOsd = new Sprite(_device);
                this._spriteOsdCursor = new Sprite(_device);

            }
            catch (System.Exception e)
            {
                Error?.Invoke(this, "Initialize Font Error", e);
                log.Error("Error initializing font", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recreates the generic and static sprites and the logo, white-pixel, joystick and loading
        /// textures on the current _device. Any exception stops the remaining steps, raises Error,
        /// logs, and returns false.
        /// </summary>
        private bool InitializeTexture()
        {
            try
            {

                if (_spriteGeneric != null)
                {
                    _spriteGeneric.Dispose();
                }
                this._spriteGeneric = new Sprite(_device);

                if (this.StaticSprite != null)
                {
                    this.StaticSprite.Dispose();
                }

                this.StaticSprite = new Sprite(_device);

                CM.GetExtMax();
                CM.GetExtMin();
                // The logo is loaded from the application's startup folder. A missing file sets
                // Tlogo to null, and a null OsdLogos leaves Tlogo unchanged.
                if (OsdLogos != null)
                {
                    if (File.Exists(System.IO.Path.Combine(Application.StartupPath, OsdLogos.FileName)))
                    {
                        Tlogo = Texture.FromFile(_device, System.IO.Path.Combine(Application.StartupPath, OsdLogos.FileName));
                    }
                    else
                    {
                        Tlogo = null;
                    }
                }

                //FROM BYTE ARRAY
                Stream whitePixelStream = new MemoryStream();
                // The bitmap is encoded to PNG in memory so Texture.FromStream can load it.
                resTextures.WhitePixel.Save(whitePixelStream, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end, so the position is reset to 0 before Direct3D
                // reads it.
                whitePixelStream.Position = 0;

                // Each earlier texture is disposed just before its replacement is created.
                if (_textureEmpty != null)
                {
                    _textureEmpty.Dispose();
                }

                _textureEmpty = Texture.FromStream(_device, whitePixelStream);
                whitePixelStream.Dispose();

                //Joystick
                Stream joystickStream = new MemoryStream();
                resTextures.GameControl16.Save(joystickStream, System.Drawing.Imaging.ImageFormat.Png);
                joystickStream.Position = 0;

                if (_textureJoystick != null)
                {
                    _textureJoystick.Dispose();
                }
                _textureJoystick = Texture.FromStream(_device, joystickStream);
                joystickStream.Dispose();

                //loader
                if (_textureLoading != null)
                {
                    _textureLoading.Dispose();
                }
                // The loading texture is made with Bitmap2Texture rather than through a stream.
                _textureLoading = Bitmap2Texture(Telvato.CommonControls.DxAreaSharp.Properties.Resources.Loading64, this._device);

            }
            catch (System.Exception e)
            {
                Error?.Invoke(this, "Error loading Textures ", e);
                log.Error("Error initializing textures", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets device-wide render state for the drawing in this control.
        /// </summary>
        private void InitRenderState()
        {
            // Triangles wound clockwise are culled, so only counter-clockwise ones are drawn.
            _device.SetRenderState(RenderState.CullMode, Cull.Clockwise);
            // With lighting off, the per-vertex colours set by the draw helpers appear as given.
            _device.SetRenderState(RenderState.Lighting, false);
            // With depth testing off, draw order alone decides what appears on top.
            _device.SetRenderState(RenderState.ZEnable, false);
        }

        /// <summary>
        /// Turns the object at index m_RotatingObject to face Location, then moves the mouse
        /// location onto its rotation handle.
        /// </summary>
        private void ManageCameraRotation(Vector3 Location)
        {
            Vector3 center = _mapObjectsList[m_RotatingObject].CenterPoint;

            float rx = Location.X - center.X;
            float ry = Location.Y - center.Y;
            float m = (float)Math.Sqrt(rx * rx + ry * ry);
            float a;

            // Math.Asin only returns −π/2..π/2, so points left of the centre use π − asin. For
            // example, a point straight to the left (rx −5, ry 0) gives a = π.
            if (rx > 0)
            {
                a = (float)Math.Asin(ry / m);
            }
            else
            {
                a = (float)(Math.PI - Math.Asin(ry / m));
            }

            _mapObjectsList[m_RotatingObject].Rotation = a;

            // The handle sits 88 units from the centre times the object's Scale. For example,
            // Scale 0.5 puts it at 44.
            m = 88;
            Single objectScale = _mapObjectsList[m_RotatingObject].Scale;
            m = m * objectScale;
            Vector3 coor = new Vector3(center.X + (float)(m * Math.Cos(a)), center.Y + (float)(m * Math.Sin(a)), z_cursor);
            Point cursorPoint = Space2Point(coor);
            // Overwriting CurrentMouseLocation snaps the cursor onto the handle circle at the new
            // angle.
            CurrentMouseLocation = cursorPoint;
            m_ObjectHover = _mapObjectsList[m_RotatingObject];
        }
        /// <summary>
        /// Rebuilds the control after the device could not be reset: stops the loop, clears and
        /// destroys the instance, reinitialises on MainHandleControl, reloads data and restores the
        /// camera.
        /// </summary>
        private void ManageDeviceNotReset()
        {
            _timerLoop.Stop();
            ClearAll();
            DestroyCurrentInstance();
            InitializeAll(MainHandleControl);

            // The camera translation is held here so ZoomTo can move back to it after reloading.
            float xk = this.xTrasl;
            float yk = this.yTrasl;
            float zk = this.zTrasl;

            // Only DWG CAD content is reloaded from m_Stream. Other file types are not passed back
            // to set_Data here.
            if (m_FileType == FileType.DwgCad)
            {
                this.set_Data(m_Stream);
            }
            // The suspend label stays visible while DeviceReinitalizated handlers run and the zoom
            // is restored.
            lblSuspendRender.Show();
            DeviceReinitalizated?.Invoke(this);

            ZoomTo(new Vector3(xk, yk, zk), new Vector3());
            lblSuspendRender.Hide();
            // Rendering resumes only after the camera is back in place.
            ResumeRefresh();
        }
    }
}
