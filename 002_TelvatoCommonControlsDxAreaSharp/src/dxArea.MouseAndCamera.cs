/*
 * Handles the map control's mouse, wheel, timer, command-box and joystick input, and draws each
 * frame. Mouse moves set hover state and cursor shape, then either move the selected objects by a
 * world-space offset (with axis locks and optional snapping), rotate the camera, or pan it.
 * Panning, wheel zoom, the animated view transition and the joystick all change the camera fields
 * xTrasl, yTrasl, zTrasl and the rotations. SetupCamera turns those fields into the device
 * transforms at the start of each RenderPass. Mouse-up records each selected item's current center
 * as the start point of the next drag.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;

using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.DxAreaSharp.Localization;

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea : UserControl
    {
        public bool RotationEnabled { get; set; } = false;

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // Raises the control's own MouseMove event before the active check, so subscribers are
            // notified even when the control is inactive.
            base.OnMouseMove(e);
            if (!_controlActive)
                return;

            // The press point is truncated to whole pixels before mapping, so drag offsets are
            // measured between two mapped screen points.
            Vector3 clickedPoint = Point2Space(new Point((int)pointClicked.X, (int)pointClicked.Y));
            Point mousePoint = new Point(e.Location.X, e.Location.Y);
            Vector3 currentPoint = Point2Space(mousePoint);

            m_ObjectHover = chkObjectOver(mousePoint);
            // An object in editing mode takes every move, and hover handling is skipped for that
            // event.
            GenericObject editingObject = GetObjectList().Where(o => o.Editing).FirstOrDefault();

            if (editingObject != null)
            {
                editingObject.ManageMouseMove(mousePoint);
            }
            else if (m_ObjectHover != null)
            {
                m_ObjectHover.Hover = true;
                LinkObject link = m_ObjectHover as LinkObject;
                // The hand cursor appears only over a link object that has a non-empty MapName,
                // and only in RunMode.
                if (link != null && link.MapName != Guid.Empty && ActualMode == ActiveMode.RunMode)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.Default;
                // Nothing is under the cursor, so hover is cleared on every object rather than
                // only on the previous one.
                foreach (GenericObject item in GetObjectList())
                    item.Hover = false;
            }

            // While rotating, CurrentMouseLocation keeps its last value, so the cross and the
            // drag-handler test stay at the point where rotation began.
            if (!isRotatingObject)
                CurrentMouseLocation = mousePoint;

            m_ObjectGrabHandlerHover = chkOverDragHandler(CurrentMouseLocation);

            // In RunMode rotation is always cancelled, but dragging is cancelled only when
            // something is selected, so the map can still be panned when nothing is selected.
            if (m_ActiveMode == ActiveMode.RunMode)
            {
                if (m_SelectedObjectsList.Count != 0)
                    isDragging = false;
                isRotatingObject = false;
            }

            if (m_ObjectActive != null && !isRotatingObject && isDragging)
            {
                // The new center is InitialLocation - delta, which equals the start plus (current
                // - clicked). For example, clicked (10,10) and current (13,8) give delta (-3,2),
                // so a center at (100,50) moves to (103,48).
                Vector3 delta = clickedPoint - currentPoint;
                if (_lockY)
                    delta.Y = 0f;
                if (_lockX)
                    delta.X = 0f;

                if (_altPressed)
                {
                    // aggancio agli oggetti allineati
                    Vector3 snapReference = Point2Space(new Point(20, 20));
                    // The snap tolerance is the X distance that Point2Space gives between screen
                    // points (0,0) and (20,20), so it follows the current view instead of being a
                    // fixed world distance.
                    float snapTolerance = Math.Abs(Point2Space(new Point(0, 0)).X - snapReference.X);
                    float minDistanceY = float.MaxValue;
                    float minDistanceX = float.MaxValue;
                    GenericObject nearestY = null;
                    GenericObject nearestX = null;

                    foreach (GenericObject obj in _mapObjectsList)
                    {
                        // Selected objects are skipped because they move with the drag, and the
                        // active object would otherwise match itself.
                        if (obj.Selected)
                            continue;

                        // Distances are measured from where the active object's center would land
                        // (initial center minus delta). The nearest object is chosen separately on
                        // each axis.
                        float distanceY = Math.Abs(obj.CenterPoint.Y - (m_ObjectActive.CenterPointInitial.Y - delta.Y));
                        float distanceX = Math.Abs(obj.CenterPoint.X - (m_ObjectActive.CenterPointInitial.X - delta.X));
                        if (distanceY < minDistanceY)
                        {
                            nearestY = obj;
                            minDistanceY = distanceY;
                        }
                        if (distanceX < minDistanceX)
                        {
                            nearestX = obj;
                            minDistanceX = distanceX;
                        }
                    }

                    if (nearestY != null && minDistanceY < snapTolerance)
                        delta.Y = m_ObjectActive.CenterPointInitial.Y - nearestY.CenterPoint.Y;
                    if (nearestX != null && minDistanceX < snapTolerance)
                        delta.X = m_ObjectActive.CenterPointInitial.X - nearestX.CenterPoint.X;
                }

                for (int i = 0; i < m_SelectedObjectsList.Count; i++)
                {
                    strucSelection selection = m_SelectedObjectsList[i];
                    // Every selected item moves from the location it had when the drag started,
                    // not from its previous frame, so errors do not build up over moves.
                    selection.Item.CenterPoint = selection.InitialLocation - delta;

                    if (selection.Item.ObjectType == ObjectType.PerimeterTrack || selection.Item.ObjectType == ObjectType.GeoZonePerimeter)
                    {
                        PerimeterTrackObject track = (PerimeterTrackObject)selection.Item;
                        for (int n = 0; n < track.Nodes.Length; n++)
                        {
                            // Nodes are repositioned only when start positions were stored for
                            // them, and each node n uses stored position n.
                            if (selection.nodes != null)
                                track.Nodes[n].CenterPoint = selection.nodes[n] - delta;
                        }
                    }

                    if (selection.Item is PolygonArea)
                        selection.Item.ManageMove(delta);
                }
                // An object drag ends handling here, so camera rotation and panning never run
                // during the same move.
                return;
            }

            if (isRotatingObject)
            {
                ManageCameraRotation(currentPoint);
                return;
            }

            if (isDragging && e.Button == MouseButtons.Left && m_AddObjectType != ObjectType.SelectionTool)
            {
                // Panning is relative to the camera position at mouse-down. If initialLocation.X
                // is 50, clicked X is 10 and current X is 14, then xTrasl becomes 46.
                xTrasl = initialLocation.X + clickedPoint.X - currentPoint.X;
                yTrasl = initialLocation.Y + clickedPoint.Y - currentPoint.Y;
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // When an object was being manipulated, the map-moved event is not raised, even if the
            // camera moved.
            if (m_ObjectActive != null)
            {
                if (MapItemLocationChanged != null)
                {
                    // Outside DesignMode, the active bi-state command button is released, and only
                    // inside the branch where a location handler is attached.
                    if (m_ActiveMode == ActiveMode.DesignMode)
                        MapItemLocationChanged();
                    else if (m_ObjectActive.ObjectType == ObjectType.CommandButtonBiState)
                        m_ObjectActive = null;
                }

                // Each item is already Selected, so SelectObject only stores its current center as
                // the new initial location, and the next drag starts from where this one ended.
                // Looping over an array copy keeps the loop independent of list changes.
                strucSelection[] selections = new strucSelection[m_SelectedObjectsList.Count];
                m_SelectedObjectsList.CopyTo(selections);
                for (int i = 0; i < selections.Length; i++)
                    SelectObject(selections[i].Item);
            }
            else if (new Vector3(xTrasl, yTrasl, zTrasl) != _mapLocationOnMouseDown)
            {
                RaiseMapMoved();
            }

            // Drag and rotation state is reset on every button release, whichever branch ran
            // above.
            m_RotatingObject = -1;
            isDragging = false;
            isRotatingObject = false;

            if (e.Button == MouseButtons.Right)
            {
                // A right release goes to the background handler when nothing is selected, and to
                // the item handler otherwise.
                if (m_SelectedObjectsList.Count == 0)
                {
                    if (Background_RightMouseUp != null)
                        Background_RightMouseUp(this, e);
                }
                else if (Item_RightMouseUp != null)
                {
                    Item_RightMouseUp(this, e);
                }
            }
            else if (m_SelectedObjectsList.Count != 0 && Item_MouseUp != null)
            {
                Item_MouseUp(this, e);
            }

            if (m_ObjectHover != null)
                m_ObjectHover.Pressed = false;

            // Every object gets the release, not just the hovered one, so any object that is
            // tracking a press can finish it.
            foreach (GenericObject item in GetObjectList())
                item.ManageMouseUp(new Point(e.Location.X, e.Location.Y));
        }

        public void Raise_ItemRightMouseUp(Point p)
        {
            // Builds a synthetic right-button, single-click event at the given point, so callers
            // can raise the item context event without a real mouse action.
            Item_RightMouseUp?.Invoke(this, new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
        }

        private void pictureBox1_MouseWheel(object sender, MouseEventArgs e)
        {
            // With MoveItems and Ctrl held, the wheel scales the paste bounds by 10% per notch and
            // leaves the zoom unchanged.
            if (AddObjectType == ObjectType.MoveItems && _ctrlPressed)
            {
                if (e.Delta > 0)
                    _scaleFactorPasteItemsBounds *= 1.1f;
                else
                    _scaleFactorPasteItemsBounds /= 1.1f;
                return;
            }

            // zTrasl is the camera height above the z=0 plane (see SetupCamera), so dividing it
            // zooms in. For example, 300 becomes 200 on wheel-up and 450 on wheel-down, limited to
            // the range 0.01 to MaxZoomOut.
            float zoom = zTrasl;
            if (e.Delta != 0)
            {
                if (e.Delta > 0)
                {
                    zoom /= 1.5f;
                    if (zoom <= 0.01f)
                        zoom = 0.01f;
                }
                else
                {
                    zoom *= 1.5f;
                }

                if (zoom > MaxZoomOut)
                    zoom = MaxZoomOut;

                zTrasl = zoom;
                RaiseMapMoved();
            }
        }

        private void pictureBox1_SizeChanged(object sender, EventArgs e)
        {
        }

        private bool PreloadTextures()
        {
            // A null or empty symbols path falls back to a subfolder of the startup directory, and
            // the path is then concatenated directly onto StartupPath.
            if (PathSymbols == null || PathSymbols == "")
                PathSymbols = "\\Symbols";

            try
            {
                TexturesManager.PreloadTextures(_device, Application.StartupPath, Application.StartupPath + PathSymbols);
                return true;
            }
            catch (Exception ex)
            {
                // Failure is logged and returned as false instead of being thrown, so the caller
                // decides whether to continue.
                log.Error("Error preloading textures", ex);
                return false;
            }
        }

        private void RenderPass()
        {
            // SetupCamera must run first because every draw call below depends on the transforms
            // it sets.
            SetupCamera();
            _device.VertexFormat = Vertex.Format;

            int primitiveCount = 0;
            int maxPrimitiveCount = _device.Capabilities.MaxPrimitiveCount;

            if (m_FileType == FileType.DwgCad)
            {
                if (_vbVertices != null)
                {
                    foreach (VertexBuffer vertexBuffer in _vbVertices)
                    {
                        if (vertexBuffer.IsDisposed)
                            continue;

                        _device.SetStreamSource(0, vertexBuffer, 0, Vertex.SizeBytes);
                        // Each line-list primitive uses two vertices. If SizeBytes were 24, a
                        // 4800-byte buffer would give 100 lines. Any count above the device limit
                        // is cut to that limit, and the remaining lines are not drawn.
                        primitiveCount = vertexBuffer.Description.SizeInBytes / (2 * Vertex.SizeBytes);
                        if (primitiveCount > maxPrimitiveCount)
                            primitiveCount = maxPrimitiveCount;
                        _device.DrawPrimitives(PrimitiveType.LineList, 0, primitiveCount);
                        // The stream is unbound after each buffer, so no buffer stays attached to
                        // the device after its draw.
                        _device.SetStreamSource(0, null, 0, 0);
                    }
                }
            }
            else if (m_FileType == FileType.Raster && _spriteGeneric != null)
            {
                DrawBackgroundTexture();
            }

            // The overlays are drawn in this fixed order after the background, ending with the
            // cross at the current mouse location and the loading indicator.
            DrawOpacityLayer();
            ManageMapViews();
            DrawObjects();
            ManageSelectionArea();
            DrawOsdLogo();
            DrawJoystickLogo();
            drawCross(Point2Space(CurrentMouseLocation));
            DrawLoading();

            if (m_ActiveMode == ActiveMode.DesignMode)
            {
                // Near-node highlighting runs only in DesignMode, while the node or pointer tool
                // is active.
                if (m_AddObjectType == ObjectType.PerimeterNode || m_AddObjectType == ObjectType.MousePointer)
                    HighlightNearNode();
            }
        }

        private void SelectObject(GenericObject Item)
        {
            if (Item == null)
                return;

            // Selecting a track clears the Selected flag on each of its nodes, so only the track
            // as a whole is selected.
            if (Item.ObjectType == ObjectType.PerimeterTrack)
            {
                foreach (PerimeterNodeObject node in ((PerimeterTrackObject)Item).Nodes)
                    node.Selected = false;
            }

            // A repeated selection only moves the stored drag start to the item's current center,
            // so the list keeps a single entry per item.
            if (Item.Selected)
            {
                foreach (strucSelection selection in m_SelectedObjectsList)
                {
                    if (selection.Item == Item)
                    {
                        selection.InitialLocation = Item.CenterPoint;
                        Item.CenterPointInitial = Item.CenterPoint;
                        break;
                    }
                }
                return;
            }

            Item.Selected = true;
            strucSelection newSelection = new strucSelection();
            newSelection.Item = Item;

            foreach (strucSelection selection in m_SelectedObjectsList)
            {
                // Any stale entry equal to the item is removed before the new one is added, so the
                // list never holds the same item twice.
                if (selection.Item.Equals(newSelection.Item))
                {
                    m_SelectedObjectsList.Remove(selection);
                    break;
                }
            }

            m_SelectedObjectsList.Add(newSelection);
            RefreshLocationSelectedItems();
        }

        private void SelectPerimeterTrackByID(int ID)
        {
            // Builds a new track from every PerimeterNode whose ID matches, taken in list order.
            // It becomes the active object, and a copy of it is kept in m_ObjectActiveClone.
            PerimeterTrackObject track = new PerimeterTrackObject(_device, this);
            m_ObjectActive = track;

            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterNode && ((PerimeterNodeObject)_mapObjectsList[i]).ID == ID)
                    track.AddNode((PerimeterNodeObject)_mapObjectsList[i]);
            }

            m_ObjectActiveClone = track.CreaCopia();
        }

        public void SetCameraTooltip(CameraObject Camera)
        {
            string linkStatus = "";
            // An online camera, or any state not listed here, shows only its description. Other
            // states add a localized status on a second line.
            switch (Camera.LinkStatus)
            {
                case CameraObject.CameraState.OnLine:
                    linkStatus = string.Empty;
                    break;
                case CameraObject.CameraState.OffLine:
                    linkStatus = resLocalization.CameraLinkStatusOffline;
                    break;
                case CameraObject.CameraState.Connecting:
                    linkStatus = resLocalization.CameraLinkStatusConnecting;
                    break;
                case CameraObject.CameraState.LinkLoss:
                    linkStatus = resLocalization.CameraLinkStatusLinkLoss;
                    break;
                case CameraObject.CameraState.ConnectTimeOut:
                    linkStatus = resLocalization.CameraLinkStatusConnectTimeout;
                    break;
            }

            if (linkStatus != string.Empty)
                Camera.TooltipText = Camera.Description + "\n" + linkStatus;
            else
                Camera.TooltipText = Camera.Description;
        }

        private void SetGroupObjectTooltip(GenericObject Item)
        {
            Item.TooltipText = Item.Description;
        }

        private void SetupCamera()
        {
            // 45-degree field of view, aspect ratio taken from the picture box, and a depth range
            // of 1 to 3,000,000.
            Matrix projection = Matrix.PerspectiveFovRH((float)(Math.PI / 4), (float)pictureBox1.Width / (float)pictureBox1.Height, 1f, 3000000f);
            // The camera sits at (xTrasl, yTrasl, zTrasl) and looks straight down at the point
            // below it on z=0, with Y pointing up.
            Matrix view = Matrix.LookAtRH(new Vector3(xTrasl, yTrasl, zTrasl), new Vector3(xTrasl, yTrasl, 0f), new Vector3(0f, 1f, 0f));

            Rectangle bgBounds = default(Rectangle);
            int verticalSign = 1;
            if (m_FileType == FileType.DwgCad || m_FileType == FileType.Empty)
            {
                bgBounds = new Rectangle((int)m_BgLocation.X, (int)m_BgLocation.Y, (int)m_BgSize.Width, (int)m_BgSize.Height);
                verticalSign = 1;
            }
            else if (m_FileType == FileType.Raster)
            {
                // Raster bounds come from the texture's borders and its size multiplied by s.
                // These maps use verticalSign -1 because their Y axis runs the other way.
                bgBounds = new Rectangle(-m_strucBgTexture.leftborder, m_strucBgTexture.topborder, m_strucBgTexture.w * m_strucBgTexture.s, m_strucBgTexture.h * m_strucBgTexture.s);
                verticalSign = -1;
            }
            bgRect = bgBounds.ToRectangleF();

            Matrix world = Matrix.RotationX(xRotat);
            world *= Matrix.RotationY(yRotat);
            // The translation is placed first in the product, so it is applied before the
            // rotations. It moves the background center to the origin. For example, left 100 and
            // width 200 give an X shift of -200. The halving is integer division, so an odd width
            // of 201 halves to 100.
            world = Matrix.Translation(
                (float)(-bgBounds.Left) - (float)((bgBounds.Right - bgBounds.Left) / 2),
                -bgBounds.Top + (float)verticalSign * (float)((bgBounds.Top - bgBounds.Bottom) / 2),
                0f) * world;

            _device.SetTransform(TransformState.World, world);
            // Stores only the X and Y translation row of the combined world matrix.
            m_WorldTranslate = new Vector3(world.M41, world.M42, 0f);
            _device.SetTransform(TransformState.View, view);
            _device.SetTransform(TransformState.Projection, projection);

            if (_spriteGeneric != null)
            {
                _spriteGeneric.SetWorldViewRH(ref projection, ref view);
                // The sprite is flipped on Y and flattened on Z to match the right-handed world.
                _spriteGeneric.Transform = Matrix.Scaling(1f, -1f, 0f);
            }

            // Layer depths scale with the camera height so their spacing stays in proportion. With
            // zTrasl 5000, background is 0, opacity 5 and objects 10.
            float zScale = zTrasl / 1000f;
            z_bg = 0f * zScale;
            z_opacity = 1f * zScale;
            z_objects = 2f * zScale;
            z_cursor = 0f;
        }

        private void SetVertex(Vertex[] VertexList, long index, float X, float Y, float Z, ColorBGRA color)
        {
            VertexList[index].Position = new Vector3(X, Y, Z);
            // The color is stored in the integer form that myGraphics.getColorInt returns.
            VertexList[index].Color = myGraphics.getColorInt(color);
        }

        private void tAperturaPorta_Tick(object sender, EventArgs e)
        {
            // The timer stops itself on its first tick, so it works as a one-shot delay that
            // clears m_AperturaPortaInCorso.
            m_AperturaPortaInCorso = false;
            ((Timer)sender).Stop();
        }

        private void timerCounter_Tick(object sender, EventArgs e)
        {
        }

        private void timerDraw_Tick(object sender, EventArgs e)
        {
        }

        private void timerResize_Tick(object sender, EventArgs e)
        {
            // A one-shot timer sets the resize request counter to 5.
            _requestResize = 5;
            timerResize.Stop();
        }

        private void TimerSpostamento_Tick(object sender, EventArgs e)
        {
            int totalSteps = 180;
            // StepsCompleted is treated as degrees. The factor (1 - cos) / 2 rises smoothly from 0
            // at 0 degrees to 1 at 180 degrees. At 90 degrees, moving z from 1000 to 200 gives
            // 1000 - 0.5 * 800 = 600.
            double angle = StepsCompleted * Math.PI / 180d;

            // interpolazione cosinusoidale tra la vista di partenza e quella di arrivo
            zTrasl = location_from.Z - (float)((1d - Math.Cos(angle)) * (location_from.Z - location_to.Z) / 2d);
            xTrasl = location_from.X - (float)((1d - Math.Cos(angle)) * (location_from.X - location_to.X) / 2d);
            yTrasl = location_from.Y - (float)((1d - Math.Cos(angle)) * (location_from.Y - location_to.Y) / 2d);
            zRotat = rotation_from.Z - (float)((1d - Math.Cos(angle)) * (rotation_from.Z - rotation_to.Z) / 2d);
            xRotat = rotation_from.X - (float)((1d - Math.Cos(angle)) * (rotation_from.X - rotation_to.X) / 2d);
            yRotat = rotation_from.Y - (float)((1d - Math.Cos(angle)) * (rotation_from.Y - rotation_to.Y) / 2d);

            StepsCompleted += 10;
            if (StepsCompleted >= totalSteps)
            {
                TimerSpostamento.Stop();
                // The exact targets are assigned at the end because the last interpolated step can
                // stop short of 180 degrees.
                zTrasl = location_to.Z;
                xTrasl = location_to.X;
                yTrasl = location_to.Y;
                xRotat = rotation_to.X;
                yRotat = rotation_to.Y;
                zRotat = rotation_to.Z;
                // Only a change in position raises the map-moved event. A rotation-only transition
                // does not.
                if (location_to != location_from)
                    RaiseMapMoved();
            }
        }

        private void txtCommands_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The built-in parser gets the text first. CommandRequest is raised only for text
                // that the parser does not handle, and focus then returns to the control.
                if (!ParseCommand(txtCommands.Text) && CommandRequest != null)
                    CommandRequest(this, txtCommands.Text);
                CloseCommandArea();
                Select();
            }

            if (e.KeyCode == Keys.Escape)
                CloseCommandArea();

            // The pipe/backslash key is marked handled here.
            if (e.KeyCode == Keys.OemPipe)
                e.Handled = true;
        }

        private void txtCommands_LostFocus(object sender, EventArgs e)
        {
            CloseCommandArea();
        }

        private void UpdateJoystick()
        {
            // The icon is shown only when a joystick exists and the window is active.
            _showJoysticIcon = false;
            if (_joystick == null)
                return;
            if (!_windowActive)
                return;

            jstate = _joystick.GetCurrentState();
            _showJoysticIcon = true;

            // The first reading is taken as the rest position, and all later deltas are measured
            // from it.
            if (!m_JoystickTarated)
            {
                m_JoyX0 = jstate.X;
                m_JoyY0 = jstate.Y;
                m_JoyZ0 = jstate.RotationZ;
                m_JoystickTarated = true;
            }

            // Dead zones ignore small drift. For example, an X offset of 2000 from rest gives
            // xDelta 2, which is above 0.5, so xTrasl drops by 2 on each call. Zoom changes in
            // proportion to the current height.
            float zoomDelta = (m_JoyZ0 - jstate.RotationZ) / 1000000f;
            float xDelta = (m_JoyX0 - jstate.X) / 1000f;
            float yDelta = (m_JoyY0 - jstate.Y) / 1000f;

            if (Math.Abs(zoomDelta) > 0.0005f)
                zTrasl += zTrasl * zoomDelta;
            if (Math.Abs(xDelta) > 0.5f)
                xTrasl -= xDelta;
            if (Math.Abs(yDelta) > 0.5f)
                yTrasl += yDelta;

            bool[] buttons = jstate.Buttons;
            // The button indexes are checked against the array length, so devices with fewer
            // buttons are ignored.
            if (buttons.Length > 10 && buttons[10])
                CenterView(false);
            if (buttons.Length > 11 && buttons[11])
                ShowGlobalView();
        }

        private void SuspendKeyboard(int milliseconds)
        {
            // Each call creates its own timer. The first tick stops that timer and clears
            // _waitUntilNextRead.
            Timer suspendTimer = new Timer();
            suspendTimer.Tick += TSuspendKeyboard_Tick;
            suspendTimer.Interval = milliseconds;
            suspendTimer.Start();
            _waitUntilNextRead = true;
        }

        private void TSuspendKeyboard_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            _waitUntilNextRead = false;
        }

        private void LockKey(Key key)
        {
            // Keeps _lockedKeys free of duplicates.
            if (_lockedKeys.Contains(key))
                return;
            _lockedKeys.Add(key);
        }
    }
}
