/*
 * Draws the screen-space parts of the dxArea control on its Direct3D 9 device: the placement
 * crosshair with its localized hint, hover tooltips and Shift axis-lock guides, two background
 * grids, the map objects with their shared animation parameters, and the overlays (opacity layer,
 * logo, joystick icon and loading spinner). DrawObjects gets a draw order from
 * GetSortedMapObjects, advances m_AlarmCounter from the stopwatch and hands pulse values to
 * GenericObject before each object draws itself. DrawLoading reads the same counter to turn its
 * spinner. drawCross reads the lock flags and locked point that it set on its previous call. Every
 * sprite-based drawing step is wrapped in its own Begin/End pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvato.CommonControls.DxAreaSharp.Localization;
using Telvato.CommonControls.DxAreaSharp.Classes;
using UserControl = System.Windows.Forms.UserControl;
using System.Drawing;
using System.Windows.Forms;
using SharpDX;
using Device = SharpDX.Direct3D9.Device;
using Direct3D9 = SharpDX.Direct3D9;
using SharpDX.Direct3D9;
using Vector3 = SharpDX.Vector3;
using Color = System.Drawing.Color;
using Rectangle = SharpDX.Rectangle;
using RectangleF = SharpDX.RectangleF;
using Point = SharpDX.Point;
using Font = SharpDX.Direct3D9.Font;

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea
    {
        /// <summary>
        /// Draws the cursor feedback for the current add/edit mode. It chooses a localized hint
        /// from m_AddObjectType. Outside RunMode it draws a white crosshair with a small square and
        /// the hint. It then shows a tooltip for the hovered object. Last, it updates the Shift
        /// axis lock and draws the lock guide line.
        /// </summary>
        private void drawCross(Vector3 position)
        {
            string hint = "";
            string tooltip = "";
            // Types with no case here leave hint empty, so the crosshair is drawn without any
            // text.
            switch (m_AddObjectType)
            {
                case ObjectType.AreaSummary:
                    hint = resLocalization.AddAreaSummary;
                    break;
                case ObjectType.Sensor: hint = resLocalization.AddSensor; break;
                case ObjectType.Camera: hint = resLocalization.AddCamera; break;
                case ObjectType.CommandButtonBiState:
                    hint = resLocalization.AddCommand;
                    break;
                case ObjectType.TextBox: hint = resLocalization.AddText; break;
                case ObjectType.Link: hint = resLocalization.AddLink; break;
                // Perimeter nodes and geo-zone perimeters share one hint. When a snap target
                // exists (NodeToSnap is not -1), the text for disabling snap is appended. A
                // next-node type other than TerminalFirst or Internal leaves the hint empty.
                case ObjectType.PerimeterNode:
                case ObjectType.GeoZonePerimeter:
                    string snapHint = "";
                    if (NodeToSnap != -1)
                    {
                        snapHint = resLocalization.DisableSnap;
                    }

                    if (NextNodeType == PerimeterNodeObject.PerimeterNodeType.TerminalFirst)
                    {
                        hint = resLocalization.PerimeterStart + snapHint;
                    }
                    else if (NextNodeType == PerimeterNodeObject.PerimeterNodeType.Internal)
                    {
                        hint = resLocalization.PerimeterContinue + snapHint;
                    }
                    break;
                case ObjectType.GeoZoneSensor:
                    hint = resLocalization.GeozonePoint;
                    break;

                case ObjectType.SetCoordinateA:
                    hint = resLocalization.SetCoordinateScale_FirstPoint;
                    break;
                case ObjectType.SetCoordinateB:
                    hint = resLocalization.SetCoordinateScale_SecondPoint;
                    break;
                case ObjectType.GroupObject:
                    hint = resLocalization.AddGroup;
                    break;
                case ObjectType.ViewStartPoint:
                    hint = resLocalization.SetView_Begin;
                    break;
                case ObjectType.ViewEndPoint:
                    hint = resLocalization.SetView_End;
                    break;
                case ObjectType.MoveItems:
                    hint = resLocalization.PasteSelectedObjects_Move;
                    break;
                case ObjectType.PasteItem:
                    hint = resLocalization.PasteSelectedObjects_Copy;
                    break;
                case ObjectType.DuplicateItems:
                    hint = resLocalization.PasteSelectedObjects_Duplicate;
                    break;
                case ObjectType.SensorGroupArea:
                    // The first selected item decides the polygon hint. Closing is offered only
                    // while the polygon is being edited, Closing is set and it already has more
                    // than two nodes; with exactly two nodes the hint stays at continue. No
                    // selection, or a selection that is not a PolygonArea, gets the start hint.
                    var val = SelectedItems.FirstOrDefault();
                    if (val == null)
                    {
                        hint = resLocalization.PerimeterStart;
                    }
                    else if (val is PolygonArea)
                    {
                        if (((PolygonArea)val).Editing)
                        {
                            if (((PolygonArea)val).Closing && ((PolygonArea)val).GetNodes().Count > 2)
                            {
                                hint = resLocalization.PerimeterClose;
                            }
                            else
                            {
                                hint = resLocalization.PerimeterContinue;
                            }
                        }
                        else
                        {
                            hint = resLocalization.PerimeterStart;
                        }
                    }
                    else
                    {
                        hint = resLocalization.PerimeterStart;
                    }
                    break;
            }
            // Forces the cursor onto the cursor depth plane so that the crosshair vertices below
            // all share z_cursor.
            position.Z = z_cursor;
            // Taking the control height relative to 700 pixels keeps the crosshair about the same
            // on-screen size when the control is resized.
            float factorScale = this.Height / 700f;
            if (m_ActiveMode != ActiveMode.RunMode)
            {
                bool edit = false;
                // An actively edited polygon forces the crosshair to draw even while an object is
                // under the mouse, so the user can keep placing nodes over existing objects.
                if (m_ObjectActive is Classes.PolygonArea && ((Classes.PolygonArea)m_ObjectActive).Editing)
                {
                    edit = true;
                }

                // Otherwise the crosshair appears only when nothing is hovered and an add mode
                // other than the plain mouse pointer is active.
                if ((m_ObjectHover == null && m_AddObjectType != ObjectType.MousePointer) || edit == true)
                {
                    Vector3 vNew = position;
                    // The lock flags come from the previous call's Shift handling at the end of
                    // this method. A locked axis pins the crosshair to the locked point's
                    // coordinate on that axis.
                    if (_lockX)
                    {
                        vNew.X = _lockedPoint3d.X;
                    }

                    if (_lockY)
                    {
                        vNew.Y = _lockedPoint3d.Y;
                    }

                    // Subtractive blending lets the white lines darken or invert what lies under
                    // them rather than paint over it.
                    myGraphics.StartNegativeAlphaBlending(_device, BlendOperation.Subtract);
                    Vertex[] vertex = new Vertex[4];

                    // Arm half-length grows with zTrasl and shrinks with height. For example,
                    // zTrasl 300 and a height of 700 give factorScale 1 and traslado 300 / 30 / 1
                    // = 10 world units on each side of the cursor.
                    float traslado = ((zTrasl / 30f) / factorScale);
                    float cursorDistance = z_cursor;
                    vertex[0].Position = new Vector3(vNew.X - traslado, vNew.Y, cursorDistance);
                    vertex[1].Position = new Vector3(vNew.X + traslado, vNew.Y, cursorDistance);
                    vertex[2].Position = new Vector3(vNew.X, vNew.Y - traslado, cursorDistance);
                    vertex[3].Position = new Vector3(vNew.X, vNew.Y + traslado, cursorDistance);
                    for (int i = 0; i < 4; i++)
                    {
                        vertex[i].Color = Color.White.ToArgb();
                    }
                    // Four vertices as a LineList make two segments: one horizontal and one
                    // vertical through the cursor.
                    _device.DrawUserPrimitives(Direct3D9.PrimitiveType.LineList, 0, 2, vertex);

                    // The inner square uses a tenth of the arm length, so in the example above it
                    // is 1 unit on each side of the centre.
                    traslado /= 10;
                    vertex = new Vertex[5];
                    vertex[0].Position = new Vector3(vNew.X - traslado, vNew.Y + traslado, cursorDistance);
                    vertex[1].Position = new Vector3(vNew.X + traslado, vNew.Y + traslado, cursorDistance);
                    vertex[2].Position = new Vector3(vNew.X + traslado, vNew.Y - traslado, cursorDistance);
                    vertex[3].Position = new Vector3(vNew.X - traslado, vNew.Y - traslado, cursorDistance);
                    vertex[4].Position = vertex[0].Position;
                    for (int i = 0; i < 5; i++)
                    {
                        vertex[i].Color = Color.White.ToArgb();
                    }
                    // Five vertices drawn as a LineStrip give four connected edges. The fifth
                    // vertex repeats the first to close the square.
                    _device.DrawUserPrimitives(Direct3D9.PrimitiveType.LineStrip, 0, 4, vertex);

                    if (hint != "")
                    {
                        _spriteOsdCursor.Begin(SpriteFlags.AlphaBlend);
                        // The hint is drawn in screen pixels, 10 pixels right of and 10 pixels
                        // below the mouse, not at the world-space cross position.
                        _fontText.DrawText(_spriteOsdCursor, hint, CurrentMouseLocation.X + 10, CurrentMouseLocation.Y + 10, myGraphics.getBGRA(200, Color.Red));
                        _spriteOsdCursor.End();
                    }
                }

                myGraphics.EndAlphaBlending(_device);
                if (m_AddObjectType == ObjectType.MoveItems || m_AddObjectType == ObjectType.DuplicateItems || m_AddObjectType == ObjectType.PasteItem)
                {
                    DrawPasteItemsBounds();
                }
            }
            myGraphics.EndAlphaBlending(_device);

            // Holds the camera rotation in whole degrees. Only the Camera tooltip uses it.
            float angulo = 0;
            if (m_ObjectHover != null)
            {
                // Each hovered object type builds its tooltip in its own way. Types without a case
                // leave tooltip empty, and then no label is drawn.
                switch (m_ObjectHover.ObjectType)
                {
                    case ObjectType.GeoZoneSensor:
                        // Geo-zone items show their description when visible, animated, or in
                        // design mode, matching the same visibility test that DrawObjects uses.
                        if (((Classes.GeoZoneSensorObject)m_ObjectHover).Visible || m_ObjectHover.Animated || ActualMode == ActiveMode.DesignMode)
                        {
                            tooltip = ((Classes.GeoZoneSensorObject)m_ObjectHover).Description;
                        }
                        break;

                    case ObjectType.GeoZonePerimeter:
                        if (((Classes.GeoZoneTrackObject)m_ObjectHover).Visible || m_ObjectHover.Animated || ActualMode == ActiveMode.DesignMode)
                        {
                            tooltip = ((Classes.GeoZoneTrackObject)m_ObjectHover).Description;
                        }
                        break;

                    case ObjectType.Camera:
                        // When the mouse is over one of the camera's grab handles, the tooltip
                        // shows the current rotation instead of the camera text.
                        if (m_ObjectGrabHandlerHover != -1)
                        {
                            // Converts radians to degrees and rounds the result, for example a
                            // Rotation of π/2 gives 90°.
                            angulo = (float)System.Math.Round((float)((((CameraObject)m_ObjectHover).Rotation) * 180 / System.Math.PI));
                            tooltip = resLocalization.CameraRotation + angulo.ToString() + "°";
                        }
                        else
                        {
                            tooltip = ((CameraObject)m_ObjectHover).TooltipText;
                        }
                        break;

                    case ObjectType.CommandButtonBiState:
                    case ObjectType.PanelAreaObject:
                    case ObjectType.LinkToObject:
                        tooltip = m_ObjectHover.TooltipText;
                        break;

                    // Groups, sensors and perimeter tracks fall back to their Description when no
                    // TooltipText has been set.
                    case ObjectType.GroupObject:
                        if (((Classes.GroupObject)m_ObjectHover).TooltipText != null)
                        {
                            tooltip = ((Classes.GroupObject)m_ObjectHover).TooltipText;
                        }
                        else
                        {
                            tooltip = ((Classes.GroupObject)m_ObjectHover).Description;
                        }
                        break;

                    case ObjectType.Link:
                        tooltip = ((Classes.LinkObject)m_ObjectHover).MapCaption;
                        break;

                    case ObjectType.Sensor:
                    case ObjectType.PerimeterTrack:
                        if (m_ObjectHover.TooltipText != null)
                        {
                            tooltip = m_ObjectHover.TooltipText;
                        }
                        else
                        {
                            tooltip = m_ObjectHover.Description;
                        }
                        break;

                    case ObjectType.Pin:
                        tooltip = ((Classes.Pin)m_ObjectHover).TooltipText;
                        break;
                }

                // A null tooltip also passes this test. DrawLabel then returns a zero size without
                // drawing anything.
                if (tooltip != "")
                {
                    var forecolor = myGraphics.getBGRA(255, 45, 45, 45);
                    var backcolor = myGraphics.getBGRA(220, 255, 255, 230);
                    SharpDX.Size2F labelsize;
                    // Puts the label's centre 20 pixels below the hovered object's lower half,
                    // measured from the object's projected centre point. The pixel offset is
                    // computed from Size.Height / 2 + 20.
                    Point labellocation = Space2Point(m_ObjectHover.CenterPoint);

                    labellocation.Y += (int)(m_ObjectHover.Size.Height / 2 + 20);
                    DrawLabel(tooltip, labellocation, forecolor, backcolor, (ColorBGRA)SharpDX.Color.Transparent, out labelsize, _fontText);
                }
            }

            Space2Point(position);
            // Shift with a selection turns on axis locking. The anchor is the selection's initial
            // location, or the last node for an unfinished perimeter track or a polygon.
            if (_shiftPressed && m_SelectedObjectsList.Count != 0)
            {
                if (m_SelectedObjectsList.First().Item is PerimeterTrackObject)
                {
                    // A perimeter track whose last node is TerminalEnd is finished, so it locks to
                    // the initial location. An open track locks to its last node so that the next
                    // segment lines up with it.
                    if (((PerimeterTrackObject)m_SelectedObjectsList.First().Item).Nodes.Last().NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd)
                    {
                        _lockedPoint3d = m_SelectedObjectsList.First().InitialLocation;
                    }
                    else
                    {
                        _lockedPoint3d = ((PerimeterTrackObject)m_SelectedObjectsList.First().Item).Nodes.Last().CenterPoint;
                    }
                }
                else
                {
                    _lockedPoint3d = m_SelectedObjectsList.First().InitialLocation;
                }

                // For polygons the last node's centre has the current world translation (M41, M42)
                // removed, which gives the anchor in the same space as position. This overrides
                // the choice made above.
                if (m_SelectedObjectsList.First().Item is Classes.PolygonArea)
                {
                    Matrix t = _device.GetTransform(TransformState.World);
                    Vector3 vNode = ((Classes.PolygonArea)m_SelectedObjectsList.First().Item).GetNodes().Last().CenterPoint;
                    _lockedPoint3d = new Vector3(vNode.X - t.M41, vNode.Y - t.M42, vNode.Z);
                }

                // The screen-pixel copy of the anchor is what the guide line below uses.
                _lockedPoint2d = Space2Point(_lockedPoint3d);

                Vector3 vDistance = position - _lockedPoint3d;
                // The axis with the larger movement stays free and the other one is locked. For
                // example, a distance of (50, 10) sets _lockY, so the cursor slides along a
                // horizontal line through the anchor. A tie locks X.
                if (System.Math.Abs(vDistance.X) > System.Math.Abs(vDistance.Y))
                {
                    _lockX = false;
                    _lockY = true;
                }
                else
                {
                    _lockX = true;
                    _lockY = false;
                }
            }
            else
            {
                _lockX = false;
                _lockY = false;
            }

            if (_shiftPressed == true)
            {
                if (_lockX || _lockY)
                {
                    _spriteOsdCursor.Begin(SpriteFlags.AlphaBlend);
                    Rectangle rectangleLines;
                    // Draws a 1-pixel line across the whole control through the anchor: horizontal
                    // when Y is locked, vertical when X is locked.
                    if (_lockY)
                    {
                        rectangleLines = new Rectangle(0, _lockedPoint2d.Y, this.Width, 1);
                    }
                    else
                    {
                        rectangleLines = new Rectangle(_lockedPoint2d.X, 0, 1, this.Height);
                    }

                    DrawRectangle2d(_spriteOsdCursor, rectangleLines, myGraphics.getBGRA(150, Color.White), (ColorBGRA)SharpDX.Color.Transparent);
                    _spriteOsdCursor.End();
                }
            }
        }

        /// <summary>
        /// Draws a 10 by 10 field of small red X marks spaced 100 world units apart, starting at
        /// the origin. Each mark is two 4-unit diagonal segments on the z = 0 plane.
        /// </summary>
        void DrawGrid()
        {
            int k = 0;
            Vertex[] vertex = new Vertex[401];
            float z = 0;

            // Each grid point fills four vertices, so k goes up by 4, reaching 400 after 100
            // points, which is enough for the 200 lines drawn below.
            for (int x = 0; x < 10; x++)
            {
                for (int y = 0; y < 10; y++)
                {
                    vertex[k].Position = new Vector3(x * 100 - 2, y * 100 - 2, z);
                    vertex[k + 1].Position = new Vector3(x * 100 + 2, y * 100 + 2, z);
                    vertex[k + 2].Position = new Vector3(x * 100 - 2, y * 100 + 2, z);
                    vertex[k + 3].Position = new Vector3(x * 100 + 2, y * 100 - 2, z);

                    k += 4;
                }
            }

            for (int i = 0; i < vertex.Length; i++)
                vertex[i].Color = Color.FromArgb(180, Color.Red).ToArgb();
            _device.DrawUserPrimitives(PrimitiveType.LineList, 0, 200, vertex);
        }

        void DrawInitGrid()
        {
            int gridFactor = 10;

            int iMaxColorA = myGraphics.getBGRA(60, 60, 60).ToBgra();
            int iMaxColorB = myGraphics.getBGRA(60, 60, 60).ToBgra();

            Vertex[] vertexV = new Vertex[1000];
            // The index steps by two, so each pass fills one start and end pair. 1000 vertices
            // give 500 vertical lines at x = 0, 20, …, 9980, each from y = 0 to 1000 * 10 - 20 =
            // 9980.
            for (int i = 0; i < vertexV.Length; i++, i++)
            {
                vertexV[i].Position = new Vector3(i * gridFactor, 0, 0);
                vertexV[i].Color = iMaxColorA;
                vertexV[i + 1].Position = new Vector3(i * gridFactor, vertexV.Length * gridFactor - 2 * gridFactor, 0);
                vertexV[i + 1].Color = iMaxColorB;
            }
            _device.DrawUserPrimitives(PrimitiveType.LineList, 0, vertexV.Length / 2, vertexV);

            Vertex[] vertexH = new Vertex[1000];
            for (int i = 0; i < vertexH.Length; i++, i++)
            {
                vertexH[i].Position = new Vector3(0, i * gridFactor, 0);
                vertexH[i].Color = iMaxColorA;
                // Horizontal lines mirror the vertical ones, so together they cover the square
                // from 0 to 9980 on both axes.
                vertexH[i + 1].Position = new Vector3(vertexH.Length * gridFactor - 2 * gridFactor, i * gridFactor, 0);
                vertexH[i + 1].Color = iMaxColorB;
            }
            _device.DrawUserPrimitives(PrimitiveType.LineList, 0, vertexH.Length / 2, vertexH);

            // With 1000 vertices and gridFactor 10, integer arithmetic gives a background centred
            // at (5000, 5000) and a size of 10000 / 50 = 200 on each axis.
            m_BgLocation = new Vector2(vertexH.Length * gridFactor / 2, vertexV.Length * gridFactor / 2);
            m_BgSize = new System.Drawing.SizeF(vertexH.Length * gridFactor / 50, vertexV.Length * gridFactor / 50);
        }

        /// <summary>
        /// Draws the joystick icon 10 pixels from the left and 24 pixels above the bottom edge. It
        /// draws only when the icon is enabled and its texture is loaded.
        /// </summary>
        void DrawJoystickLogo()
        {
            if (_showJoysticIcon == false)
                return;
            
            if (_textureJoystick == null)
                return;
            _spriteOsd.Begin(SpriteFlags.AlphaBlend);
            // The sprite position comes from the device world transform set here. This call also
            // replaces any world transform set before it.
            _device.SetTransform(TransformState.World, Matrix.Translation(10, this.Height - 24, 0));
            _spriteOsd.Draw(_textureJoystick, myGraphics.getBGRA(Color.White));
            _spriteOsd.End();
        }

        /// <summary>
        /// Draws text centred on a screen point over a filled background box, with a shadow copy
        /// offset by one pixel. The padded text size comes back through labelsize. Null text draws
        /// nothing and reports a zero size.
        /// </summary>
        private void DrawLabel(string text, Point centerpoint, ColorBGRA forecolor, ColorBGRA backcolor, out Size2F labelsize, ColorBGRA ShadowColor, Font Font)
        {
            if (text == null)
            {
                labelsize = new Size2F(0f, 0f);
                return;
            }

            // The text is measured with center flags and then padded by 10 pixels in width and 6
            // in height. For example, a 80 by 14 text gives a 90 by 20 box.
            var rect = Font.MeasureText(_spriteText, text, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
            rect.Width += 10;
            rect.Height += 6;

            _spriteText.Begin(SpriteFlags.AlphaBlend);
            // The box is centred on centerpoint by moving it back half its padded width and
            // height. Both fill and border use backcolor, so it reads as one solid block.
            DrawRectangle2d(_spriteText, new Rectangle((int)(centerpoint.X - rect.Width / 2), (int)(centerpoint.Y - rect.Height / 2), (int)rect.Width, (int)rect.Height), backcolor, backcolor);
            _spriteText.End();

            // The shadow is drawn first, one pixel right and down, so the forecolor text drawn
            // next stays on top.
            DrawText(text, new Point(centerpoint.X + 1, centerpoint.Y + 1), new Vector3(ScaleFactorObjects), ShadowColor, Font);
            DrawText(text, new Point(centerpoint.X, centerpoint.Y), new Vector3(ScaleFactorObjects), forecolor, Font);

            labelsize = rect.Size;
        }

        /// <summary>
        /// Same label drawing with the shadow colour before the out parameter. It checks for null
        /// text and then passes straight to the other overload.
        /// </summary>
        private void DrawLabel(string text, Point centerpoint, ColorBGRA forecolor, ColorBGRA backcolor, ColorBGRA shadowColor, out Size2F labelsize, Font Font)
        {
            if (text == null)
            {
                labelsize = new Size2F(0f, 0f);
                return;
            }
            DrawLabel(text, centerpoint, forecolor, backcolor, out labelsize, shadowColor, Font);
        }

        /// <summary>
        /// Draws a semi-transparent spinner texture at the control's centre while _waitVisible is
        /// set. Its angle follows m_AlarmCounter, which DrawObjects advances.
        /// </summary>
        private void DrawLoading()
        {
            if (_waitVisible)
            {
                if (_textureLoading == null)
                    return;

                _spriteOsd.Begin(SpriteFlags.AlphaBlend);
                float waitAngle = (float)(((m_AlarmCounter * 6) * System.Math.PI) / 180.0);
                // Moves texture point (32, 32) to the origin, rotates it by 6° per counter step (a
                // full turn every two seconds), then moves it to the control's centre.
                _spriteOsd.Transform = SharpDX.Matrix.Translation(-32, -32, 0) * SharpDX.Matrix.RotationZ(-waitAngle) * SharpDX.Matrix.Translation(this.Width / 2, this.Height / 2, 0);
                _spriteOsd.Draw(_textureLoading, myGraphics.getBGRA(Color.FromArgb(100, 255, 255, 255)));
                _spriteOsd.End();
            }
        }

        /// <summary>
        /// Returns the map objects in draw order. PolygonArea objects come first so that later
        /// objects are drawn over them. A missing list gives an empty result.
        /// </summary>
        private List<GenericObject> GetSortedMapObjects()
        {
            List<GenericObject> polygonObjList = new List<GenericObject>();
            List<GenericObject> otherObjList = new List<GenericObject>();
            if (_mapObjectsList == null)
            {
                return new List<GenericObject>();
            }
            // The snapshot is taken under a lock on the list itself, so drawing goes through a
            // copy and not the shared collection.
            lock (_mapObjectsList)
            {
                if (_mapObjectsList != null)
                {
                    // The second orderby sorts the whole sequence again, and LINQ ordering is
                    // stable. Objects are therefore ordered by Hover with non-hovered ones first,
                    // and within each group selected objects come first. Hovered objects end up
                    // later in the draw order.
                    foreach (GenericObject o in (from o in _mapObjectsList.ToList()
                                                orderby o.Selected descending
                                                orderby o.Hover
                                                select o).ToList())
                    {
                        if (o is PolygonArea)
                        {
                            polygonObjList.Add(o);
                        }
                        else
                        {
                            otherObjList.Add(o);
                        }
                    }

                    // Appending the other objects after the polygons keeps the hover and selection
                    // order inside each group.
                    polygonObjList.AddRange(otherObjList);
                }
            }
            return polygonObjList;
        }

        /// <summary>
        /// Draws every visible map object for one frame. It first works out the object scale and
        /// the shared pulse and fade values. Per object it then applies the mode flags, draws the
        /// object, and adds design-mode guide lines and focus rectangles.
        /// </summary>
        private void DrawObjects()
        {
            // The object scale grows with camera distance zTrasl and shrinks with control height.
            // For example, zTrasl 1340 at a height of 630 gives a scale of 1.
            float factorScale = (this.Height / 630f);
            float factorZscale = (zTrasl / 1340f);
            factorZscale /= factorScale;

            List<PerimeterNodeObject> listNodes = new List<PerimeterNodeObject>();

            List<GenericObject> sortedMapObjects = GetSortedMapObjects();

            // The fade value rises from 0 to 1 and back across the 60-step cycle. Counter 0 gives
            // (1 - cos 0) / 2 = 0, counter 30 gives (1 - cos 180°) / 2 = 1, and counter 15 gives
            // 0.5.
            double miangulo = (m_AlarmCounter * 6) * Math.PI / 180;
            float alfa = (float)((1 - Math.Cos(miangulo)) / 2);
            // The pulse scale grows linearly with the counter, from 0 at step 0 to 59 / 20 = 2.95
            // at step 59. It then jumps back to zero.
            Matrix Pulse = Matrix.Scaling((m_AlarmCounter / 20f), (m_AlarmCounter / 20f), 1);

            // The second pulse runs half a cycle (30 steps) behind the first. For example, counter
            // 10 gives 40 and counter 45 gives 15, so the two pulses overlap instead of resetting
            // together.
            int shiftedCounter;
            if (m_AlarmCounter >= 30)
            {
                shiftedCounter = m_AlarmCounter - 30;
            }
            else
            {
                shiftedCounter = m_AlarmCounter + 30;
            }
            double miangulo2 = (shiftedCounter * 6) * Math.PI / 180;
            float alfa2 = (float)((1 - Math.Cos(miangulo2)) / 2);
            Matrix Pulse2 = Matrix.Scaling((shiftedCounter / 20f), (shiftedCounter / 20f), 1);

            // The elapsed time wraps every two seconds, so the counter runs 0..59, a full turn of
            // 6° steps, e.g. 500 ms * 60 / 2000 = 15. The pulse and alpha values above were
            // computed from the previous call's counter, so a new value takes effect on the next
            // frame.
            m_AlarmCounter = (int)(_stopwatch.ElapsedMilliseconds % 2000) * 60 / 2000;
            // The pulse values are static on GenericObject and are shared by every object that
            // draws in this pass.
            GenericObject.setAnimationParameters(Pulse, Pulse2, alfa, alfa2, m_AlarmCounter);


            foreach (GenericObject o in sortedMapObjects)
            {
                // Each object gets this frame's scale, the device and the object depth plane
                // before it draws. This keeps its size and depth the same across all objects.
                o.Scale = factorZscale;

                o.device = _device;
                o.CenterPoint = new Vector3(o.CenterPoint.X, o.CenterPoint.Y, z_objects);
                bool vSeleccionado = true;
                o.EditModeArea = m_ActiveMode != ActiveMode.RunMode;
                // Hidden objects are still drawn in design mode or while animated, so they can be
                // edited or their alarm can be seen.
                if (o.Visible || m_ActiveMode == ActiveMode.DesignMode || o.Animated)
                {
                    switch (o.ObjectType)
                    {
                        // The camera rotate grabber is shown only when at most one object is
                        // selected, so it is hidden during a multi-selection.
                        case dxArea.ObjectType.Camera:
                            if (m_SelectedObjectsList.Count > 1)
                            {
                                ((Classes.CameraObject)o).ShowRotateGrabberIfSelected = false;
                            }
                            else
                            {
                                ((Classes.CameraObject)o).ShowRotateGrabberIfSelected = true;
                            }

                            o.Draw();
                            break;

                        // Perimeter nodes get no Draw call in this loop. They are collected into
                        // listNodes instead.
                        case dxArea.ObjectType.PerimeterNode:
                            listNodes.Add((PerimeterNodeObject)o);
                            break;

                        // Geo-zone perimeters are drawn only in design mode or while animated.
                        // Having Visible set alone does not draw them.
                        case dxArea.ObjectType.GeoZonePerimeter:
                            if (m_ActiveMode == ActiveMode.DesignMode || o.Animated)
                            {
                                ((PerimeterTrackObject)o).Draw();
                            }
                            break;

                        default:
                            o.Draw();
                            break;
                    }

                    // Holding Alt in design mode draws faint full-width and full-height lines
                    // through each object's projected centre, which helps with aligning objects.
                    if ((ActualMode == ActiveMode.DesignMode) && (_altPressed == true))
                    {
                        Point vLocation = Space2Point(o.CenterPoint);
                        _spriteOsdCursor.Begin(SpriteFlags.AlphaBlend);
                        Rectangle rectangleLines = new Rectangle(0, vLocation.Y, this.Width, 1);
                        DrawRectangle2d(_spriteOsdCursor, rectangleLines, myGraphics.getBGRA(50, Color.White), (ColorBGRA)SharpDX.Color.Transparent);
                        rectangleLines = new Rectangle(vLocation.X, 0, 1, this.Height);
                        DrawRectangle2d(_spriteOsdCursor, rectangleLines, myGraphics.getBGRA(50, Color.White), (ColorBGRA)SharpDX.Color.Transparent);
                        _spriteOsdCursor.End();
                    }

                    // The focus rectangle is drawn only for selected objects that allow one.
                    // vSeleccionado is always true here.
                    if (o.CanShowFocusRect == true)
                    {
                        if (vSeleccionado == true)
                        {
                            if (o.Selected)
                            {
                                DrawActiveRect(o);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Covers the whole control with a layer in the control's BackColor, sending 255 - opacity
        /// with the colour. Depth testing is switched on only for this sprite drawing.
        /// </summary>
        void DrawOpacityLayer()
        {
            _device.SetRenderState(RenderState.ZEnable, true);
            _spriteOsd.Begin(SpriteFlags.AlphaBlend);

            // Alt or Shift replaces the configured BackgroundOpacity with 50, so 205 is sent with
            // BackColor while a modifier key is held.
            int opacity = BackgroundOpacity;
            if (_altPressed || _shiftPressed)
            {
                opacity = 50;
            }

            DrawRectangle2d(_spriteOsd,
                new Rectangle(0, 0, this.Width, this.Height), myGraphics.getBGRA(255 - opacity, this.BackColor),
                myGraphics.getBGRA(Color.Transparent));
            _device.SetRenderState(RenderState.ZEnable, false);
            _spriteOsd.End();
        }

        /// <summary>
        /// Draws the logo texture at a position set by the OsdLogos alignment and margins. It draws
        /// nothing when there is no texture or ShowLogo is off.
        /// </summary>
        void DrawOsdLogo()
        {
            if (Tlogo == null)
            {
                return;
            }

            if (!ShowLogo)
            {
                return;
            }

            _spriteOsd.Begin(SpriteFlags.AlphaBlend);

            float clientX = 0;
            float clientY = 0;

            // An alignment value that is not handled below leaves that coordinate at 0, the
            // control's left or top edge.
            switch (OsdLogos.HAlign)
            {
                case HorizontalAlignment.Left:
                    clientX = OsdLogos.Margin.Left;
                    break;

                case HorizontalAlignment.Right:
                    // Right alignment measures the logo's top level so its right edge sits
                    // at the margin.
                    clientX = this.Width - Tlogo.GetLevelDescription(0).Width - OsdLogos.Margin.Right;
                    break;

                case HorizontalAlignment.Center:
                    // Center alignment uses the width of level 0 of the texture, with the left and
                    // right margins folded into the centring offset.
                    clientX = this.Width / 2f - ((Tlogo.GetLevelDescription(0).Width - OsdLogos.Margin.Left + OsdLogos.Margin.Right) / 2f);
                    break;
            }

            switch (OsdLogos.VAlign)
            {
                case System.Windows.Forms.VisualStyles.VerticalAlignment.Top:
                    clientY = OsdLogos.Margin.Top;
                    break;
                case System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom:
                    // Bottom alignment puts the logo's bottom edge at the bottom margin, measured
                    // with level 0 of the texture.
                    clientY = this.Height - Tlogo.GetLevelDescription(0).Height - OsdLogos.Margin.Bottom;
                    break;
                case System.Windows.Forms.VisualStyles.VerticalAlignment.Center:
                    clientY = (this.Height - (Tlogo.GetLevelDescription(0).Height - OsdLogos.Margin.Top + OsdLogos.Margin.Bottom)) / 2f;
                    break;
            }
            // As with the joystick icon, the sprite position comes from the device world
            // transform.
            _device.SetTransform(TransformState.World, Matrix.Translation(clientX, clientY, 0));
            _spriteOsd.Draw(Tlogo, myGraphics.getBGRA(Color.White));

            _spriteOsd.End();
        }
    }
}
