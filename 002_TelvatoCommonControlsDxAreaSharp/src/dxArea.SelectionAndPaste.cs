/*
 * Handles the drawing and editing work of the map control that runs beside the main render loop:
 * it draws map-view outlines and the rubber-band selection box, rebuilds the selection from what
 * the box covers, and places clipboard contents at the mouse. ManageMapViews and
 * ManageSelectionArea draw with the shared sprite, font and device, and convert between screen and
 * world with Point2Space and Space2Point. Selection state lives in m_SelectedObjectsList and in
 * each object's Selected flag, and both are kept in step. PasteItems reads _objectsInClipboard,
 * _cursorPositionStartCopyItems and _scaleFactorPasteItemsBounds, so these must be filled before a
 * paste. The remaining members are small handlers and text commands that change the add-object
 * type, window activity, size and selection.
 */
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Point = SharpDX.Point;
using Rectangle = SharpDX.Rectangle;
using RectangleF = SharpDX.RectangleF;
using Color = System.Drawing.Color;

namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// My Direct X DirectControl
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    public partial class dxArea
    {
        #region Support Subroutines

        /// <summary>
        /// Draws the on-screen overlays for map views inside one sprite Begin/End pair per block.
        /// The first block draws the view being created. The second block outlines every saved
        /// view, but only in design mode with ShowMapViews on.
        /// </summary>
        private void ManageMapViews()
        {
            Point viewStart;
            Point viewEnd;
            Vector3 pointInWorldLeft;
            Vector3 pointInWorldRight;
            Rectangle rectangleView;

            // While the user is placing the end point of a new view, a rubber band runs from the
            // stored begin point to the mouse. Both are screen points, so no world conversion is
            // needed. If the mouse is left of or above the start, the width or height is negative.
            if (m_AddObjectType == ObjectType.ViewEndPoint)
            {
                _spriteOsd.Begin(SpriteFlags.AlphaBlend);

                viewStart = _viewBeginPoint2D;
                viewEnd = CurrentMouseLocation;
                rectangleView = new Rectangle(_viewBeginPoint2D.X, _viewBeginPoint2D.Y, viewEnd.X - viewStart.X, viewEnd.Y - viewStart.Y);

                DrawRectangle2d(_spriteOsd, rectangleView, myGraphics.getBGRA(50, AccentColor), myGraphics.getBGRA(AccentColor));

                _spriteOsd.End();
            }

            if (m_ActiveMode == ActiveMode.DesignMode)
            {
                if ((ShowMapViews == true))
                {
                    _spriteOsd.Begin(SpriteFlags.AlphaBlend);

                    int viewIndex = 1;

                    foreach (MapView view in MapViews)
                    {
                        // View bounds are in world units. Their top-left and bottom-right corners
                        // are projected to screen pixels so the outline follows the current zoom
                        // and pan.
                        pointInWorldLeft = new Vector3((float)view.Bounds.Left, (float)view.Bounds.Top, 0);
                        pointInWorldRight = new Vector3((float)view.Bounds.Right, (float)view.Bounds.Bottom, 0);

                        viewStart = Space2Point(pointInWorldLeft);
                        viewEnd = Space2Point(pointInWorldRight);

                        rectangleView = new Rectangle(viewStart.X, viewStart.Y, viewEnd.X - viewStart.X, viewEnd.Y - viewStart.Y);
                        DrawRectangle2d(_spriteOsd, rectangleView, myGraphics.getBGRA(30, AccentColor), myGraphics.getBGRA(100, AccentColor));

                        // A 17-pixel-high opaque header bar across the top of the view holds the
                        // label drawn next.
                        rectangleView = new Rectangle(viewStart.X, viewStart.Y, viewEnd.X - viewStart.X, 17);
                        DrawRectangle2d(_spriteOsd, rectangleView, myGraphics.getBGRA(100, AccentColor), myGraphics.getBGRA(100, AccentColor));

                        // The label is the 1-based position of the view in MapViews followed by
                        // its name, for example "1 - Entrance", inset 5 pixels from the left edge.
                        _fontText.DrawText(_spriteOsd, string.Format("{0} - {1}", viewIndex, view.Name), viewStart.X + 5, viewStart.Y + 1, myGraphics.getBGRA(100, Color.White));

                        viewIndex += 1;
                    }
                    _spriteOsd.End();
                }
            }
        }

        /// <summary>
        /// Rubber-band selection. The selection list is copied before anything changes, so the
        /// rebuilt list can be compared with it afterwards and SelectionChanged is raised only on a
        /// real difference.
        /// </summary>
        private void ManageSelectionArea()
        {
            strucSelection[] oldSelectionArray = new strucSelection[this.m_SelectedObjectsList.Count];
            this.m_SelectedObjectsList.CopyTo(oldSelectionArray);

            if ((this.isDragging == true))
            {

                // The box is used only with the selection tool, when no rotation is in progress,
                // no segment is highlighted and no object is under the cursor, so dragging an
                // object or a node does not start a box.
                if ((isRotatingObject == false) && (m_AddObjectType == ObjectType.SelectionTool))
                {
                    if ((SegmentHighLighted == -1) && (m_ObjectActive == null))
                    {

                        // rectCenter starts at the clicked point and is replaced below by the
                        // rectangle center, which DrawRect uses as its anchor.
                        Vector3 startPoint = Point2Space(new SharpDX.Point((int)pointClicked.X, (int)pointClicked.Y));
                        Vector3 rectCenter = Point2Space(new SharpDX.Point((int)pointClicked.X, (int)pointClicked.Y));
                        Vector3 endPoint = Point2Space(CurrentMouseLocation);

                        // Width and height are signed world distances. Width is positive when
                        // dragging right. Height is start Y minus end Y, so it is positive when
                        // the end point has a smaller world Y.
                        float width = (endPoint.X - rectCenter.X);
                        float height = (rectCenter.Y - endPoint.Y);

                        // The center is found by stepping back half the signed size from the end
                        // point, so it lies midway between start and end whatever the drag
                        // direction. Both points are placed on the cursor depth z_cursor.
                        rectCenter = new SharpDX.Vector3(endPoint.X - width / 2f, endPoint.Y + height / 2f, z_cursor);
                        endPoint = new SharpDX.Vector3(endPoint.X, endPoint.Y, z_cursor);


                        ColorBGRA color = myGraphics.getBGRA(80, Color.CadetBlue);
                        myGraphics.StartAlphaBlending(_device, BlendOperation.Add);
                        // The box is drawn twice: first filled with additive alpha blending, then
                        // as an outline with blending ended.
                        DrawRect(rectCenter, width, height, true, color);
                        myGraphics.EndAlphaBlending(_device);
                        DrawRect(rectCenter, width, height, false, color);


                        // The rectangle starts at the start point with signed sizes and is then
                        // normalized so Contains works. Example: start (0,0), end (-4,-3) gives
                        // width -4 and height 3. The width branch sets width 4 and X -4, and the
                        // height branch sets height 3 and Y -3, which covers X -4..0 and Y -3..0.
                        SharpDX.RectangleF selectionRectangle = new RectangleF(startPoint.X, startPoint.Y, width, -height);

                        if (width < 0f)
                        {
                            selectionRectangle.Width = width * -1f;
                            selectionRectangle.Location = new Vector2(startPoint.X + width, selectionRectangle.Top);
                        }

                        if (height > 0f)
                        {
                            selectionRectangle.Height = height;
                            selectionRectangle.Location = new Vector2(selectionRectangle.Left, startPoint.Y - height);

                        }

                        // The selection is rebuilt from scratch on every frame of the drag, so
                        // objects that leave the box become unselected.
                        DeselectAllObjects();

                        Vector3 centerInitial;
                        strucSelection selItem;

                        for (int i = 0; i < _mapObjectsList.Count; i++)
                        {
                            // For perimeter tracks and geo zones, the hit test uses the nodes, not
                            // the track center. The track is marked selected if any node falls in
                            // the box, and each hit node is added to the list as its own entry.
                            if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterTrack || _mapObjectsList[i].ObjectType == ObjectType.GeoZonePerimeter)
                            {
                                // For perimeter tracks and geo zones the nodes are hit-tested, not
                                // the track center; the track is selected when any of its nodes is.
                                foreach (PerimeterNodeObject nodeLoop in ((PerimeterTrackObject)_mapObjectsList[i]).Nodes)
                                {
                                    if (selectionRectangle.Contains(new Vector2(nodeLoop.CenterPoint.X, nodeLoop.CenterPoint.Y)) == true)
                                    {
                                        _mapObjectsList[i].Selected = true;
                                        // The position at selection time is stored both in the
                                        // entry and on the object as CenterPointInitial. Later
                                        // moves and pastes measure their offsets from it.
                                        centerInitial = new Vector3(nodeLoop.CenterPoint.X, nodeLoop.CenterPoint.Y, nodeLoop.CenterPoint.Z);

                                        selItem = new strucSelection();
                                        nodeLoop.Selected = true;
                                        selItem.Item = nodeLoop;
                                        selItem.InitialLocation = centerInitial;
                                        selItem.Item.CenterPointInitial = centerInitial;

                                        this.m_SelectedObjectsList.Add(selItem);
                                    }
                                    else
                                    {
                                        nodeLoop.Selected = false;
                                    }
                                }
                            }
                            else
                            {
                                if (selectionRectangle.Contains(new Vector2(_mapObjectsList[i].CenterPoint.X, _mapObjectsList[i].CenterPoint.Y)) == true)
                                {
                                    _mapObjectsList[i].Selected = true;
                                    centerInitial = new Vector3(_mapObjectsList[i].CenterPoint.X, _mapObjectsList[i].CenterPoint.Y, _mapObjectsList[i].CenterPoint.Z);

                                    selItem = new strucSelection();
                                    selItem.Item = _mapObjectsList[i];
                                    selItem.InitialLocation = centerInitial;
                                    selItem.Item.CenterPointInitial = centerInitial;

                                    this.m_SelectedObjectsList.Add(selItem);
                                }
                                else
                                {
                                    // Objects outside the box are cleared one by one, so their
                                    // Selected flag matches the rebuilt list.
                                    _mapObjectsList[i].Selected = false;
                                }
                            }
                        }

                        strucSelection[] newSelectionArray = new strucSelection[this.m_SelectedObjectsList.Count];
                        this.m_SelectedObjectsList.CopyTo(newSelectionArray);

                        bool isEqual = true;

                        // The comparison depends on order: the same objects in a different order
                        // count as a change and raise SelectionChanged.
                        if (newSelectionArray.Length != oldSelectionArray.Length)
                        {
                            isEqual = false;
                        }
                        else
                        {
                            for (int i = 0; i < oldSelectionArray.Length; i++)
                            {
                                if (oldSelectionArray[i] != newSelectionArray[i])
                                {
                                    isEqual = false;
                                    break;
                                }
                            }
                        }

                        if (isEqual == false)
                        { SelectionChanged?.Invoke(this); }

                    }
                }
            }
        }

        /// <summary>
        /// Resizes the picture box to the control at once but delays the heavier resize work. Each
        /// call restarts the 400 ms timer, so during a continuous drag the timer fires only after
        /// the size has stayed unchanged for 400 ms. Calls made before the main loop has started
        /// are ignored.
        /// </summary>
        private void ManageSizeChanged()
        {

            if (_startedLoopMain == false)
            {
                return;
            }

            pictureBox1.Size = Size;

            timerResize.Interval = 400;
            timerResize.Stop();
            timerResize.Start();
        }

        /// <summary>
        /// Each tool option handler ends any perimeter being drawn and then sets the object type
        /// that the next click will add.
        /// </summary>
        private void optButton_CheckedChanged(object sender, EventArgs e)
        {
            StopPerimeter();
            m_AddObjectType = ObjectType.CommandButtonBiState;
        }

        private void optIcon_CheckedChanged(object sender, EventArgs e)
        {
            StopPerimeter();
            m_AddObjectType = ObjectType.Icon;
        }

        private void optMousePointer_CheckedChanged(object sender, EventArgs e)
        {
            StopPerimeter();
            m_AddObjectType = ObjectType.MousePointer;
        }

        /// <summary>
        /// Does not call StopPerimeter. It sets the next node type to TerminalFirst, so the next
        /// click starts a track with a first terminal node.
        /// </summary>
        private void optPerimeter_CheckedChanged(object sender, EventArgs e)
        {
            NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
            m_AddObjectType = ObjectType.PerimeterNode;
        }

        private void optSensor_CheckedChanged(object sender, EventArgs e)
        {
            StopPerimeter();
            m_AddObjectType = ObjectType.Sensor;
        }

        private void optWorkMode_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// _windowActive follows the parent form's activation state.
        /// </summary>
        private void ParentForm_Activated(object sender, EventArgs e)
        {
            _windowActive = true;
        }

        private void ParentForm_Deactivate(object sender, EventArgs e)
        {
            _windowActive = false;
        }

        /// <summary>
        /// Runs a text command and returns true when it is recognized. A command starting with
        /// "change backcolor" takes the text after its first 17 characters as a color name, so
        /// "change backcolor Red" sets BackColor to Red. Other commands must match a case exactly.
        /// Both select commands clear the selection before selecting.
        /// </summary>
        private bool ParseCommand(string command)
        {
            if (command.StartsWith("change backcolor"))
            {
                System.Drawing.Color color = System.Drawing.Color.FromName(command.Substring(17));
                this.BackColor = color;
                return true;
            }


            switch (command)
            {
                case "select all":

                    this.DeselectAllObjects();

                    foreach(var o in _mapObjectsList)
                    {
                        SelectObject(o);
                    }

                    break;
                case "select all sensors":

                    this.DeselectAllObjects();

                    foreach (var o in _mapObjectsList)
                    {
                        if (o is SensorObject)
                        {
                            SelectObject(o);
                        }
                    }

                    break;


                default:
                    return false;

            }

            return true;
        }

        /// <summary>
        /// Empty means there is nothing for PasteItems to place, and in that case it returns at
        /// once.
        /// </summary>
        public bool IsClipboardEmpty()
        {
            return _objectsInClipboard.Count == 0;
        }

        /// <summary>
        /// Places the clipboard contents at the mouse position in world space in one of three ways.
        /// Copy creates a new object from the first clipboard entry only. Move and MoveFromGroup
        /// move the stored objects themselves. Duplicate adds a link object for each entry. Offsets
        /// are scaled by _scaleFactorPasteItemsBounds.
        /// </summary>
        public void PasteItems(enumClipboardMode mode)
        {
            if (_objectsInClipboard.Count == 0) { return; }
            ObservableCollection<GenericObject> mapObjects = GetObjectList();
            Vector3 initialClipboardCursorLocation = _cursorPositionStartCopyItems;
            Vector3 pointCursorInWorld = Point2Space(this.CurrentMouseLocation);
            Vector3 initialTranslate;
            float multiplierFactor = _scaleFactorPasteItemsBounds;
            GenericObject addedItem;
            LinkToObject addedLink;
            Vector3 translate;

            if (mode == enumClipboardMode.Copy)
            {
                GenericObject mapItemOrig;
                mapItemOrig = _objectsInClipboard.FirstOrDefault().Item;

                // Only sensors and perimeter tracks are handled in copy mode, and any other first
                // entry adds nothing. The new object keeps the source's UniqueID. The map list is
                // locked while adding because it is shared with other code that locks it.
                if (mapItemOrig is SensorObject)
                {
                    addedItem = new SensorObject(this.getDevice(), pointCursorInWorld, this);
                    addedItem.UniqueID = mapItemOrig.UniqueID;

                    lock (_mapObjectsList)
                    {
                        _mapObjectsList.Add(addedItem);
                    }

                    ItemAdded?.Invoke(this, addedItem, ObjectType.PasteItem);
                }
                else if (mapItemOrig is PerimeterTrackObject)
                {
                    addedItem = new PerimeterTrackObject(this.getDevice(), this);
                    addedItem.UniqueID = mapItemOrig.UniqueID;

                    PerimeterTrackObject perimeter;
                    perimeter = addedItem as PerimeterTrackObject;

                    Vector3 finalTranslate;
                    PerimeterNodeObject addedNode;
                    // Node positions are traced from the first entry's stored location L and the
                    // cursor C. Example: L=(10,10), C=(50,20), node=(12,10), factor 1 gives
                    // initialTranslate (-40,-10), then finalTranslate (2,0)-(-40,-10)=(42,10),
                    // which is added to the source track's CenterPoint.
                    initialTranslate = _objectsInClipboard.FirstOrDefault().InitialLocation - pointCursorInWorld;

                    int nodeCounter = 0;
                    // Nodes are copied in NodeIndex order so node types can be given by position:
                    // the first becomes TerminalFirst, the last TerminalEnd, and the rest
                    // Internal. A single-node track gets TerminalFirst because that case is
                    // checked first.
                    foreach (PerimeterNodeObject node in ((PerimeterTrackObject)mapItemOrig).Nodes.OrderBy(o => o.NodeIndex).ToList())
                    {
                        finalTranslate = (node.CenterPoint - _objectsInClipboard.FirstOrDefault().InitialLocation) - initialTranslate;

                        finalTranslate *= multiplierFactor;

                        addedNode = new PerimeterNodeObject();
                        addedNode.CenterPoint = (((PerimeterTrackObject)mapItemOrig).CenterPoint + finalTranslate);
                        addedNode.Size = new SharpDX.Size2F(32f, 32f);
                        addedNode.ObjectType = ObjectType.PerimeterNode;

                        if (nodeCounter == 0)
                        {
                            addedNode.NodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                        }
                        else if (nodeCounter == ((PerimeterTrackObject)mapItemOrig).Nodes.Count() - 1)
                        {
                            addedNode.NodeType = PerimeterNodeObject.PerimeterNodeType.TerminalEnd;
                        }
                        else
                        {
                            addedNode.NodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
                        }

                        perimeter.AddNode(addedNode);
                        nodeCounter += 1;
                    }



                    lock (_mapObjectsList)
                    {
                        _mapObjectsList.Add(addedItem);
                    }

                    ItemAdded?.Invoke(this, addedItem, ObjectType.PasteItem);
                }

            }
            else if ((mode == enumClipboardMode.Move) || (mode == enumClipboardMode.MoveFromGroup))
            {
                foreach (var mapItemOrig in _objectsInClipboard)
                {
                    // Compute translate considering the mouse cursor as origin
                    initialTranslate = mapItemOrig.InitialLocation - initialClipboardCursorLocation;
                    initialTranslate = new Vector3(initialTranslate.X * multiplierFactor, initialTranslate.Y * multiplierFactor, 1f);

                    if (mode == enumClipboardMode.Move)
                    {
                        mapItemOrig.Item.CenterPoint = pointCursorInWorld + initialTranslate;
                    }
                    else if (mode == enumClipboardMode.MoveFromGroup)
                    {
                        // MoveFromGroup ignores the stored offsets and places every item exactly
                        // at the cursor.
                        mapItemOrig.Item.CenterPoint = pointCursorInWorld;
                    }


                    // Now manage perimeter or area nodes
                    if (mapItemOrig.Item.ObjectType == ObjectType.PerimeterTrack || mapItemOrig.Item.ObjectType == ObjectType.GeoZonePerimeter)
                    {
                        Vector3 nodeOriginalDistance;

                        foreach (PerimeterNodeObject nodeLoop in ((PerimeterTrackObject)mapItemOrig.Item).Nodes)
                        {
                            // Nodes keep their scaled offset from the object's stored location, so
                            // the shape moves with its new center. This uses the object's
                            // InitialLocation, which the selection code records as the object's
                            // center.
                            nodeOriginalDistance = nodeLoop.CenterPoint - mapItemOrig.InitialLocation; // Distance from node to original object position
                            nodeOriginalDistance *= multiplierFactor;

                            nodeLoop.CenterPoint = mapItemOrig.Item.CenterPoint + nodeOriginalDistance;
                        }

                    }

                    if (mapItemOrig.Item is PolygonArea)
                    {
                        Vector3 nodeOriginalDistance;

                        foreach (PolygonArea.PolygonNode nodeLoop in ((PolygonArea)mapItemOrig.Item).GetNodes())
                        {
                            nodeOriginalDistance = nodeLoop.CenterPoint - mapItemOrig.InitialLocation; // Distance from node to original object position
                            nodeOriginalDistance *= multiplierFactor;

                            nodeLoop.CenterPoint = mapItemOrig.Item.CenterPoint + nodeOriginalDistance;
                        }

                        ((PolygonArea)mapItemOrig.Item).Close();
                    }
                    


                    // The Selected flag is cleared first so SelectObject sees an unselected item
                    // and selects it again.
                    mapItemOrig.Item.Selected = false;
                    this.SelectObject(mapItemOrig.Item);

                    // An item missing from the map, for example one coming from a group, is
                    // attached to this control's device and container and gets its texture before
                    // it is added. A creation request is raised only when the exists-check handler
                    // returns false. Without a handler no request is made.
                    if (!mapObjects.Contains(mapItemOrig.Item))
                    {
                        mapItemOrig.Item.device = _device;
                        mapItemOrig.Item.ContainerDxArea = this;
                        mapItemOrig.Item.InitTexture();
                        mapItemOrig.Item.CanShowFocusRect = true;

                        if (this.CheckIfMapObjectExists?.Invoke(this, mapItemOrig.Item.Name) == false)
                        {
                            this.MapItemCreationRequest?.Invoke(this, mapItemOrig.Item);
                        }

                        this.AddObject(mapItemOrig.Item);
                        this.DeselectAllObjects();
                        mapItemOrig.Item.Selected = true;
                    }

                    // MapItemsMoved is raised once for every clipboard entry. It checks the
                    // ClipboardMode property, not the mode argument. In group mode each event
                    // carries one item; otherwise each event carries the whole clipboard list.
                    if (MapItemsMoved != null)
                    {
                        if (this.ClipboardMode == enumClipboardMode.MoveFromGroup)
                        {
                            MapItemsMoved(this, new List<GenericObject>() { mapItemOrig.Item });
                        }
                        else
                        {
                            MapItemsMoved(this, _objectsInClipboard.Select(o => o.Item).ToList());
                        }
                    }

                }

            }
            else if (mode == enumClipboardMode.Duplicate)
            {
                foreach (var mapItemOrig in _objectsInClipboard)
                {

                    // The link is placed with the same scaled offset from the cursor as in move
                    // mode. It refers to the original object, and the original itself is not
                    // copied.
                    initialTranslate = mapItemOrig.InitialLocation - initialClipboardCursorLocation;
                    initialTranslate = new Vector3(initialTranslate.X * multiplierFactor, initialTranslate.Y * multiplierFactor, 1f);

                    translate = pointCursorInWorld + initialTranslate;

                    addedLink = new LinkToObject(_device, translate, this);
                    addedLink.LinkedObject = mapItemOrig.Item;
                    this.AddObject(addedLink);

                    ItemAdded?.Invoke(this, addedLink, ObjectType.LinkToObject);

                }
            }

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the current Shift, Control and Alt state from Windows Forms at the moment of the
        /// call.
        /// </summary>
        public Keys GetModifierKeys()
        {
            return System.Windows.Forms.Control.ModifierKeys;
        }


        #endregion
        #region Device Events

        /// <summary>
        /// In design mode a double click makes the next perimeter node Internal. For a link, the
        /// double click is reported for the linked object, not the link itself.
        /// </summary>
        private void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_ActiveMode == ActiveMode.DesignMode)
            {
                NextNodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
            }

            if (m_ObjectActive != null)
            {
                if (m_ObjectActive is LinkToObject)
                {
                    LinkToObject linkObject = (LinkToObject)m_ObjectActive;
                    ItemDoubleClick?.Invoke(this, linkObject.LinkedObject);
                }
                else
                {
                    ItemDoubleClick?.Invoke(this, m_ObjectActive);
                }

            }
        }

        /// <summary>
        /// Returns the current world translation, the pan offset that the screen and world
        /// conversions use.
        /// </summary>
        public Vector3 GetWorldTranslate()
        {
            return m_WorldTranslate;
        }

            #endregion
        }
    }
