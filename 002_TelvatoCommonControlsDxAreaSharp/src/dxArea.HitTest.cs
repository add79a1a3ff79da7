/*
 * Hit-testing and drawing helpers for a Direct3D map control. A mouse location is converted to
 * scene space and tested against objects from the top of the sort order. Track nodes, polygon
 * areas, screen bounds or a zoom-scaled box are tried in turn, then rotation grab handles of
 * selected cameras, and finally nearness to perimeter segments. The hover checks also leave shared
 * state behind: HoverRotationGrab flags, SegmentHighLighted, PointBefore and PointAfter. The
 * drawing methods render selection markers, background tiles, buttons and circles through _device.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SharpDX.Direct3D9;
using SharpDX;
using System.Collections.Generic;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Point = SharpDX.Point;
using RectangleF = SharpDX.RectangleF;

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea : UserControl
    {
        /// <summary>
        /// Returns the first object under Location, walking the sorted list in reverse so the
        /// last-sorted object wins. If nothing is hit directly, it falls back to
        /// chkOverPerimeterSegment, which reads CurrentMouseLocation rather than Location.
        /// </summary>
        private GenericObject chkObjectOver(Point Location)
        {
            if (_mapObjectsList == null)
            {
                return null;
            }
            // P is the location in scene space; the node and center-point tests compare against P,
            // while the PolygonArea and Bounds2D tests use the raw screen Location.
            Vector3 P = Point2Space(Location);

            SizeF OS;
            float F;
            int i;
            var b = new RectangleF();
            // F scales object sizes by zoom depth so hit boxes grow with zTrasl; e.g. zTrasl 2660
            // gives F = 2, so a 10x10 node is tested with a 20x20 box.
            F = this.zTrasl / 1330;

            var sortedObjects = GetSortedMapObjects();
            sortedObjects.Reverse();
            // A default RectangleF marks objects that have no screen bounds; those are tested by
            // their scaled size around the center instead.
            var emptyBounds = new RectangleF();
            for (i = 0; i < sortedObjects.Count; i++)
            {
                GenericObject OC = sortedObjects[i];

                //Nodes: Considered outside if matching Perimeters and Tracks
                if (OC.ObjectType == ObjectType.PerimeterTrack || OC.ObjectType == ObjectType.GeoZonePerimeter ||
                        (OC.ObjectType == ObjectType.LinkToObject && ((LinkToObject)OC).LinkedObject is PerimeterTrackObject))
                {
                    // The track is taken from the object itself or, for a link, from its linked
                    // object.
                    PerimeterTrackObject a = null;
                    //check node hover
                    if (OC is PerimeterTrackObject || OC is GeoZoneTrackObject)
                    {
                        a = OC as PerimeterTrackObject;
                    }
                    var l = OC as LinkToObject;
                    if (l != null) a = l.LinkedObject as PerimeterTrackObject;

                    // A box of the node's scaled size is centered on the cursor and tested against
                    // the node center. This is the same as asking whether the cursor lies inside
                    // the node's box. The node itself is returned, not its track.
                    foreach (PerimeterNodeObject node in a.Nodes)
                    {
                        OS = new SizeF(node.Size.Width * F, node.Size.Height * F);
                        b = new RectangleF(P.X - OS.Width / 2, P.Y - OS.Height / 2, OS.Width, OS.Height);

                        if (b.Contains(new Vector2(node.CenterPoint.X, node.CenterPoint.Y)))
                        {
                            return node;
                        }
                    }
                }
                //If PolygonArea, chech special case
                else if (OC is PolygonArea)
                {
                    // Polygon areas use their own containment test in screen coordinates.
                    if (((PolygonArea)OC).Contains(Location))
                        return OC;
                }
                else
                {
                    // Objects with screen bounds are tested directly against the screen location.
                    if (OC.Bounds2D != emptyBounds)
                    {
                        if (OC.Bounds2D.Contains(Location))
                            return OC;
                    }
                    else
                    {
                        OS = new SizeF(OC.Size.Width * F, OC.Size.Height * F); //correction for zTrasl

                        b = new RectangleF(P.X - OS.Width / 2, P.Y - OS.Height / 2, OS.Width, OS.Height);

                        if (b.Contains(new Vector2(OC.CenterPoint.X, OC.CenterPoint.Y)))
                        {
                            return OC;
                        }
                    }
                }

                //check Drag & Drop
                if ((OC.ObjectType == ObjectType.Camera) && (OC.Selected == true))
                {
                    // Reached only when the selected camera was not hit above. chkOverDragHandler
                    // scans every object, not just this camera, and sets HoverRotationGrab as a
                    // side effect.
                    int handleIndex = chkOverDragHandler(Location);
                    // chkOverDragHandler returns an index into the unsorted _mapObjectsList, not
                    // into sortedObjects.
                    if (handleIndex != -1)
                        return _mapObjectsList[handleIndex];
                }
            }

            // With no direct hit, nearness to a perimeter segment decides the result.
            return chkOverPerimeterSegment();
        }
        /// <summary>
        /// Clears HoverRotationGrab on every object, then flags and returns the index of the first
        /// rotatable object whose grab handle contains the point. Returns -1 when the list is null
        /// or nothing matches.
        /// </summary>
        private int chkOverDragHandler(Point Location)
        {
            if (_mapObjectsList == null)
            {
                return -1;
            }
            Vector3 P = Point2Space(Location);

            //Clear Hover Objects Flag
            foreach (GenericObject g in _mapObjectsList)
            {
                g.HoverRotationGrab = false;
            }

            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].CanRotate)
                {
                    if (_mapObjectsList[i].CursorOverGrabHandler(P))
                    {
                        _mapObjectsList[i].HoverRotationGrab = true;
                        return i;
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// Pairs consecutive nodes of each perimeter or geo-zone track into segments and returns
        /// the first track with a segment within 20 pixels of the current mouse location.
        /// SegmentHighLighted is reset to -1 even when the list is null.
        /// </summary>
        private GenericObject chkOverPerimeterSegment()
        {
            Vector3 Input = Point2Space(CurrentMouseLocation);
            float distance = 0;
            Vector3 L1 = new Vector3();
            Vector3 L2 = new Vector3();
            SegmentHighLighted = -1;
            if (_mapObjectsList == null)
            {
                return null;
            }
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterTrack || _mapObjectsList[i].ObjectType == ObjectType.GeoZonePerimeter)
                {
                    L1 = new Vector3();
                    foreach (PerimeterNodeObject node in ((PerimeterTrackObject)_mapObjectsList[i]).Nodes)
                    {
                        // A TerminalFirst node starts a new chain, so L1 is zeroed and no segment
                        // is tested until the next node supplies the second endpoint.
                        if (node.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalFirst)
                        {
                            L1 = new Vector3();
                            L2 = node.CenterPoint;
                            PointAfter = i;
                        }
                        else
                        {
                            // Each later node closes the segment from the previous node to this
                            // one. PointBefore and PointAfter hold track indexes into
                            // _mapObjectsList, not node positions.
                            L1 = L2;
                            PointBefore = PointAfter;
                            PointAfter = i;
                            L2 = node.CenterPoint;
                        }
                        // The zero vector means no start point yet, so a segment whose start lies
                        // exactly at the origin is also skipped.
                        if (L1 != new Vector3(0, 0, 0))
                        {
                            distance = DistanceFromLine(L1, L2, Input);
                            // The 20 is in screen pixels because DistanceFromLine measures between
                            // Space2Point results; -1 means the cursor lies beyond an end of the
                            // segment.
                            if ((distance <= 20) && (distance != -1))
                            {
                                return _mapObjectsList[i];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns keyboard focus to the control, marks the window active, then empties and
        /// disables the command box and hides its panel.
        /// </summary>
        private void CloseCommandArea()
        {
            this.Focus();
            _windowActive = true;
            txtCommands.Text = "";
            txtCommands.Enabled = false;
            pnlCommands.Hide();
        }

        /// <summary>
        /// Does nothing for an unselected item; otherwise it clears the flag and removes the first
        /// selection entry holding this item. The break leaves the foreach right after Remove,
        /// before the enumerator advances over the changed list.
        /// </summary>
        private void DeselectObject(GenericObject Item)
        {
            //Deselect object and remove from list
            if (Item.Selected == false) return;

            Item.Selected = false;

            //Remove from list
            foreach (strucSelection ObjToRemove in m_SelectedObjectsList)
            {
                if (ObjToRemove.Item == Item)
                {
                    m_SelectedObjectsList.Remove(ObjToRemove);
                    break;
                }
            }
        }
        /// <summary>
        /// Works in screen pixels. It returns the perpendicular distance from RefPoint to the line
        /// through both endpoints, but only when the angles at both endpoints are acute, i.e. the
        /// foot of the perpendicular falls between them. Otherwise it returns -1.
        /// </summary>
        private float DistanceFromLine(Vector3 LineStartPoint, Vector3 LineEndPoint, Vector3 RefPoint)
        {
            Point P1 = Space2Point(LineStartPoint);
            Point P2 = Space2Point(LineEndPoint);
            Point P3 = Space2Point(RefPoint);

            Vector2 A = new Vector2(P1.X, P1.Y);
            Vector2 B = new Vector2(P2.X, P2.Y);
            Vector2 C = new Vector2(P3.X, P3.Y);

            double B1 = AngleFrom3Points(P2, P1, P3);
            double B2 = AngleFrom3Points(P1, P2, P3);
            double M = Math.PI / 2;

            double X0 = C.X;
            double Y0 = C.Y;
            double X1 = A.X;
            double Y1 = A.Y;
            double X2 = B.X;
            double Y2 = B.Y;

            float distance;

            // Near-vertical segments (dx under 5 pixels) get X2 shifted by 5 so the slope stays
            // finite; the distance is then measured to that slightly tilted line.
            if (Math.Abs(X2 - X1) < 5)
                X2 = X2 + 5;

            double mod = 1;

            if (B1 < M && B2 < M)
            {
                // Slope-form point-line distance |y0 - (m*x0 + c)| / sqrt(1 + m^2). Example: A =
                // (0,0), B = (10,0), C = (5,3) gives m = 0, c = 0, distance 3 and mod 1, so the
                // result is 3.
                distance = (float)(Math.Abs(Y0 - ((Y2 - Y1) / (X2 - X1) * X0 + (Y1 - (X1 * (Y2 - Y1)) / (X2 - X1)))));
                mod = Math.Sqrt(1 + (((Y2 - Y1) / (X2 - X1)) * ((Y2 - Y1) / (X2 - X1))));

                return ((float)(distance / mod));
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Angle at pVertex between the rays to p1 and p2, in radians from 0 to pi, via acos of the
        /// normalized dot product. If a point coincides with the vertex the result is NaN, which
        /// fails both comparisons in DistanceFromLine, so it returns -1.
        /// </summary>
        private double AngleFrom3Points(Point pVertex, Point p1, Point p2)
        {
            Vector2 AB = new Vector2(p1.X - pVertex.X, p1.Y - pVertex.Y);
            Vector2 AC = new Vector2(p2.X - pVertex.X, p2.Y - pVertex.Y);
            return Math.Acos((AB.X * AC.X + AB.Y * AC.Y) / (Math.Sqrt(AB.X * AB.X + AB.Y * AB.Y) * Math.Sqrt(AC.X * AC.X + AC.Y * AC.Y)));
        }

        /// <summary>
        /// Scene-space variant with a tolerance that grows with zoom; e.g. zTrasl 1000 gives tmpTol
        /// 4. It derives a signed distance from the line angle theta and then a point PP offset
        /// from P by that distance.
        /// </summary>
        private float DistanceFromLineOld(Vector3 LineStartPoint, Vector3 LineEndPoint, Vector3 RefPoint)
        {
            float tmpTol = this.zTrasl / 500 * 2;

            Vector3 A, B, P, PP;
            double theta, hip, alpha;
            double PI = Math.PI;
            float distance = 0f;

            A = LineStartPoint;
            B = LineEndPoint;
            P = RefPoint;

            hip = B.X - A.X;
            alpha = B.Y - A.Y;

            // A vertical segment has no finite slope, so theta is set to pi/2 directly.
            if (hip != 0)
                theta = Math.Atan(alpha / hip);
            else
                theta = PI / 2;

            double vc, vc1;

            vc = ((P.Y) - (A).Y) / Math.Cos(theta);

            vc1 = vc * Math.Sin(theta);

            distance = (float)(((P.X + vc1) - (A).X) * Math.Sin(theta) - (vc));

            hip = distance * Math.Sin(theta);
            alpha = distance * Math.Cos(theta);

            PP = new Vector3((float)((P.X) - (hip)), (float)((P.Y) - alpha), 0);

            distance = Math.Abs(distance);

            // The four branches cover the direction of B from A. The result counts only if PP lies
            // in the segment's bounding box widened by tmpTol. Where coordinates are equal, the
            // first matching branch decides.
            if ((B.X >= A.X) && (B.Y >= A.Y))
            {
                if ((PP.X + tmpTol) >= A.X && (PP.X - tmpTol) <= B.X)
                {
                    if ((PP.Y + tmpTol) >= A.Y && (PP.Y - tmpTol) <= B.Y)
                        return distance;
                }
            }
            else if ((A.X >= B.X) && (A.Y >= B.Y))
            {
                if ((PP.X + tmpTol) >= B.X && (PP.X - tmpTol) <= A.X)
                {
                    if ((PP.Y + tmpTol) >= B.Y && (PP.Y - tmpTol) <= A.Y)
                        return distance;
                }
            }
            else if ((A.X <= B.X) && (A.Y >= B.Y))
            {
                if ((PP.X + tmpTol) >= A.X && (PP.X - tmpTol) <= B.X)
                {
                    if ((PP.Y + tmpTol) >= B.Y && (PP.Y - tmpTol) <= A.Y)
                        return distance;
                }
            }
            else if ((B.X <= A.X) && (B.Y >= A.Y))
            {
                if ((PP.X + tmpTol) >= B.X && (PP.X - tmpTol) <= A.X)
                {
                    if ((PP.Y + tmpTol) >= A.Y && (PP.Y - tmpTol) <= B.Y)
                        return distance;
                }
            }
            return -1;
        }
        /// <summary>
        /// Draws the selection marker with subtractive blending between the Start and End calls.
        /// fScale scales for a 700-pixel-high control; e.g. Height 1400 gives fScale 2, which
        /// halves the handle size and outline.
        /// </summary>
        private void DrawActiveRect(GenericObject O)
        {
            Vector3 P = O.CenterPoint;

            float fScale = this.Height / 700f;
            float z = this.zTrasl / 1300;

            float w = O.Size.Width * z / fScale;
            float h = O.Size.Height * z / fScale;

            System.Drawing.Color tmpColor = System.Drawing.Color.White;

            myGraphics.StartNegativeAlphaBlending(_device, BlendOperation.Subtract);
            float Handlesize = (z * 5) / fScale;

            // Objects without screen bounds get eight handles at the corners and edge midpoints,
            // or an outline of the object's size otherwise.
            if (O.Bounds2D == new RectangleF())
            {
                // In design mode, handles sit at the four corners and four edge midpoints of the
                // scaled size.
                if (m_ActiveMode == ActiveMode.DesignMode)
                {
                    myGraphics.FillCircle(_device, new Vector3(P.X - w / 2, P.Y - h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X, P.Y - h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X + w / 2, P.Y - h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X + w / 2, P.Y, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X + w / 2, P.Y + h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X, P.Y + h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X - w / 2, P.Y + h / 2, z_cursor), Handlesize, tmpColor);
                    myGraphics.FillCircle(_device, new Vector3(P.X - w / 2, P.Y, z_cursor), Handlesize, tmpColor);
                }
                else
                {
                    // Outside design mode, the outline is padded by z*10 in each dimension around
                    // the object's scaled size.
                    myGraphics.DrawRect(_device, System.Drawing.Color.FromArgb(255, 255, 255, 255), P, w + (z * 10), h + (z * 10));
                }
            }
            else
            {
                // Objects with screen bounds use the shared design-mode bounds drawing at full
                // alpha.
                DrawSelBoundsDesignMode(O.Bounds2D, 255);
            }
            myGraphics.EndAlphaBlending(_device);
        }
        /// <summary>
        /// Under _lockDrawTexture, draws tiles in a grid of h rows by w columns, spaced s apart,
        /// shifted by the left and top borders, at depth -1. i counts every cell in row-major
        /// order; e.g. with w = 3, row 1 column 2 uses texture 5. Cells past the end of the list
        /// are skipped.
        /// </summary>
        private void DrawBackgroundTexture()
        {
            lock (_lockDrawTexture)
            {
                _spriteGeneric.Begin(SpriteFlags.AlphaBlend | SpriteFlags.ObjectSpace);

                int i = 0;
                Vector3 vecPosition;

                float l = m_strucBgTexture.leftborder;
                float t = m_strucBgTexture.topborder;
                float s = m_strucBgTexture.s;

                for (int j = 0; j < m_strucBgTexture.h; j++)
                {
                    for (int k = 0; k < m_strucBgTexture.w; k++)
                    {
                        vecPosition = new Vector3(0 - l + (k * s), 0 - t + (j * s), -1);

                        if (m_strucBgTexture.textureList.Count != 0)
                        {
                            if (i < m_strucBgTexture.textureList.Count)
                            {
                                _spriteGeneric.Draw(m_strucBgTexture.textureList[i], SharpDX.Color.White, null, new Vector3(0, 0, -1), vecPosition);
                            }
                        }
                        i++;
                    }
                }

                _spriteGeneric.End();
            }
        }
        /// <summary>
        /// Draws one button at each object's center: a filled quad from AddButton and a DeepSkyBlue
        /// outline around it.
        /// </summary>
        private void DrawButtons()
        {
            System.Drawing.SizeF btnSize = new System.Drawing.SizeF(100, 30);
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                // The quad vertices are in triangle-strip zigzag order, so the outline swaps
                // entries 2 and 3 to walk the rim, and v[4] repeats v[0] to close the loop of four
                // lines.
                Vertex[] v = new Vertex[5];
                Vertex[] b = AddButton(_mapObjectsList[i].CenterPoint, btnSize);
                v[0].Position = b[0].Position;
                v[0].Color = System.Drawing.Color.DeepSkyBlue.ToArgb();
                v[1].Position = b[1].Position;
                v[1].Color = System.Drawing.Color.DeepSkyBlue.ToArgb();
                v[2].Position = b[3].Position;
                v[2].Color = System.Drawing.Color.DeepSkyBlue.ToArgb();
                v[3].Position = b[2].Position;
                v[3].Color = System.Drawing.Color.DeepSkyBlue.ToArgb();
                v[4] = v[0];
                _device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, 2, b);
                _device.DrawUserPrimitives(PrimitiveType.LineStrip, 0, 4, v);
            }
        }
        /// <summary>
        /// Draws a filled circle as a triangle fan with the center at v[0] and 33 rim vertices; the
        /// last rim vertex lands at angle 2*pi on top of the first, closing the 32 triangles.
        /// Center and rim share one color: blue when selected, red otherwise.
        /// </summary>
        private void DrawCircle(Vector3 CenterPoint, float Radius, bool Selected)
        {
            int SIDES = 32;
            Vertex[] v = new Vertex[SIDES + 2];
            v[0].Position = CenterPoint;
            int rimColor;
            if (Selected)
            {
                rimColor = System.Drawing.Color.Blue.ToArgb();
                v[0].Color = System.Drawing.Color.Blue.ToArgb();
            }
            else
            {
                rimColor = System.Drawing.Color.Red.ToArgb();
                v[0].Color = System.Drawing.Color.Red.ToArgb();
            }
            double angle = 0;
            double X;
            double Y;
            for (int EachVertex = 0; EachVertex <= SIDES; EachVertex++)
            {
                angle = 2 * Math.PI / SIDES * EachVertex;
                Y = Radius * (Math.Sin(angle));
                X = Radius * (Math.Cos(angle));
                v[EachVertex + 1].Position = new Vector3((float)(CenterPoint.X + X), (float)(CenterPoint.Y + Y), CenterPoint.Z);

                v[EachVertex + 1].Color = rimColor;
            }
            _device.DrawUserPrimitives(PrimitiveType.TriangleFan, 0, SIDES, v);
        }
    }
}
