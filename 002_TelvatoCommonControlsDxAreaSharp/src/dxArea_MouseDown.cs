/*
 * Turns a mouse press on the drawing surface into an action on the map scene: selecting or
 * pressing an existing object, starting a drag or a rotation, or creating a new object where the
 * user clicked. The press handler first records the scene state, the keyboard modifiers and the
 * current selection. It then works out which object was hit and which tool applies, and dispatches
 * to selection, view creation, polygon drawing or object creation. Events go to the host as it
 * runs, and the selection is compared before and after to decide whether SelectionChanged is
 * raised. Objects are added to _mapObjectsList under a lock, and the new entry is then reached by
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using Telvato.CommonControls.DxAreaSharp.Classes;
using System.Xml.Linq;
using Telvato.CommonControls.ProgressRings;



namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// dxArea Control
    /// </summary>
    public partial class dxArea : UserControl
    {
        /// <summary>
        /// Handles MouseDown events when a Form's mouse pointer is within the boundaries of the UserControl area.
        /// </summary>
        /// <param name="sender">The source of the MouseDown event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        /// <remarks>Used in edit and run mode</remarks>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus moves to the picture box and then to the control itself, so the control holds
            // keyboard focus after any click on the surface.
            this.pictureBox1.Select();
            this.pictureBox1.Focus();
            this.Select();
            this.Focus();

            // The scene translation at the moment of the press is stored before any early return
            // below, so it is set even when no keyboard device is available.
            _mapLocationOnMouseDown = new SharpDX.Vector3(xTrasl, yTrasl, zTrasl);

            // The hover hit test uses the raw click location; it is later used to force the
            // pointer tool over existing objects and to mark the hovered object as pressed in run
            // mode.
            m_ObjectHover = chkObjectOver(new SharpDX.Point(e.Location.X, e.Location.Y));

            // multiSelect is only read in the run-mode branch of the pointer tool; in edit mode a
            // click always clears the old selection.
            bool multiSelect = false;
            // Without a keyboard device the handler stops here. Focus, the stored translation and
            // m_ObjectHover are already set, but no selection, creation or event happens.
            if(_keyboard==null)
            { return; }
            // Either Control key turns on multi-select, so Ctrl-clicking in run mode adds to the
            // selection instead of replacing it.
            ks = _keyboard.GetCurrentState();
            if (ks.IsPressed(Key.LeftControl) || ks.IsPressed(Key.RightControl))
            { multiSelect = true; }


            // The selection is copied into an array before anything changes it, so it can be
            // compared with the state after the press.
            strucSelection[] selectionBefore;

            selectionBefore = new strucSelection[m_SelectedObjectsList.Count];
            m_SelectedObjectsList.CopyTo(selectionBefore);

            // Called before the press changes the selection, so it acts on the objects that were
            // selected until now.
            RefreshLocationSelectedItems();

            // Cnt is read before any object is added, so _mapObjectsList[Cnt] below means the new
            // entry only while ElencoOggetti.Count equals the number of entries in
            // _mapObjectsList.
            int Cnt;
            Cnt = ElencoOggetti.Count;
            // addedName stays Guid.Empty until an ItemAdded handler returns a value; several
            // branches test it against Guid.Empty.
            Guid addedName = Guid.Empty;
            SharpDX.Point clickPoint;
            clickPoint = new SharpDX.Point(e.Location.X, e.Location.Y);

            GenericObject editingPolygon;
            // A polygon in editing mode takes priority over the hit test, so clicks while drawing
            // go to that polygon even when they land on another object. If more than one is
            // editing, the first in list order wins.
            editingPolygon = ElencoOggetti.Where(o => o.Editing && o is PolygonArea).FirstOrDefault();
            if (editingPolygon == null)
            {
                m_ObjectActive = chkObjectOver(clickPoint);
            }
            else
            {
                m_ObjectActive = editingPolygon;
            }
            int overDragHandleIndex;
            // The result is an index into _mapObjectsList, or -1 when the click is not on a drag
            // handle, as the use below shows.
            overDragHandleIndex = chkOverDragHandler(clickPoint);
            Vector3 point;
            // point is the world position used for placing new objects and polygon nodes; the axis
            // locks below apply only to it.
            point = Point2Space(clickPoint);
            // pointClicked keeps the screen position; it is converted back to world space at the
            // end for PointClickedLocation, without the axis locks.
            pointClicked = (Vector2)clickPoint;
            // An axis lock replaces that coordinate with the locked point. Example: with _lockX
            // set and _lockedPoint3d.X = 10, a click that maps to (3, 7, 0) becomes (10, 7, 0), so
            // new items and nodes line up on x = 10.
            if (_lockX)
            {
                point.X = _lockedPoint3d.X;
            }
            if (_lockY)
            {
                point.Y = _lockedPoint3d.Y;
            }
            // CopyNodes runs before ManageMouseDown, so whatever it captures reflects the polygon
            // before the object handles this press.
            if (m_ObjectActive is PolygonArea)
            { ((PolygonArea)m_ObjectActive).CopyNodes(); }
            if (m_ObjectActive != null)
            {
                // The active object handles the press itself before the tool logic runs; this also
                // happens for a drag-handle click, before m_ObjectActive is replaced below.
                m_ObjectActive.ManageMouseDown(clickPoint);
            }
            // The chosen add tool is the default, but clicking an existing object falls back to
            // the pointer tool. Example: with AddObjectType = Sensor, clicking an existing gauge
            // selects the gauge and creates no sensor.
            ObjectType actualObjType;
            actualObjType = m_AddObjectType;
            // The first test keeps the add tool while a polygon is active, so nodes can be placed
            // over other objects. The second falls back to the pointer when a polygon that is not
            // being edited is clicked.
            if (m_ObjectHover != null & !(m_ObjectActive is PolygonArea))
            { actualObjType = ObjectType.MousePointer; }
            else if (m_ObjectHover is PolygonArea && m_ObjectActive is PolygonArea && !((PolygonArea)m_ObjectActive).Editing)
            { actualObjType = ObjectType.MousePointer; }
            // A drag-handle hit starts a rotation of the object at that index and returns at once.
            // Selection, the click events, SelectionChanged and PointClickedLocation are all
            // skipped for this press.
            if (overDragHandleIndex != -1)
            {                
                actualObjType = ObjectType.MousePointer;
                m_RotatingObject = overDragHandleIndex;
                isRotatingObject = true;
                m_ObjectActive = _mapObjectsList[overDragHandleIndex];

                return;
            }

            switch (actualObjType)
            {
                // Pointer tool: it selects and presses the hit object, or clears the selection on
                // an empty click; both cases then arm dragging.
                case ObjectType.MousePointer:
                    {
                        if (m_ObjectActive != null)
                        {
                            {
                                // In run mode the selection is kept when the object is already
                                // selected or Ctrl is held, so a group can be pressed or extended.
                                // Edit mode always starts a new single selection.
                                if (ActualMode == ActiveMode.RunMode)
                                {
                                    if (m_ObjectActive.Selected == false && multiSelect == false)
                                    { DeselectAllObjects(); }
                                }
                                else
                                {
                                    DeselectAllObjects();
                                }
                                SelectObject(m_ObjectActive);
                            }
                            // The offset is taken from the unlocked world point. Example: a click
                            // at world (5, 3, 0) on an object centred at (4, 1, 0) gives (1, 2,
                            // 0), the distance between cursor and centre at the start of a drag.
                            m_ObjectOffset = Point2Space(clickPoint) - m_ObjectActive.CenterPoint;

                            // Both perimeter kinds are cast to PerimeterTrackObject, and a copy is
                            // kept in m_ObjectActiveClone as the state at the start of the press.
                            if (m_ObjectActive.ObjectType == ObjectType.PerimeterTrack
                                || m_ObjectActive.ObjectType == ObjectType.GeoZonePerimeter)
                            {
                                m_ObjectActiveClone = ((PerimeterTrackObject)m_ObjectActive).CreaCopia();
                            }
                            // Clicking a single node also marks its parent track as selected.
                            if (m_ObjectActive.ObjectType == ObjectType.PerimeterNode)
                            {
                                ((PerimeterNodeObject)m_ObjectActive).TrackParent.Selected = true;
                            }
                            // In run mode the host gets ItemClicked first, and then the object is
                            // flagged as pressed.
                            if (m_ActiveMode == ActiveMode.RunMode && m_ObjectActive != null)
                            {
                                if (ItemClicked != null) { ItemClicked(this, m_ObjectActive); }
                                if (m_ObjectActive != null)
                                {
                                    m_ObjectActive.Pressed = true;
                                }
                            }

                            // ItemMouseDown fires in both modes, after any ItemClicked.
                            if (ItemMouseDown != null)
                            {
                                ItemMouseDown(this, m_ObjectActive);
                            }
                        }
                        else
                        {
                            // A click on empty space clears the selection before Background_Click
                            // is raised.
                            DeselectAllObjects();
                            if (Background_Click != null) { Background_Click?.Invoke(this, new System.EventArgs()); }
                        }

                        // The translation and rotation at the start of the press are stored for
                        // both the object and the background case, so a drag can move either an
                        // object or the view.
                        initialLocation = new Vector2(xTrasl, yTrasl);
                        initialRotation = new Vector2(xRotat, yRotat);
                        isDragging = true;

                        break;
                    }
                // Selection tool: an empty click clears the selection, a click on an object keeps
                // it, and dragging starts in both cases.
                case ObjectType.SelectionTool:
                    {
                        if (m_ObjectActive == null)
                        {
                            DeselectAllObjects();
                        }
                        isDragging = true;
                        break;
                    }
                // Two-click view creation: the first click stores the start point and switches the
                // tool to ViewEndPoint, so the next press lands in the case below.
                case ObjectType.ViewStartPoint:
                    {
                        _viewBeginPoint2D = clickPoint;                                   
                        AddObjectType = ObjectType.ViewEndPoint;
                    }
                    break;
                case ObjectType.ViewEndPoint:
                    {
                        // The end point comes from CurrentMouseLocation, not from this event's
                        // location, before the view is built.
                        _viewEndPoint2D = CurrentMouseLocation;
                        EndViewCreation();
                    }
                    break;
                // Sensor group drawing: each click adds a node at the locked world point, to the
                // polygon being edited or to a new one.
                case ObjectType.SensorGroupArea:
                    {
                        // With more than one item selected the click is ignored, and the handler
                        // returns before the node step and the events at the end.
                        if (SelectedItems.Count() > 1) { return; }
                        // A single selected polygon still in editing mode is continued. Any other
                        // selection is cleared and a new red SensorGroupArea is created, listed
                        // and selected.
                        if (SelectedItems.Count() == 1 && SelectedItems.First() is PolygonArea && ((PolygonArea)SelectedItems.First()).Editing == true)
                        {
                            m_ObjectActive = SelectedItems.First();
                        }
                        else
                        {
                            DeselectAllObjects();
                            m_ObjectActive = new SensorGroupArea(this);
                            ((PolygonArea)m_ObjectActive).BaseColor = System.Drawing.Color.Red;
                            lock (_mapObjectsList)
                            {
                                _mapObjectsList.Add(m_ObjectActive);
                            }
                            SelectObject(m_ObjectActive);
                        }
                        ((PolygonArea)m_ObjectActive).AddNode(point);

                        break;
                    }

                // Every other tool creates an object of that type at point after the selection is
                // cleared. Most branches then report the new object to the host through ItemAdded.
                default:
                    {
                        DeselectAllObjects();
                        switch (actualObjType)
                        {                            
                            case ObjectType.AreaSummary:
                                {

                                    // Each gauge, sensor and summary branch follows the same
                                    // order: build, add under the lock, assign a fresh Guid as
                                    // Name, clear the text, and call ItemAdded.
                                    m_ObjectActive = new AreaSummary(_device, this);
                                    m_ObjectActive.CenterPoint = point;
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((AreaSummary)_mapObjectsList[Cnt]).Text = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.AreaSummary);
                                        // When the host returns Guid.Empty the handler returns at
                                        // once. The new object stays in the list, but it is not
                                        // selected and no SelectionChanged or PointClickedLocation
                                        // is raised.
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.GaugeRadial:
                                {
                                    m_ObjectActive = new GaugeRadialObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((GaugeRadialObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GaugeRadial);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.GaugeNumeric:
                                {
                                    m_ObjectActive = new GaugeNumericObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((GaugeNumericObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GaugeNumeric);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.GaugeLinear:
                                {
                                    m_ObjectActive = new GaugeLinearObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((GaugeLinearObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GaugeLinear);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.GaugeVertical:
                                {
                                    m_ObjectActive = new GaugeVerticalObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((GaugeVerticalObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GaugeVertical);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.GaugeLed:
                                {
                                    m_ObjectActive = new GaugeLedObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((GaugeLedObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GaugeLed);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            case ObjectType.Sensor:
                                {
                                    m_ObjectActive = new SensorObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    _mapObjectsList[Cnt].Name = Guid.NewGuid();

                                    ((SensorObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.Sensor);
                                        if (addedName == Guid.Empty)
                                        {
                                            return;
                                        }
                                    }
                                    break;
                                }
                            // Unlike the sensor case, the Guid is assigned inside the lock, and
                            // the Guid.Empty answer from ItemAdded does not stop the handler.
                            case ObjectType.GeoZoneSensor:
                                {
                                    m_ObjectActive = new GeoZoneSensorObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);

                                        _mapObjectsList[Cnt].Name = Guid.NewGuid();
                                    }

                                    ((SensorObject)_mapObjectsList[Cnt]).Description = "";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GeoZoneSensor);
                                    }
                                    break;
                                }
                            case ObjectType.TextBox:
                                {
                                    m_ObjectActive = new TextObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    // addedName is still Guid.Empty at this point, so the text box
                                    // gets that value as its name before ItemAdded runs.
                                    _mapObjectsList[Cnt].Name = addedName;

                                    ((TextObject)_mapObjectsList[Cnt]).Backcolor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.CornflowerBlue);
                                    ((TextObject)_mapObjectsList[Cnt]).Forecolor = System.Drawing.Color.White;
                                    ((TextObject)_mapObjectsList[Cnt]).Shadowcolor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.Black);
                                    ((TextObject)_mapObjectsList[Cnt]).Text = "Text box";
                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.TextBox);
                                    }
                                    break;
                                }

                            case ObjectType.Link:
                                {
                                    m_ObjectActive = new LinkObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }
                                    // addedName is still Guid.Empty here, so the link gets that
                                    // name; the value ItemAdded returns is stored only in
                                    // addedName.
                                    _mapObjectsList[Cnt].Name = addedName;

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], actualObjType);
                                    }
                                    break;
                                }
                            // The camera, panel, link-to-object and icon branches give the new
                            // object no Name here; only ItemAdded is told of it.
                            case ObjectType.Camera:
                                {
                                    m_ObjectActive = new CameraObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.Camera);
                                    }
                                    break;
                                }

                            case ObjectType.PanelAreaObject:
                                {

                                    m_ObjectActive = new PanelAreaObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.PanelAreaObject);
                                    }
                                    break;
                                }

                            case ObjectType.LinkToObject:
                                {
                                    m_ObjectActive = new LinkToObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        // This branch passes m_ObjectActive itself rather than
                                        // reading it back from _mapObjectsList by index.
                                        addedName = ItemAdded(this, m_ObjectActive, ObjectType.LinkToObject);
                                    }
                                    break;
                                }
                            // The group takes its name from the host: Name and Description are set
                            // only when ItemAdded returns a non-empty Guid.
                            case ObjectType.GroupObject:
                                {
                                    m_ObjectActive = new GroupObject(_device, point, this);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.GroupObject);
                                    }
                                    if (addedName != Guid.Empty)
                                    {
                                        _mapObjectsList[Cnt].Name = addedName;
                                        ((GroupObject)_mapObjectsList[Cnt]).Description = "";
                                    }
                                    break;
                                }

                            case ObjectType.CommandButtonBiState:
                                {
                                    // The button and the pin get their Guid before they are added,
                                    // so ItemAdded receives an object that is already named.
                                    m_ObjectActive = new ButtonObject(_device, "Button", point, this);
                                    m_ObjectActive.Name = Guid.NewGuid();
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.CommandButtonBiState);
                                    }
                                    break;
                                }

                            case ObjectType.Icon:
                                {
                                    m_ObjectActive = new IconObject(_device, point);
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.Icon);
                                    }
                                    break;
                                }
                            // Perimeter drawing works as a small state machine. While NextNodeType
                            // is TerminalFirst, a click starts a new track with node 0 and
                            // switches to Internal. Later clicks append internal nodes to
                            // CurrentTrack.
                            case ObjectType.PerimeterNode:
                                {
                                    PerimeterNodeObject objNode;

                                    if (NextNodeType == PerimeterNodeObject.PerimeterNodeType.TerminalFirst)
                                    {

                                        CurrentTrack = new PerimeterTrackObject(_device, this);

                                        objNode = new PerimeterNodeObject(_device, point
                                            , PerimeterNodeObject.PerimeterNodeType.TerminalFirst, CurrentTrack.ID);
                                        objNode.NodeIndex = 0;
                                        CurrentTrack.AddNode(objNode);
                                        NextNodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
                                        lock (_mapObjectsList)
                                        {
                                            // Only the track is added to _mapObjectsList; its
                                            // nodes are reached through the track.
                                            _mapObjectsList.Add(CurrentTrack);
                                        }

                                    }
                                    else
                                    {
                                        objNode = new PerimeterNodeObject(_device, point
                                            , PerimeterNodeObject.PerimeterNodeType.Internal, CurrentTrack.ID);
                                        // The new node's index equals the current node count.
                                        // Example: a track with 3 nodes (indices 0 to 2) gets
                                        // index 3 for the next one.
                                        objNode.NodeIndex = CurrentTrack.Nodes.Length;
                                        CurrentTrack.AddNode(objNode);

                                    }
                                    // The parent track is selected and the new node flagged, and a
                                    // copy of the track is taken after the node is added.
                                    this.SelectObject(objNode.TrackParent);
                                    objNode.Selected = true;
                                    m_ObjectActive = CurrentTrack;
                                    m_ObjectActiveClone = ((PerimeterTrackObject)m_ObjectActive).CreaCopia();

                                    break;
                                }
                            // Geo-zone perimeters follow the same node sequence on
                            // CurrentGeoZoneTrack and share NextNodeType with the perimeter tool.
                            // Unlike that tool, the track is not passed to SelectObject here.
                            case ObjectType.GeoZonePerimeter:
                                {

                                    PerimeterNodeObject objNode;

                                    if (NextNodeType == PerimeterNodeObject.PerimeterNodeType.TerminalFirst)
                                    {

                                        CurrentGeoZoneTrack = new GeoZoneTrackObject(_device, this);

                                        objNode = new PerimeterNodeObject(_device, point
                                            , PerimeterNodeObject.PerimeterNodeType.TerminalFirst, CurrentGeoZoneTrack.ID);
                                        objNode.NodeIndex = 0;
                                        CurrentGeoZoneTrack.AddNode(objNode);
                                        NextNodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
                                        lock (_mapObjectsList)
                                        {
                                            _mapObjectsList.Add(CurrentGeoZoneTrack);
                                        }

                                    }
                                    else
                                    {
                                        objNode = new PerimeterNodeObject(_device, point
                                            , PerimeterNodeObject.PerimeterNodeType.Internal, CurrentGeoZoneTrack.ID);
                                        objNode.NodeIndex = CurrentGeoZoneTrack.Nodes.Length;
                                        CurrentGeoZoneTrack.AddNode(objNode);

                                    }
                                    objNode.Selected = true;
                                    m_ObjectActive = CurrentGeoZoneTrack;
                                    m_ObjectActiveClone = ((GeoZoneTrackObject)m_ObjectActive).CreaCopia();
                                    break;
                                }
                            // The coordinate tools only report a position: a temporary
                            // GenericObject carries point to ItemAdded and is never added to the
                            // list or made active.
                            case ObjectType.SetCoordinateA:
                            case ObjectType.SetCoordinateB:
                                {
                                    if (ItemAdded != null)
                                    {
                                        GenericObject objVirtual = new GenericObject();
                                        objVirtual.CenterPoint = point;
                                        ItemAdded(this, objVirtual, m_AddObjectType);
                                    }
                                    break;
                                }
                            case ObjectType.Pin:
                                {

                                    m_ObjectActive = new Pin(_device, point, this);
                                    m_ObjectActive.Name = Guid.NewGuid();
                                    lock (_mapObjectsList)
                                    {
                                        _mapObjectsList.Add(m_ObjectActive);
                                    }

                                    if (ItemAdded != null)
                                    {
                                        addedName = ItemAdded(this, _mapObjectsList[Cnt], ObjectType.Pin);
                                    }

                                    break;
                                }
                        }
                        // SelectObject receives whatever m_ObjectActive holds. For the coordinate
                        // tools that is still the value set before the switch.
                        this.SelectObject(m_ObjectActive);

                        break;
                    }
            }
            // In run mode the hovered object is also flagged as pressed, whichever tool handled
            // the click.
            if (m_ActiveMode == ActiveMode.RunMode && m_ObjectHover != null)
            {
                m_ObjectHover.Pressed = true;
            }

            // The snapshot is compared by item, in order. Example: before [A, B] and after [A, B]
            // raises nothing, while after [B, A] raises SelectionChanged although the set is the
            // same.
            if (SelectionChanged != null)
            {
                strucSelection[] selectionAfter;
                selectionAfter = new strucSelection[m_SelectedObjectsList.Count];
                m_SelectedObjectsList.CopyTo(selectionAfter);
                if (!selectionAfter.Select(s => s.Item).SequenceEqual(selectionBefore.Select(s => s.Item)))
                { SelectionChanged(this); }
            }

            // The stored screen point is cast back to integers and mapped to world space again, so
            // listeners get the unlocked position even when an axis lock moved point.
            SharpDX.Point clickedPoint;
            clickedPoint = new SharpDX.Point((int)pointClicked.X, (int)pointClicked.Y);
            if (PointClickedLocation != null) { PointClickedLocation(this, Point2Space(clickedPoint)); }

        }
        /// <summary>
        /// Handles MouseEnter events when the mouse pointer enters the UserControl area.
        /// </summary>
        /// <param name="sender">The source of the MouseEnter event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>        
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Handles MouseHover events when the mouse pointer is over the user control.
        /// </summary>
        /// <param name="sender">The source of the MouseHover event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {

            // The flag is set once the pointer rests over the surface; the MouseLeave handler
            // below leaves it unchanged.
            MouseOver = true;
        }
        /// <summary>
        /// Handles MouseLeave events when the mouse pointer leaves the user control.
        /// </summary>
        /// <param name="sender">The source of the MouseLeave event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
        }
    }
}
