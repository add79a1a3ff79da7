/*
 * Models a perimeter track as a polyline of nodes, and draws each consecutive pair of nodes as a
 * textured sprite segment. PerimeterTrackObject owns the node list and turns it, sorted by
 * NodeIndex, into PerimeterSegment instances that each draw one line. While the track has no
 * single TerminalEnd node, Draw adds a temporary node at the mouse position, so the last segment
 * follows the cursor. Draw and CalculateCenterPoint both recompute CenterPoint, Size and Bounds2D
 * from the extremes of the nodes. ToXml and ParseXml round-trip only the node positions, indexes
 * and types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;
using System.Drawing;
using System.Linq;


namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable]
    public class PerimeterTrackObject : GenericObject, ISensorGroup
    {
        public int ID { get; set; }

        /// <summary>
        /// Stays null after the parameterless constructor until ParseXml creates it, which is why
        /// Nodes checks it for null.
        /// </summary>
        private List<PerimeterNodeObject> m_NodeList;

        public SharpDX.Vector3 CenterPointOriginal;

        public PerimeterTrackObject() { ObjectType = dxArea.ObjectType.PerimeterTrack; }

        public static string getObjectStringType()
        {
            return getObjectStringType(dxArea.ObjectType.PerimeterTrack);
        }

        public PerimeterTrackObject(Device device, dxArea dxArea) : base(device)
        {
            CanShowFocusRect = true;
            ContainerDxArea = dxArea;
            ObjectType = Telvato.CommonControls.DxAreaSharp.dxArea.ObjectType.PerimeterTrack;
            m_NodeList = new List<PerimeterNodeObject>();
            InitFont();
        }

        /// <summary>
        /// Hides rather than overrides the base member, so nodes are cleared only when the property
        /// is set through a PerimeterTrackObject reference. Deselecting the track deselects every
        /// node, but selecting it leaves the nodes unchanged.
        /// </summary>
        public new bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                if (!value)
                {
                    foreach (PerimeterNodeObject node in m_NodeList)
                    {
                        node.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as Selected: setting hover to false on the track also clears it on every
        /// node, while true leaves the nodes as they are.
        /// </summary>
        public new bool Hover
        {
            get => base.Hover;
            set
            {
                base.Hover = value;
                if (!value)
                {
                    foreach (PerimeterNodeObject node in m_NodeList)
                    {
                        node.Hover = false;
                    }
                }
            }
        }

        /// <summary>
        /// Editing ends up reflecting the type of the node added last: any node other than
        /// TerminalEnd leaves the track in editing, and a TerminalEnd closes it.
        /// </summary>
        public void AddNode(PerimeterNodeObject Node)
        {
            if (Node.NodeType != PerimeterNodeObject.PerimeterNodeType.TerminalEnd)
            {
                Editing = true;
            }
            else
            {
                Editing = false;
            }

            m_NodeList.Add(Node);
            Node.TrackParent = this;
        }

        public void ClearNodes()
        {
            m_NodeList.Clear();
        }

        /// <summary>
        /// Each new node carries over only the device, centre point, node type and ID, because
        /// those are the constructor arguments. AddNode re-links TrackParent to the copy and sets
        /// Editing from the last node copied.
        /// </summary>
        public PerimeterTrackObject CreaCopia()
        {
            PerimeterTrackObject copy = new PerimeterTrackObject(device, ContainerDxArea);
            for (int i = 0; i < m_NodeList.Count; i++)
            {
                copy.AddNode(new PerimeterNodeObject(m_NodeList[i].device, m_NodeList[i].CenterPoint, m_NodeList[i].NodeType, m_NodeList[i].ID));
            }
            return copy;
        }

        /// <summary>
        /// Returns a snapshot array, so callers cannot change the list through it. An empty array
        /// comes back while the list is still null.
        /// </summary>
        public PerimeterNodeObject[] Nodes
        {
            get
            {
                if (m_NodeList != null)
                    return m_NodeList.ToArray();
                return new PerimeterNodeObject[] { };
            }
        }

        public List<SensorData> SensorList { get; set; }

        /// <summary>
        /// A node position in screen pixels, with selection and hover flags for drawing. fromPoint
        /// sets Selected to false and leaves Hover at its default of false.
        /// </summary>
        public class SelectablePoint
        {
            public bool Selected { get; set; }
            public bool Hover { get; set; }
            public int X { get; set; }
            public int Y { get; set; }

            public static SelectablePoint fromPoint(SharpDX.Point p) { return new SelectablePoint { X = p.X, Y = p.Y, Selected = false }; }
            public static SelectablePoint fromPoint(System.Drawing.Point p) { return new SelectablePoint { X = p.X, Y = p.Y, Selected = false }; }

            public SharpDX.Point ToPoint() { return new SharpDX.Point(X, Y); }
            public SelectablePoint() { }
        }

        /// <summary>
        /// One drawable line between PointA and PointB. The track reference gives access to the
        /// container's sprite, textures, mode and colours.
        /// </summary>
        public class PerimeterSegment
        {
            private PerimeterTrackObject _track;

            public SelectablePoint PointA { get; set; }
            public SelectablePoint PointB { get; set; }

            public bool Selected { get; set; }

            public int Index { get; set; }

            public PerimeterSegment(PerimeterTrackObject track)
            {
                _track = track;
                PointA = null; PointB = null;
            }

            /// <summary>
            /// The offsets are subtracted from both endpoints after they are ordered. The whole
            /// draw runs inside a single Begin/End pair on the container's shared static sprite.
            /// </summary>
            public void Draw(float offsetX = 0, float offsetY = 0)
            {
                Sprite Manager = _track.ContainerDxArea.StaticSprite;
                int thickness = 4;
                float circlesScale = 0.5f;

                SelectablePoint start;
                SelectablePoint end;

                // Orders the endpoints so start has the smaller or equal X. Because of that, the
                // Asin angle below, in the range -pi/2 to pi/2, is enough to point the line from
                // start to end.
                if (PointA.X < PointB.X) { start = PointA; end = PointB; }
                else { start = PointB; end = PointA; }

                start = SelectablePoint.fromPoint(new SharpDX.Point((int)(start.X - offsetX), (int)(start.Y - offsetY)));
                end = SelectablePoint.fromPoint(new SharpDX.Point((int)(end.X - offsetX), (int)(end.Y - offsetY)));


                // Midpoint in integer pixels. For start (0,0) and end (30,40): X = 0 + 30/2 = 15
                // and Y = 0 - (0-40)/2 = 20.
                SharpDX.Point smallRecPoint = new SharpDX.Point(start.X + ((end.X - start.X) / 2), start.Y - ((start.Y - end.Y) / 2));

                float length = (float)Math.Sqrt(Math.Pow(start.X - end.X, 2) + Math.Pow(start.Y - end.Y, 2));

                Manager.Begin(SpriteFlags.AlphaBlend);

                // For the same example, the length is 50 and the angle is asin(40/50) ≈ 0.927 rad.
                // A positive dy rotates the line clockwise in screen space, where Y grows
                // downward.
                float recRadian = (float)Math.Asin((end.Y - start.Y) / (float)length);

              

                // The halo is drawn before the main line so that the line sits on top of it. A
                // HaloColor with zero alpha falls back to BaseColor.
                if (this._track.Animated && this._track.ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    System.Drawing.Color haloColor = this._track.HaloColor;
                    if (this._track.HaloColor.A == 0)
                    {
                        haloColor = this._track.BaseColor;
                    }
                    else
                    {
                        haloColor = this._track.HaloColor;
                    }

                    int haloAlpha = 255 - (int)(this._track.Opacity * _scale1);
                    float haloThickness = thickness * _scale1 * 25;
                    // A one-pixel texture is scaled to length × thickness, shifted so its centre
                    // is at the origin, rotated, then moved to the midpoint. The main line at the
                    // next step uses the same chain.
                    Manager.Transform = Matrix.Scaling(length, haloThickness, 1f) * Matrix.Translation(-length / 2, -haloThickness / 2, 0) * Matrix.RotationZ(recRadian) * Matrix.Translation(new Vector3(smallRecPoint.X, smallRecPoint.Y, 0));
                    Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("WhitePixel"), myGraphics.getBGRA(haloAlpha, haloColor));
                }
                Manager.Transform = Matrix.Scaling(length, thickness, 1) * Matrix.Translation(-length / 2, (-thickness / 2), 0) * Matrix.RotationZ(recRadian) * Matrix.Translation(new Vector3(smallRecPoint.X, smallRecPoint.Y, 0));

                // In design mode the line is gray; otherwise it uses the track's BaseColor.
                if (this._track.ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
                {
                    Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("WhitePixel"), myGraphics.getBGRA(System.Drawing.Color.Gray));
                }
                else
                {
                    Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("WhitePixel"), myGraphics.getBGRA(this._track.BaseColor));
                }




                if (this._track.ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
                {
                    // Circle16 at scale 0.5 is 8 px across, and the -8×0.5 = -4 px shift centres
                    // it on the endpoint. A marker is drawn at both ends only in design mode.
                    Manager.Transform = Matrix.Scaling(circlesScale, circlesScale, 1) * Matrix.Translation(-8 * circlesScale, (-8 * circlesScale), 0) * Matrix.Translation(new Vector3(end.X, end.Y, 0));

                    if (end.Selected)

                    {
                        Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(this._track.ContainerDxArea.AccentColor));
                    }
                    else
                    {
                        Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(System.Drawing.Color.White));
                    }

                    Manager.Transform = Matrix.Scaling(circlesScale, circlesScale, 1) * Matrix.Translation(-8 * circlesScale, (-8 * circlesScale), 0) * Matrix.Translation(new Vector3(start.X, start.Y, 0));

                    if (start.Selected)
                    {
                        Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(this._track.ContainerDxArea.AccentColor));
                    }
                    else
                    {
                        Manager.Draw(this._track.ContainerDxArea.TexturesManager.getTexture("Circle16"), myGraphics.getBGRA(System.Drawing.Color.White));
                    }
                }

                Manager.End();
            }
        }
        /// <summary>
        /// Each node, in NodeIndex order, becomes the PointA of a new segment and the PointB of the
        /// previous one. The segment made last is never added, so n nodes give n-1 segments and
        /// zero or one node gives none. Example: A, B, C give A–B and B–C, and the segment that
        /// starts at C is discarded. The points are converted to screen pixels with Space2Point.
        /// </summary>
        public List<PerimeterSegment> NodesToSegments(List<PerimeterNodeObject> nodes)
        {
            List<PerimeterSegment> rlist = new List<PerimeterSegment>();

            var sortedNodes = nodes.OrderBy(o => o.NodeIndex);

            PerimeterSegment tempSegment = null;
            PerimeterSegment lastSegment = null;

            foreach (var node in sortedNodes)
            {
                if (tempSegment != null) { lastSegment = tempSegment; rlist.Add(tempSegment); }
                tempSegment = new PerimeterSegment(this); tempSegment.PointA = SelectablePoint.fromPoint(this.ContainerDxArea.Space2Point(node.CenterPoint)); tempSegment.PointA.Selected = node.Selected; tempSegment.PointA.Hover = node.Hover;
                if (lastSegment != null) { lastSegment.PointB = tempSegment.PointA; }
            }

            return rlist;
        }
        /// <summary>
        /// Rebuilt on every Draw call.
        /// </summary>
        List<PerimeterSegment> _segments;

        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);

            // A single TerminalEnd node marks a finished track. Any other count means the track is
            // still being drawn.
            int i = Nodes.Where(o => o.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd).Count();

          List<PerimeterNodeObject>  nd = this.Nodes.ToList();

            // NodeIndex int.MaxValue makes this cursor node sort last, so the open end of the
            // track follows the mouse. A copy of the list is used, so the stored nodes are never
            // changed.
            if (i != 1 && nd.Count >= 1) {
                nd.Add(new PerimeterNodeObject() { CenterPoint = this.ContainerDxArea.Point2Space(this.ContainerDxArea.CurrentMouseLocation), NodeIndex = int.MaxValue });
            }

            _segments = NodesToSegments(nd);

            // A zero vector means the track is drawn at its stored position.
            if (overrideCenterPoint.IsZero)
            {
                foreach (PerimeterSegment segment in _segments)
                    segment.Draw();
            }
            else
            {


                SharpDX.Vector3 nodeOffset; List<PerimeterNodeObject> nodeList = new List<PerimeterNodeObject>();
                foreach (PerimeterNodeObject node in  nd)
                {
                    // Keeps each node's offset from the track centre. With the centre at (10,10),
                    // a node at (12,10) and an override of (50,50), the offset is (-2,0) and the
                    // moved node lands at (52,50).
                    nodeOffset = this.CenterPoint - node.CenterPoint;


                    PerimeterNodeObject movedNode = new PerimeterNodeObject()
                    {
                        CenterPoint = overrideCenterPoint - nodeOffset,
                        AlarmCounter = node.AlarmCounter,
                        Animated = node.Animated,
                        BaseColor = node.BaseColor,
                        device = node.device,
                        NodeType = node.NodeType,
                        NodeIndex = node.NodeIndex,
                        Bounds2D = node.Bounds2D
                    };
                    // Projects the centre displacement to screen units and shifts the copied node
                    // bounds by that amount.
                    SharpDX.Vector2 screenOffset = (SharpDX.Vector2)ContainerDxArea.Space2Point(this.CenterPoint - overrideCenterPoint);
                    movedNode.Bounds2D.Offset(screenOffset);
                    nodeList.Add(movedNode);
                }
                _segments = NodesToSegments(nodeList);
                foreach (PerimeterSegment segment in _segments)
                    segment.Draw();

            }


            // The description gets its own Begin/End pair because each segment already closed the
            // sprite.
            Sprite Manager = ContainerDxArea.StaticSprite;
            Manager.Begin(SpriteFlags.AlphaBlend);
            DrawDescription();
            Manager.End();

            //Calcolo perimetro

            if (Nodes.Count() > 1)     
            {
                // The extremes are taken over nd, which may include the cursor node, so while
                // editing the bounds stretch to the mouse. The check above counts only the stored
                // nodes.
                float MinX = nd.OrderBy(O => O.CenterPoint.X).First().CenterPoint.X;
                float MaxX = nd.OrderByDescending(O => O.CenterPoint.X).First().CenterPoint.X;
                float MinY = nd.OrderBy(O => O.CenterPoint.Y).First().CenterPoint.Y;
                float MaxY = nd.OrderByDescending(O => O.CenterPoint.Y).First().CenterPoint.Y;
                SharpDX.Point PointA = ContainerDxArea.Space2Point(new SharpDX.Vector3(MinX, MinY, 0));
                SharpDX.Point PointB = ContainerDxArea.Space2Point(new SharpDX.Vector3(MaxX, MaxY, 0));
                // The screen rectangle gets 10 px added on each side in X. PointA's Y is raised by
                // 20 and PointB's Y lowered by 20, and Size and Bounds2D are then taken from the
                // adjusted corners.
                PointB.Y -= 20;
                PointA.Y += 20;
                PointB.X += 10;
                PointA.X -= 10;
                // The centre is the midpoint of the extremes in space coordinates, not the average
                // of the nodes.
                this.CenterPoint = new SharpDX.Vector3(MinX + ((MaxX - MinX) / 2), MinY + ((MaxY - MinY) / 2), 0);
                this.Size = new Size2F((float)(PointB.X - PointA.X), (float)(PointB.Y - PointA.Y));
                this.Bounds2D = new SharpDX.RectangleF((float)PointA.X, (float)PointA.Y, this.Size.Width, this.Size.Height);
            }
        }

        /// <summary>
        /// Does the same bounds calculation as the end of Draw, but over the stored nodes only,
        /// with no cursor node. Fewer than two nodes leaves CenterPoint, Size and Bounds2D
        /// unchanged.
        /// </summary>
        public void CalculateCenterPoint()
        {
            if (Nodes.Count() > 1)
            {
                float MinX = Nodes.OrderBy(O => O.CenterPoint.X).First().CenterPoint.X;
                float MaxX = Nodes.OrderByDescending(O => O.CenterPoint.X).First().CenterPoint.X;
                float MinY = Nodes.OrderBy(O => O.CenterPoint.Y).First().CenterPoint.Y;
                float MaxY = Nodes.OrderByDescending(O => O.CenterPoint.Y).First().CenterPoint.Y;
                SharpDX.Point PointA = ContainerDxArea.Space2Point(new SharpDX.Vector3(MinX, MinY, 0));
                SharpDX.Point PointB = ContainerDxArea.Space2Point(new SharpDX.Vector3(MaxX, MaxY, 0));
                PointB.Y -= 20;
                PointA.Y += 20;
                PointB.X += 10;
                PointA.X -= 10;
                this.CenterPoint = new SharpDX.Vector3(MinX + ((MaxX - MinX) / 2), MinY + ((MaxY - MinY) / 2), 0);
                this.Size = new Size2F((float)(PointB.X - PointA.X), (float)(PointB.Y - PointA.Y));
                this.Bounds2D = new SharpDX.RectangleF((float)PointA.X, (float)PointA.Y, this.Size.Width, this.Size.Height);
            }

        }

        #region serialize

        /// <summary>
        /// The root element is named after the runtime type, with an empty Aspect child. Each node
        /// stores X and Y through culture-invariant XmlConvert, plus NodeIndex and the NodeType
        /// name. Z, ID and selection are not written.
        /// </summary>
        public override string ToXml()
        {

            XDocument xd = new XDocument();
            xd.Add(new XElement(GetType().Name));
            xd.Root.Add(new XElement("Aspect"));

            XElement l = new XElement("NodeList");
            xd.Root.Add(l);
            foreach (PerimeterNodeObject nd in Nodes)
            {
                var e = new XElement("Node");
                e.Add(new XAttribute("CenterPoint_X", XmlConvert.ToString(nd.CenterPoint.X)));
                e.Add(new XAttribute("CenterPoint_Y", XmlConvert.ToString(nd.CenterPoint.Y)));
                e.Add(new XAttribute("NodeIndex", nd.NodeIndex.ToString()));
                e.Add(new XAttribute("NodeType", nd.NodeType.ToString()));
                l.Add(e);
            }

            return xd.ToString();
        }
        /// <summary>
        /// Reads back the format ToXml writes. A missing NodeList element or attribute throws,
        /// because .Value is read without checks.
        /// </summary>
        public override void ParseXml(string xml)
        {
            XDocument xd = XDocument.Parse(xml);

            // Replaces the whole list, and adds nodes directly rather than through AddNode, so
            // Editing is left unchanged. Z is set to 0 and ID is not restored.
            m_NodeList = new List<PerimeterNodeObject>();
            PerimeterNodeObject NewNode;

            foreach (XElement x in xd.Root.Element("NodeList").Elements("Node"))
            {
                NewNode = new PerimeterNodeObject();
                NewNode.TrackParent = this;
                NewNode.device = device;
                NewNode.Size = new Size2F(32f, 32f);
                NewNode.ObjectType = dxArea.ObjectType.PerimeterNode;
                NewNode.CenterPoint = new Vector3(XmlConvert.ToSingle(x.Attribute("CenterPoint_X").Value), XmlConvert.ToSingle(x.Attribute("CenterPoint_Y").Value), 0);
                NewNode.NodeIndex = XmlConvert.ToInt32(x.Attribute("NodeIndex").Value);
                // Parses the enum member name that ToXml wrote with ToString.
                NewNode.NodeType = (PerimeterNodeObject.PerimeterNodeType)Enum.Parse(typeof(PerimeterNodeObject.PerimeterNodeType), x.Attribute("NodeType").Value);
                m_NodeList.Add(NewNode);
            }
        }

        /// <summary>
        /// Removes an unfinished track (TerminalEnd count not exactly one) from the container's
        /// object list and returns true. A finished track is left in place and the method returns
        /// false.
        /// </summary>
        public override bool ManageDelete()
        {
            if (Nodes.Where(o => o.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd).Count() != 1)
            {
                ContainerDxArea.GetObjectList().Remove(this);
                // Resets the container's NextNodeType to TerminalFirst for the next node it
                // places.
                ContainerDxArea.NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                return true;
            }

            return false;

        }
        #endregion


    }


    /// <summary>
    /// One vertex of a perimeter track. NodeIndex sets its place in the drawn polyline, and
    /// NodeType marks it as a start, end or internal node.
    /// </summary>
    [Serializable()]
    public class PerimeterNodeObject : GenericObject
    {

        private PerimeterTrackObject m_TrackParent;

        System.Drawing.Color m_Backcolor = System.Drawing.Color.Green;

        System.Drawing.SizeF m_InnerMargins = new System.Drawing.SizeF(0, 0);



        public PerimeterNodeObject() { ObjectType = dxArea.ObjectType.PerimeterNode; }

        /// <summary>
        /// Sets device directly instead of chaining to the base constructor with it. The node size
        /// is fixed at 32×32.
        /// </summary>
        public PerimeterNodeObject(Device device, Vector3 CenterPoint, PerimeterNodeType NodeType, int ID)
        {
            this.CenterPoint = CenterPoint;
            this.device = device;
            Size = new Size2F(32f, 32f);
            ObjectType = dxArea.ObjectType.PerimeterNode;
            CanShowFocusRect = true;
            this.NodeType = NodeType;
            this.ID = ID;
        }

        public PerimeterTrackObject TrackParent { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// The only sort key NodesToSegments uses. Equal values keep their list order, because
        /// OrderBy is a stable sort.
        /// </summary>
        public int NodeIndex { get; set; }

        /// <summary>
        /// Draw and ManageDelete treat a track with exactly one TerminalEnd as finished.
        /// </summary>
        public enum PerimeterNodeType
        {
            TerminalFirst,
            TerminalEnd,
            Internal
        }

        public PerimeterNodeType NodeType { get; set; }

    }
}
