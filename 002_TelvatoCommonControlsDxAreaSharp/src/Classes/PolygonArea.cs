/*
 * Models an editable polygon zone drawn with SharpDX sprites on a Direct3D 9 area, with nodes
 * stored in map coordinates. While editing, ManageMouseMove moves a cursor ghost node and snaps it
 * to nearby nodes, and AddNode appends nodes until a click on the first node closes the outline.
 * Close calls CreateShape, which renders the fill into a 512-pixel square bitmap texture. Each
 * Draw then stretches that texture over the screen bounds, draws the edges, midpoint virtual nodes
 * and node handles, and rebuilds the screen-space path that Contains uses for hit tests. CopyNodes
 * must run before ManageMove, because moves are applied from that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Keys = System.Windows.Forms.Keys;
using Timer = System.Windows.Forms.Timer;
using Point = SharpDX.Point;
using Size2F = SharpDX.Size2F;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using Matrix = SharpDX.Matrix;
using RectangleF = SharpDX.RectangleF;
using FillMode = System.Drawing.Drawing2D.FillMode;

using System.Windows;
using System.Linq;
using System.Xml.Linq;
using System.Xml;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// Serializable polygon area whose outline is the ordered node list, closed from the last node
    /// back to the first.
    /// </summary>
    [Serializable]
    public class PolygonArea : GenericObject
    {
        /// <summary>
        /// One vertex. CenterPoint is in map space. CenterPoint2d, Bounds2d and Transform2d are
        /// screen values that Draw fills each frame. The same type also serves as an edge-midpoint
        /// virtual node and as the cursor ghost node.
        /// </summary>
        public class PolygonNode
        {
            /// <summary>
            /// DrawLineFrom2Points sets this on virtual nodes whose edge is under 50 pixels long;
            /// such nodes are neither drawn nor used for insertion.
            /// </summary>
            public bool GhostPoint { get; set; } = false;
            public Vector3 CenterPoint { get; set; }
            public RectangleF Bounds { get; set; }
            /// <summary>
            /// Screen hit box: 16x16 around a real node, 20x20 (16x16 with Control held) around a
            /// virtual node.
            /// </summary>
            public RectangleF Bounds2d { get; set; }
            public bool Hover { get; set; }
            /// <summary>
            /// Sprite transform that scales the 16-pixel circle texture and centres it on
            /// CenterPoint2d.
            /// </summary>
            public Matrix Transform2d { get; set; }
            public bool Selected { get; set; } = false;
            public bool Dragging { get; set; } = false;
            public Point CenterPoint2d { get; set; }

            public PolygonNode()
            {
            }

            /// <summary>
            /// Screen-pixel test, so it is only meaningful after a Draw has set Bounds2d.
            /// </summary>
            public bool Contains(Point point)
            {
                return Bounds2d.Contains(point);
            }
        }

        /// <summary>
        /// Vertices in outline order. Edge i runs from node i to node i+1, plus a closing edge once
        /// editing ends.
        /// </summary>
        private List<PolygonNode> _nodes;
        /// <summary>
        /// Position snapshot taken by CopyNodes. ManageMove reads it by index, so it must have as
        /// many entries as _nodes.
        /// </summary>
        private List<PolygonNode> _nodesCopy;
        /// <summary>
        /// Rebuilt on every Draw, one entry per drawn edge in drawing order. Index i is the
        /// midpoint of edge i, which ManageMouseDown uses as the insert position.
        /// </summary>
        private List<PolygonNode> _virtualNodes;
        /// <summary>
        /// 50 ms timer that rebuilds the fill texture while nodes are being dragged;
        /// ManageMouseDown starts it and ManageMouseUp stops it.
        /// </summary>
        private Timer _tResize;
        private FillMode _fillMode;
        private bool _controlPointsVisible = false;
        /// <summary>
        /// Factors from the map-space bounding box to the square bitmap. Draw divides by them to
        /// map the bitmap back to screen size.
        /// </summary>
        private Size2F _scaleShape;
        private Texture _shapeTexture;
        private Vector3 _shapeOffset;
        private Vector3 _shapePosition;
        /// <summary>
        /// Map-space bounding box of the nodes, moved to the origin.
        /// </summary>
        private RectangleF _shapeOriginalRect;
        /// <summary>
        /// Screen-space outline, recreated every Draw; Contains tests the cursor against it.
        /// </summary>
        private GraphicsPath _shapeGp = null;
        /// <summary>
        /// Follows the cursor while editing so a rubber-band line can be drawn from the last node.
        /// </summary>
        private PolygonNode _ghostNode;
        /// <summary>
        /// Node within snap distance of the cursor. ManageMouseMove sets it and AddNode reads it.
        /// </summary>
        private PolygonNode _nearestNode;
        /// <summary>
        /// Side length in pixels of the bitmap the fill is rendered into.
        /// </summary>
        private int _squareShapeSize = 512;
        /// <summary>
        /// Snap radius in screen pixels.
        /// </summary>
        private double _nodeSnapDistance = 20;
        /// <summary>
        /// True while the cursor snaps to a node at the first node's position, so the next click
        /// would close the outline.
        /// </summary>
        public bool Closing;
        public bool Closed { get; set; }

        /// <summary>
        /// Creates an instance of the polygon.
        /// </summary>
        /// <param name="dxArea">Link to a parent DxArea object</param>
        public PolygonArea(dxArea dxArea)
        {
            // set shared device
            if (dxArea != null)
            {
                // The device is taken only when a container is given; the lines below still read
                // the container.
                device = dxArea.getDevice();
            }
            
            CanShowFocusRect = true;
            ContainerDxArea = dxArea;
            ObjectType = dxArea.ObjectType.SensorGroupArea;
            // The area starts empty and in editing mode, ready for AddNode clicks.
            _nodes = new List<PolygonNode>();
            Closed = false;
            EditModeArea = true;
            Description = "";
            Opacity = 80;

            // The timer is configured here but not started.
            _tResize = new Timer();
            _tResize.Interval = 50;
            _tResize.Tick += _tResize_Tick;

            InitTexture();
            InitFont();
        }

        /// <summary>
        /// This constructor leaves the node list, timer and container unset. ParseXml creates the
        /// node list, and CreateShape and Draw return early while ContainerDxArea is null.
        /// </summary>
        public PolygonArea() : base()
        {
            ObjectType = dxArea.ObjectType.SensorGroupArea;
        }

        /// <summary>
        /// Creates the texture object
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
        }

        /// <summary>
        /// Rebuilds the fill about every 50 ms, so the texture follows a dragged node.
        /// </summary>
        private void _tResize_Tick(object sender, EventArgs e)
        {
            CreateShape();
        }

        /// <summary>
        /// Only positions are copied into new node objects. ManageMouseDown calls this again after
        /// inserting a node, keeping the copy's indices in step with _nodes.
        /// </summary>
        public void CopyNodes()
        {
            _nodesCopy = new List<PolygonNode>();
            foreach (PolygonNode node in _nodes)
            {
                _nodesCopy.Add(new PolygonNode()
                {
                    CenterPoint = node.CenterPoint
                });
            }
        }

        /// <summary>
        /// Returns the stored list itself, which is null until CopyNodes has run.
        /// </summary>
        public List<PolygonNode> GetNodesCopy()
        {
            return _nodesCopy;
        }

        /// <summary>
        /// Clearing the area's hover also clears each node's hover. Otherwise a stale hovered node
        /// would stay orange, and ManageDelete could remove it.
        /// </summary>
        public override bool Hover
        {
            get => base.Hover;
            set 
            {
                base.Hover = value;
                if (!value)
                {
                    foreach (PolygonNode node in _nodes)
                    {
                        node.Hover = false;
                    }
                }
            }
        }

        /// <summary>
        /// Design mode makes the node handles visible and draggable.
        /// </summary>
        public override void StartDesignMode()
        {
            base.StartDesignMode();
            ShowControlPoints();         
        }

        /// <summary>
        /// If the same point arrives twice in a row, the second add is ignored so a double click
        /// does not make a duplicate node; in that case, and when the click closes the zone, the
        /// method returns null.
        /// </summary>
        public PolygonNode AddNode(Vector3 centerPoint)
        {
            // preventing doubleclick
            if (_nodes.Count != 0)
            {
                // Exact Vector3 equality: only a click at precisely the same map position is
                // treated as a repeat.
                if (_nodes.Last().CenterPoint == centerPoint)
                {
                    return null;
                }
            }

            Editing = true;
            
            // draving line helper - ghost node
            PolygonNode gNode = null;
            // Without a snap target, the node goes where the click landed. With one, the new node
            // copies the snapped node's position.
            if (_nearestNode == null)
            {
                gNode = new PolygonNode()
                {
                    CenterPoint = centerPoint
                };
            }
            else
            {
                gNode = new PolygonNode()
                {
                    CenterPoint = _nearestNode.CenterPoint
                };

                // Snapping to the first node tries to close. Close does nothing below three nodes;
                // then the first node's position is appended as an ordinary node. For example,
                // with nodes A and B, a click near A adds a third node at A.
                PolygonNode firstNode = _nodes.FirstOrDefault();
                if (firstNode != null && gNode.CenterPoint == firstNode.CenterPoint)
                {
                    Close();
                    // The first node already ends the outline, so it is not added again.
                    if (Closed)
                    {
                        // Tells the container that the finished area has been added.
                        ContainerDxArea.RaiseItemAdded(this, dxArea.ObjectType.SensorGroupArea);
                        return null;
                    }
                }
            }

            _nodes.Add(gNode);
            return gNode;            
        }

        public List<PolygonNode> GetNodes()
        {
            return _nodes;
        }

        public void Close()
        {
            // A closed outline needs at least three nodes. With fewer, the area stays in editing
            // mode.
            if (_nodes.Count < 3)
            {
                return;
            }

            Editing = false;
            Closed = true;
            CreateShape();
        }

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                // Deselecting hides the node handles; selecting again does not show them.
                base.Selected = value;
                if (!value)
                {
                    _controlPointsVisible = false;
                }
            }
        }

        public FillMode FillMode
        {
            get => _fillMode;
            set
            {
                // A new fill rule is applied at once by re-rendering the texture, if the shape can
                // be built.
                _fillMode = value;
                CreateShape();
            }
        }

        public void ShowControlPoints()
        {
            _controlPointsVisible = true;
        }

        /// <summary>
        /// Renders the fill in map coordinates relative to the bounding box. The box is scaled
        /// unevenly so it fills the square bitmap. For example, a box 1024 by 256 map units gets a
        /// scale of 0.5 by 2 for a 512-pixel side.
        /// </summary>
        private void CreateShape()
        {
            if (ContainerDxArea == null)
            {
                return;
            }

            // With fewer than three nodes no texture is built, and any previous texture is kept.
            if (_nodes.Count < 3)
            {
                return;
            }

            List<float> xs = new List<float>();
            List<float> ys = new List<float>();
            foreach (PolygonNode controlPoint in _nodes)
            {
                xs.Add(controlPoint.CenterPoint.X);
                ys.Add(controlPoint.CenterPoint.Y);
            }

            float minX = xs.Min();
            float maxX = xs.Max();
            float minY = ys.Min();
            float maxY = ys.Max();



            _shapeOffset = new Vector3(minX, minY, 0);
            _shapeOriginalRect = new RectangleF(0,0, maxX-minX, maxY-minY);
            // If all nodes share an X or a Y, that extent is zero and float division yields
            // infinity.
            _scaleShape = new Size2F(_squareShapeSize / _shapeOriginalRect.Width, _squareShapeSize / _shapeOriginalRect.Height);

            // create polygon shape object which will be used allways for checking point if is inside
            GraphicsPath gp = new GraphicsPath();
            int count = _nodes.Count;
            // Adds edges from node i to node i+1 only; CloseAllFigures then adds the closing edge
            // from the last node to the first.
            for (int i = 0; i < count - 1; i++)
            {
                PolygonNode node = _nodes[i];
                PolygonNode nextNode = _nodes[i + 1];

                SharpDX.Vector2 nodePoint = ContainerDxArea.Space2PointF(node.CenterPoint);
                SharpDX.Vector2 nextPoint = ContainerDxArea.Space2PointF(nextNode.CenterPoint);

                // procenta polohy = v aktualnom zoomovani okna
                // hodnoty aktualnej polohy
                nodePoint = new SharpDX.Vector2(node.CenterPoint.X - minX, node.CenterPoint.Y - minY);
                nextPoint = new SharpDX.Vector2(nextNode.CenterPoint.X - minX, nextNode.CenterPoint.Y - minY);

                gp.AddLine(nodePoint.X, nodePoint.Y, nextPoint.X, nextPoint.Y);
            }
            gp.CloseAllFigures();

            // get texture shape
            Bitmap bmp = new Bitmap(_squareShapeSize, _squareShapeSize);
            Graphics g = Graphics.FromImage(bmp);
            g.ScaleTransform(_scaleShape.Width, _scaleShape.Height);

            using (var fillBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(200, System.Drawing.Color.White)))
            {
                gp.FillMode = _fillMode;
                g.FillPath(fillBrush, gp);
            }

            // The old texture is released before it is replaced, so repeated rebuilds during a
            // drag do not pile up textures.
            if (_shapeTexture != null && !_shapeTexture.IsDisposed)
            {
                _shapeTexture.Dispose();
            }
            _shapeTexture = dxArea.Bitmap2Texture(bmp, ContainerDxArea.getDevice());
           
            // The GDI+ objects are only needed to produce the texture and are released once it is
            // made.
            g.Dispose();
            bmp.Dispose();
            gp.Dispose();
        }

        public override void Draw()
        {
            if (ContainerDxArea == null)
            {
                return;
            }

            // An area that has left editing with fewer than three nodes removes itself from the
            // container and draws nothing.
            if (!Editing && _nodes.Count < 3)
            {
                ContainerDxArea.RaiseItemDeleted(this);
                ContainerDxArea.DeleteItem(this);
                return;
            }

            // An area that stopped editing without being closed is closed here, which also builds
            // its texture.
            if (!Editing && !Closed)
            {
                Close();
            }

            base.Draw();

            Point nodePoint, nextPoint;

            Sprite sprite = ContainerDxArea.StaticSprite;
            // The sprite draws with the device's current render state.
            sprite.Begin(SpriteFlags.DoNotModifyRenderState);

            // The screen path is rebuilt every frame because zoom and pan change every node's
            // Space2Point result.
            if (_shapeGp != null)
            {
                _shapeGp.Dispose();
            }

            _shapeGp = new GraphicsPath();
            _shapeGp.FillMode = _fillMode;
            float scale;
            for (int i = 0; i < _nodes.Count; i++)
            {
                PolygonNode node = _nodes[i];
                PolygonNode nextNode ;
                if (i < _nodes.Count - 1)
                {
                    nextNode = _nodes[i+1];
                }
                else
                {
                    nextNode = null;
                }
                
                scale = 0.5f;

                // draw point
                nodePoint = ContainerDxArea.Space2Point(node.CenterPoint);
                // Scales the 16-pixel circle by 0.5 to 8 pixels, shifts it by -4 so it is centred,
                // then moves it to the node. A node at (100,50) draws over x 96 to 104.
                node.Transform2d = Matrix.Scaling(scale, scale, 1) * Matrix.Translation(-8 * scale, -8 * scale, 0) * Matrix.Translation(new Vector3((float)nodePoint.X, (float)nodePoint.Y, 0));
                node.CenterPoint2d = nodePoint;
                // The hit box is 16x16, larger than the 8-pixel circle drawn, so grabbing is
                // easier.
                node.Bounds2d = new RectangleF(nodePoint.X-8, nodePoint.Y-8, 16, 16);

                if ( nextNode != null)
                {
                    nextPoint = ContainerDxArea.Space2Point(nextNode.CenterPoint);
                }
                else
                {
                    nextPoint = new Point();
                }

                // create polygon shape object which will be used allways for checking point if is inside
                if (i < _nodes.Count - 1 && nextNode != null)
                {
                    // On the final node, CloseFigure below joins the path back to the first node.
                    _shapeGp.AddLine(nodePoint.X, nodePoint.Y, nextPoint.X, nextPoint.Y);

                    
                }
                else
                {
                    _shapeGp.CloseFigure();
                }
            }
            // The screen bounds of the path set the area's Bounds2D and Size. _shapePosition is
            // the top-left corner in map space.
            System.Drawing.RectangleF r = _shapeGp.GetBounds();
            Bounds2D = new RectangleF(r.X, r.Y, r.Width, r.Height);
            Size = Bounds2D.Size;
            _shapePosition = ContainerDxArea.Point2Space(new Point((int)this.Bounds2D.X, (int)this.Bounds2D.Y));

            // tu sa to vsetko nakresli
            if (_shapeTexture != null && !Editing)
            {
                Point shapeTopLeft = ContainerDxArea.Space2Point(new Vector3(_shapePosition.X, _shapePosition.Y,0) );
                Point originPoint = ContainerDxArea.Space2Point(new Vector3(0,0,0));
                Point extentPoint = ContainerDxArea.Space2Point(new Vector3(_shapeOriginalRect.Width, _shapeOriginalRect.Height, 0));
                // size is the screen span of the map-space bounding box at the current zoom.
                Size2F size = new Size2F(extentPoint.X-originPoint.X, extentPoint.Y-originPoint.Y);

                float sx = size.Width / _shapeOriginalRect.Width;
                float sy = size.Height / _shapeOriginalRect.Height;

                // sx/_scaleShape maps the bitmap back to screen pixels. With a 1024-unit-wide box
                // at 0.5 pixels per unit, sx is 0.5 and _scaleShape.Width is 0.5, so the 512-pixel
                // bitmap draws 512 pixels wide.
                sprite.Transform = Matrix.Scaling(sx / _scaleShape.Width, sy / _scaleShape.Height, 1) * Matrix.Translation(shapeTopLeft.X, shapeTopLeft.Y + this.Bounds2D.Height, 0);
                
                // In run mode the fill is tinted with BaseColor; in other modes it is white.
                if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    sprite.Draw(_shapeTexture, myGraphics.getBGRA(Opacity, BaseColor));
                }
                else
                {
                    sprite.Draw(_shapeTexture, myGraphics.getBGRA(Opacity, SharpDX.Color.White));
                }
                
                // When hovered, the texture is drawn a second time over itself, which strengthens
                // the fill.
                if (Hover)
                {
                    if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                    {
                        sprite.Draw(_shapeTexture, myGraphics.getBGRA(Opacity, BaseColor));
                    }
                    else
                    {
                        sprite.Draw(_shapeTexture, myGraphics.getBGRA(Opacity, SharpDX.Color.White));
                    }
                }

                // Pulse is sin(pi * phase), and alpha runs opposite to it. A phase of 0 gives
                // alpha 255, and a phase of 0.5 gives pulse 1 and alpha 0. The halo falls back to
                // BaseColor when HaloColor is fully transparent.
                if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode && Animated == true) {
                    float phase = GetAnimation1();
                    float pulse = (float)Math.Sin(Math.PI * phase);
                    int alpha = 255 - Convert.ToInt32(255 * pulse);

                    System.Drawing.Color clr;
                    if (HaloColor.A == 0) {
                        clr = BaseColor;
                    } else {
                        clr = HaloColor;
                    }
                    sprite.Draw(_shapeTexture, myGraphics.getBGRA(alpha, clr));
                }

                // The zone's center point is recomputed from the screen bounds each frame, in map
                // coordinates like its nodes, for ToXml.
                Point pp = new Point(Convert.ToInt32(Bounds2D.Left + (Bounds2D.Width / 2)), Convert.ToInt32(Bounds2D.Top + (Bounds2D.Height / 2)));
                // Stored in CenterPoint for ToXml.
                CenterPoint = ContainerDxArea.Point2Space(pp);



                
            }

            // draw bond
            _virtualNodes = new List<PolygonNode>();
            for (int i = 0; i < _nodes.Count - 1; i++)
            {

                Point pointA = _nodes[i].CenterPoint2d;
                Point pointB = _nodes[i + 1].CenterPoint2d;
                
                DrawLineFrom2Points(sprite, pointA, pointB);
            }

            // The closing edge from the last node to the first is drawn only once editing has
            // ended.
            if (!Editing && _nodes.Count > 2)
            {
                Point pointA = _nodes.First().CenterPoint2d;
                Point pointB = _nodes.Last().CenterPoint2d;

                DrawLineFrom2Points(sprite, pointA, pointB);
            }


            //ghostNode
            if (_ghostNode != null && Editing)
            {
                PolygonNode lastPoint = _nodes.LastOrDefault();
                if (lastPoint != null)
                {
                    DrawLineFrom2Points(sprite, lastPoint.CenterPoint2d, _ghostNode.CenterPoint2d);
                }                
            }

            // draw virtual node            
            for (int i = 0; i < _virtualNodes.Count; i++)
            {
                PolygonNode virtualNode = _virtualNodes[i];
                // Holding Control enlarges the midpoints from 0.2 to 0.5 scale to show that a
                // click will insert a node there.
                if ((ContainerDxArea.GetModifierKeys() & Keys.Control) == Keys.Control)
                {
                    scale = 0.5f;
                }
                else
                {
                    scale = 0.2f;
                }
                nodePoint = virtualNode.CenterPoint2d;
                virtualNode.Transform2d = Matrix.Scaling(scale, scale, 1) * Matrix.Translation(-8 * scale, -8 * scale, 0) * Matrix.Translation(new Vector3((float)nodePoint.X, (float)nodePoint.Y, 0));
                virtualNode.CenterPoint2d = nodePoint;
                // This replaces the 20x20 box set in DrawLineFrom2Points with 16x16.
                virtualNode.Bounds2d = new RectangleF(nodePoint.X - 8, nodePoint.Y - 8, 16, 16);
            }

            // draw control node
            if (Editing || _controlPointsVisible)
            {
                foreach (PolygonNode cPoint in _nodes)
                {
                    sprite.Transform = cPoint.Transform2d;
                    // Handle colour shows state: red while dragged, orange when hovered, white
                    // otherwise.
                    if (cPoint.Dragging)
                    {
                        sprite.Draw(ContainerDxArea.TexturesManager.getTexture("Circle16"), SharpDX.Color.Red);
                    }
                    else if (cPoint.Hover)
                    {
                        sprite.Draw(ContainerDxArea.TexturesManager.getTexture("Circle16"), SharpDX.Color.Orange);
                    }
                    else
                    {
                        sprite.Draw(ContainerDxArea.TexturesManager.getTexture("Circle16"), SharpDX.Color.White);
                    }
                }
            }

            if (Editing || _controlPointsVisible)
            {
                // Midpoint handles appear only while the area is hovered, and short edges are
                // skipped.
                if (Hover)
                {
                    foreach (PolygonNode VNode in _virtualNodes)
                    {
                        if (!VNode.GhostPoint)
                        {
                            sprite.Transform = VNode.Transform2d;
                            if ((ContainerDxArea.GetModifierKeys() & Keys.Control) == Keys.Control)
                            {
                                sprite.Draw(ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(200, SharpDX.Color.Green));
                            }
                            else
                            {
                                sprite.Draw(ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(100, SharpDX.Color.White));
                            }
                        }
                    }
                }
            }


            



            // Height of the warning icon, so the hover caption is pushed below it.
            int warningOffsetY = 0;
            // Check and draw warning sign if has warning
            if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
            {
                if (ShowWarning && ErrorTexture!=null )
                {
                    SharpDX.Rectangle rectangle = default(SharpDX.Rectangle);
                    rectangle = new SharpDX.Rectangle(rectangle.X, rectangle.Y, ErrorTexture.GetLevelDescription(0).Width, ErrorTexture.GetLevelDescription(0).Height);
                    // Centres the icon on the centre of Bounds2D.
                    rectangle.Offset(Convert.ToInt32(this.Bounds2D.Left + (this.Bounds2D.Right - this.Bounds2D.Left) / 2 - (rectangle.Width / 2)), Convert.ToInt32(this.Bounds2D.Top + (this.Bounds2D.Bottom - this.Bounds2D.Top) / 2 - (rectangle.Height / 2)));
                    sprite.Transform = Matrix.Translation(rectangle.Left, rectangle.Top, 0);
                    sprite.Draw(ErrorTexture, myGraphics.getBGRA(System.Drawing.Color.White));
                    warningOffsetY = ErrorTexture.GetLevelDescription(0).Height - 5;
                }
            }

            // If used description and hovering mouse, draw the caption on the position of the center of the
            if (!this.AlwaysShowDescription && Hover && (Description != null) && (Description != ""))
            {
                SharpDX.Direct3D9.Font font = new SharpDX.Direct3D9.Font(device, new System.Drawing.Font("Arial", 8));
                SharpDX.Rectangle fontRect = font.MeasureText(sprite, Description, SharpDX.Direct3D9.FontDrawFlags.VerticalCenter);
                int width_OfString = Math.Abs(fontRect.Width);
                fontRect.Offset(Convert.ToInt32(this.Bounds2D.Left + (this.Bounds2D.Right - this.Bounds2D.Left) / 2 - (width_OfString / 2)), Convert.ToInt32(this.Bounds2D.Top + ((this.Bounds2D.Bottom - this.Bounds2D.Top) / 2 + (warningOffsetY))));
                sprite.Transform = Matrix.Identity;
                font.DrawText(sprite, Description, fontRect, SharpDX.Direct3D9.FontDrawFlags.VerticalCenter, SharpDX.Color.White);
                font.Dispose();
            }

            DrawDescription();

            sprite.End();
        }

        /// <summary>
        /// Draws an edge as a one-pixel texture stretched to the edge length and 3 pixels high,
        /// rotated around the midpoint. The endpoints are ordered left to right, so asin gives an
        /// angle between -90 and 90 degrees.
        /// </summary>
        private void DrawLineFrom2Points(Sprite sprite, Point pointA, Point pointB)
        {
            Point left;
            Point right;
            if (pointA.X < pointB.X)
            {
                left = pointA;
                right = pointB;
            }
            else
            {
                left = pointB;
                right = pointA;
            }

            // Midpoint with integer division. A(0,0) and B(30,40) give p = (15,20), q = 50 and an
            // angle of asin(0.8), about 0.93 rad. When the points coincide, q is 0 and the angle
            // is NaN.
            Point p = new Point(left.X + (right.X - left.X) / 2, left.Y - (left.Y - right.Y) / 2);
            float angle;
            var q = (float)Math.Sqrt(Math.Pow(left.X - right.X, 2) + Math.Pow(left.Y - right.Y, 2));
            angle = (float)Math.Asin((right.Y - left.Y) / q);
            float h = 3;
            sprite.Transform = Matrix.Scaling(q, h, 1) * Matrix.Translation(-q / 2, -h / 2, 0) * Matrix.RotationZ(angle) * Matrix.Translation(new Vector3((float)p.X, (float)p.Y, 0));


            if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
            {
                sprite.Draw(ContainerDxArea.TexturesManager.getTexture("WhitePixel"), myGraphics.getBGRA(Opacity, BaseColor));
            }
            else
            {
                sprite.Draw(ContainerDxArea.TexturesManager.getTexture("WhitePixel"), myGraphics.getBGRA(Opacity, SharpDX.Color.White));
            }

            // virtual node
            PolygonNode vNode = new PolygonNode();
            vNode.CenterPoint2d = p;
            vNode.Bounds2d = new RectangleF(p.X - 10, p.Y - 10, 20, 20);

            if (q < 50)
            {
                vNode.GhostPoint = true;
            }
            else
            {
                vNode.GhostPoint = false;
            }

            // Before the first Draw the list does not exist, so the midpoint is not kept.
            if (_virtualNodes != null)
            {
                _virtualNodes.Add(vNode);
            }
        }
        /// <summary>
        /// Positions come from the CopyNodes snapshot minus moveVector, not from the current
        /// positions, so repeated calls do not add up.
        /// </summary>
        public override void ManageMove(Vector3 moveVector)
        {
            if (_nodes.Where(o => o.Dragging).Count() == 0)
            {
                for (int i = 0; i < _nodes.Count; i++)
                {
                    // With nothing dragged, every node shifts and the whole polygon moves.
                    GetNodes()[i].CenterPoint = GetNodesCopy()[i].CenterPoint - moveVector;
                }
            }
            else if (_controlPointsVisible)
            {
                // With a node dragged, only dragged nodes move, and only while handles are
                // visible; otherwise nothing moves.
                for (int i = 0; i < _nodes.Count; i++)
                {
                    if (GetNodes()[i].Dragging)
                    {
                        GetNodes()[i].CenterPoint = GetNodesCopy()[i].CenterPoint - moveVector;
                    }

                }
            }
        }

        /// <summary>
        /// Only while editing: this tracks the cursor, finds the nearest node by screen distance
        /// and snaps within 20 pixels. A node at (100,100) and a cursor at (110,112) are about 15.6
        /// apart, so the cursor snaps.
        /// </summary>
        public override void ManageMouseMove(Point p)
        {
            base.ManageMouseMove(p);

            if (Editing)
            {
                if (_ghostNode == null)
                {
                    _ghostNode = new PolygonNode();
                }

                _ghostNode.CenterPoint2d = p;

                // snap
                double minDist = float.MaxValue;
                float dx, dy;
                PolygonNode nearestNode = null;
                foreach (PolygonNode node in _nodes)
                {
                    dx = node.CenterPoint2d.X - p.X;
                    dy = node.CenterPoint2d.Y - p.Y;
                    double distance = Math.Sqrt(dx * dx + dy * dy);

                    if (distance < minDist)
                    {
                        minDist = distance;
                        nearestNode = node;
                    }
                }

                // Moving away from every node clears the snap target, so AddNode places the next
                // node at the click.
                if (nearestNode != null)
                {
                    if (minDist < _nodeSnapDistance)
                    {
                        _nearestNode = nearestNode;
                        p = _nearestNode.CenterPoint2d;
                        _ghostNode.CenterPoint2d = p;

                    }
                    else
                    {
                        _nearestNode = null;
                    }
                }

                // show closing 
                PolygonNode firstNode = _nodes.FirstOrDefault();
                if (firstNode != null && _nearestNode != null)
                {
                    // Positions are compared, not references, so any node at the first node's
                    // position also signals closing.
                    if (_nearestNode.CenterPoint == firstNode.CenterPoint)
                    {
                        Closing = true;
                    }
                    else
                    {
                        Closing = false;
                    }
                }
                else
                {
                    Closing = false;
                }
            }
            else
            {
                // Outside editing, all helper state is cleared so no stale snap reaches AddNode.
                _ghostNode = null;
                _nearestNode = null;
                Closing = false;
            }
        }

        /// <summary>
        /// Works only with handles visible. Each real node's Dragging is set by the hit test, so a
        /// click away from all nodes clears dragging.
        /// </summary>
        public override void ManageMouseDown(Point p)
        {
            if (_controlPointsVisible)
            {
                foreach (PolygonNode node in _nodes)
                {
                    if (!node.GhostPoint)
                    {
                        node.Dragging = node.Contains(p);
                    }

                }

                //virtual node
                if ((ContainerDxArea.GetModifierKeys() & Keys.Control) == Keys.Control)
                {
                    foreach (PolygonNode node in _virtualNodes)
                    {
                        if (!node.GhostPoint)
                        {
                            if (node.Contains(p))
                            {

                                PolygonNode newNode = new PolygonNode();
                                newNode.CenterPoint = ContainerDxArea.Point2Space(node.CenterPoint2d);
                                newNode.Dragging = true;
                                // adding to process of moving
                                _nodes.Insert(_virtualNodes.IndexOf(node) + 1, newNode);
                                // The snapshot is refreshed so ManageMove indexes the enlarged
                                // list correctly.
                                CopyNodes();
                            }
                        }
                    }
                }

                // start to moving objects if contains some points
                if (_nodes.Where(o => o.Dragging).Count() > 0)
                {
                    _tResize.Start();
                }
                else
                {
                    _tResize.Stop();
                }
            }
        }

        public override bool ManageDelete()
        {
            // Hover flags set by Contains choose the node to remove; the texture is rebuilt
            // afterwards. Dropping below three nodes keeps the old texture, and Draw deletes the
            // area once editing has ended.
            PolygonNode selectedNode = _nodes.Where(O => O.Hover).FirstOrDefault();
            if (selectedNode != null)
            {
                _nodes.Remove(selectedNode);
                CreateShape();
                return true;
            }
            else if (Editing)
            {
                // While editing with no hovered node, the whole area is removed from the
                // container's list.
                ContainerDxArea.GetObjectList().Remove(this);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void ManageMouseUp(Point p)
        {
            base.ManageMouseUp(p);

            // Ends every drag; the texture keeps the last timer rebuild.
            _tResize.Stop();

            foreach (PolygonNode node in _nodes)
            {
                node.Dragging = false;
            }
        }

        /// <summary>
        /// Returns false before the first Draw and while editing. As a side effect it sets Hover on
        /// nodes and midpoints, which ManageDelete and Draw rely on.
        /// </summary>
        public bool Contains(Point p)
        {
            if (_shapeGp == null)
            {
                return false;
            }

            if (Editing)
            {
                return false;
            }

            foreach (PolygonNode node in _nodes)
            {
                if (node.Bounds2d.Contains(p))
                {
                    node.Hover = true;
                }
                else
                {
                    node.Hover = false;
                }
            }

            foreach (PolygonNode node in _virtualNodes)
            {
                if (node.Bounds2d.Contains(p))
                {
                    node.Hover = true;
                }
                else
                {
                    node.Hover = false;
                }
            }

            // A hit on a node or midpoint box counts even when it lies outside the fill.
            if (_nodes.Where(o => o.Hover).Count() != 0)
            {
                return true;
            }
            else if (_virtualNodes.Where(o => o.Hover).Count() != 0)
            {
                return true;
            }

            // Uses the path's fill mode, matching the fill drawn.
            return _shapeGp.IsVisible(new System.Drawing.Point(p.X, p.Y));
        }

        /// <summary>
        /// Equal when both have the same node positions in the same order. The same outline
        /// starting at another vertex is not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is PolygonArea))
            {
                return false;
            }

            PolygonArea pol = (PolygonArea)obj;

            // if dit change nodes clunt change
            if (pol.GetNodes().Count != this.GetNodes().Count)
            {
                return false;
            }

            for (int i = 0; i < this.GetNodes().Count; i++)
            {
                if (this.GetNodes()[i].CenterPoint != pol.GetNodes()[i].CenterPoint)
                {
                    return false;
                }
            }

            return true;
        }


        

        #region Funkcie pre GenericObject - Zabezpecuje includovanie v XML

        /// <summary>
        /// Creates configuration string for storing in the xml document
        /// </summary>
        /// <returns>xml configuration string</returns>
        public override string ToXml()
        {
            XDocument xDoc = new XDocument();
            xDoc.Add(new XElement("Polygon"));

            XElement aspect = new XElement("Aspect");
            aspect.Add(new XAttribute("Description", Description));

            xDoc.Root.Add(aspect);

            //point
            aspect.Add(new XElement("CenterPoint"));
            aspect.Element("CenterPoint").Add(new XAttribute("X", System.Xml.XmlConvert.ToString(CenterPoint.X)));
            aspect.Element("CenterPoint").Add(new XAttribute("Y", System.Xml.XmlConvert.ToString(CenterPoint.Y)));

            XElement ctrlPoints = new XElement("Nodes");
            xDoc.Root.Add(ctrlPoints);

            foreach (PolygonNode c in _nodes)
            {
                XElement cPoint = new XElement("Node");
                cPoint.Add(new XAttribute("X", System.Xml.XmlConvert.ToString(c.CenterPoint.X)));
                cPoint.Add(new XAttribute("Y", System.Xml.XmlConvert.ToString(c.CenterPoint.Y)));
                ctrlPoints.Add(cPoint);
            }
            // CenterPoint is the value Draw last computed, or the one ParseXml read.
            return xDoc.ToString();
        }

        /// <summary>
        /// Parses configuration string to the object
        /// </summary>
        /// <param name="xml"></param>
        public override void ParseXml(string xml)
        {
            try
            {
                // Replaces the node list with the stored vertices at Z = 0, then reads Description
                // and CenterPoint, and closes the outline if it has at least three nodes.
                XDocument xDoc = XDocument.Parse(xml);

                XElement ctrlPoints = xDoc.Root.Element("Nodes");
                this._nodes = new List<PolygonNode>();
                if (ctrlPoints != null)
                {
                    foreach (XElement elm in ctrlPoints.Elements("Node"))
                    {
                        PolygonNode c = new PolygonNode();
                        c.CenterPoint = new Vector3(System.Xml.XmlConvert.ToSingle(elm.Attribute("X").Value), System.Xml.XmlConvert.ToSingle(elm.Attribute("Y").Value), 0);

                        this._nodes.Add(c);

                    }
                }

                //prepocitanie point
                XElement aspect = xDoc.Root.Element("Aspect");
                // A missing Aspect makes the CenterPoint read throw. The catch below swallows it
                // before Close runs, so the new nodes stay loaded but the area is not closed.
                if (aspect != null)
                {
                    //aspekty
                    this.Description = aspect.Attribute("Description").Value;
                }

                // point
                this.CenterPoint = new Vector3(
                    System.Xml.XmlConvert.ToSingle(aspect.Element("CenterPoint").Attribute("X").Value),
                    System.Xml.XmlConvert.ToSingle(aspect.Element("CenterPoint").Attribute("Y").Value),
                    0
                    );


                // Close is skipped below three nodes, leaving the area in editing mode.
                Close();
            }
            catch
            {
            }

        }

        #endregion

    }
}
