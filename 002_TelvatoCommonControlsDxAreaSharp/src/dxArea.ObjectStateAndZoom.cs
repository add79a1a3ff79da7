/*
 * Changes the state of objects on the map, moves the camera, runs the render timer and builds the
 * background texture and small vertex shapes for this part of the dxArea control. Most setters
 * scan the shared _mapObjectsList, matching by Name, DeviceID or UniqueID, usually together with
 * ObjectType. They change Animated, ShowWarning, BaseColor or Status in place. Camera methods move
 * through xTrasl, yTrasl and zTrasl, either at once or through ZoomTo, which records from/to
 * values and restarts TimerSpostamento. StopPerimeter and CancelTrack finish or drop the object
 * being drawn, based on m_SelectedObjectsList and m_AddObjectType. The timer tick renders a frame
 * and retries pending presentation changes.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.ModelForms;
using log4net;
using SharpDX;
using SharpDX.Direct3D9;
using Color = System.Drawing.Color;
using TextAlignment = SharpDX.Direct3D9.TextAlignment;

#endregion

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea : UserControl
    {
        /// <summary>
        /// Only the first object matching both DeviceID and type changes; any later matches keep
        /// their Animated flag.
        /// </summary>
        public void SetObjectAnimatedByDeviceId(bool Animated, Guid DeviceId, ObjectType Type)
        {
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.DeviceID == DeviceId && o.ObjectType == Type)
                {
                    o.Animated = Animated;
                    return;
                }
            }
        }

        /// <summary>
        /// Matches on Name, a Guid, and type; the loop stops at the first hit.
        /// </summary>
        public void SetObjectAnimatedByName(bool Animated, Guid Name, ObjectType Type)
        {
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.Name == Name && o.ObjectType == Type)
                {
                    o.Animated = Animated;
                    return;
                }
            }
        }

        /// <summary>
        /// Matches on UniqueID and type; only the first hit changes.
        /// </summary>
        public void SetObjectAnimated(bool Animated, int UniqueID, ObjectType Type)
        {
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.UniqueID == UniqueID && o.ObjectType == Type)
                {
                    o.Animated = Animated;
                    return;
                }
            }
        }

        /// <summary>
        ///     Replaces the object list and clears the selection.
        /// </summary>
        /// <param name="ObjectList"></param>
        public void SetObjectList(ObservableCollection<GenericObject> ObjectList)
        {
            // The selection is reset before the list is swapped, so no selection entry points at
            // an object from the previous list.
            m_SelectedObjectsList = new List<strucSelection>();
            ElencoOggetti = ObjectList;
        }

        public void SetSensorGroupObjectState(int GroupId, GroupObject.enumGroupObjectStatus NewState,
            bool ShowWarning, Color baseColor)
        {
            GenericObject o;
            for(int k = 0; k < _mapObjectsList.Count; k++)
            {
                // Groups are matched by UniqueID and take the new status, and the tooltip is
                // rebuilt so that it reflects the new warning flag and colour.
                if(_mapObjectsList[k] is ISensorGroup && _mapObjectsList[k].UniqueID == GroupId)
                {
                    // ShowWarning and BaseColor are set before the tooltip is rebuilt, so the
                    // tooltip sees the new values. Only the first matching group is updated.
                    o = _mapObjectsList[k];
                    o.ShowWarning = ShowWarning;
                    o.BaseColor = baseColor;
                    // Status lives on two separate types, so each is checked and cast on its own;
                    // any other ISensorGroup gets colour and warning but no status.
                    if(o is GroupObject)
                    {
                        ((GroupObject)o).Status = NewState;
                    }
                    if(o is SensorGroupArea)
                    {
                        ((SensorGroupArea)o).Status = NewState;
                    }
                    SetGroupObjectTooltip(o);

                    return;
                }
            }
        }

        public void SetMapObjectState(Guid name, bool ShowWarning, Color baseColor)
        {
            // Takes the first object with this Name; if none matches, nothing happens.
            var parentObject = _mapObjectsList.Where(o => o.Name == name).FirstOrDefault();

            if(parentObject != null)
            {
                parentObject.ShowWarning = ShowWarning;
                parentObject.BaseColor = baseColor;
            }
        }

        public void SetMapObjectState_byDeviceId(Guid deviceId, bool ShowWarning, Color baseColor, ObjectType objectType)
        {
            // Unlike the Name variant, every object with this DeviceID and type is updated, not
            // just the first.
            foreach(GenericObject item in _mapObjectsList.Where(o => o.DeviceID == deviceId && o.ObjectType == objectType))
            {
                item.ShowWarning = ShowWarning;
                item.BaseColor = baseColor;
            }
        }

        /// <summary>
        ///     Manual overriding the color of a sensor or a PerimeterTrack
        /// </summary>
        /// <param name="SensorID">The database sensor ID</param>
        /// <param name="BaseColor">Color to force on the sensor</param>
        public void SetSensorObjectState(int SensorID, Color BaseColor)
        {
            // Starts with the sensors and tracks in the top-level list.
            List<GenericObject> l = _mapObjectsList.Where(o => o.ObjectType == ObjectType.Sensor ||
                                                               o.ObjectType == ObjectType.PerimeterTrack).ToList();
            // Objects reached through a LinkToObject are added as well, so a sensor shown only via
            // a link is also recoloured.
            foreach(var item in _mapObjectsList.Where(o => o.ObjectType == ObjectType.LinkToObject).ToList())
            {
                if(((LinkToObject)item).LinkedObject.ObjectType == ObjectType.Sensor ||
                   ((LinkToObject)item).LinkedObject.ObjectType == ObjectType.PerimeterTrack)
                {
                    l.Add(((LinkToObject)item).LinkedObject);
                }
            }

            // Every match is recoloured, not just the first. A sensor and a track that share the
            // same number both take the colour.
            for(int k = 0; k < l.Count; k++)
            {
                if(l[k].ObjectType == ObjectType.Sensor && (l[k].UniqueID == SensorID))
                {
                    ((SensorObject)l[k]).BaseColor = BaseColor;
                }

                if(l[k].ObjectType == ObjectType.PerimeterTrack &&
                   (((PerimeterTrackObject)l[k]).UniqueID == SensorID))
                {
                    ((PerimeterTrackObject)l[k]).BaseColor = BaseColor;
                }
            }
        }

        public void SetSensorStatus(int SENSORID, int ALARMSTATUS, int SENSORSTATUS, Color[] StateColors)
        {
        }

        public void SetSensorStatus(int SENSORID, int SENSORALARMSTATUS, Color[] StateColors)
        {
        }

        public void SetSensorStatusColors(Color[] Colors)
        {
            // The array reference itself is stored, so later changes to the caller's array show up
            // here and in getColors.
            m_StateColors = Colors;
        }

        public void ShowGlobalView()
        {
            // The user offsets are set to zero so CenterView works without them. They are put back
            // afterwards so later views keep the user offset.
            float x = xTraslUser;
            float y = yTraslUser;
            float z = zTraslUser;
            xTraslUser = 0;
            yTraslUser = 0;
            zTraslUser = 0;
            CenterView();
            xTraslUser = x;
            yTraslUser = y;
            zTraslUser = z;
        }

        public void ShowWait()
        {
            // Records when the wait state began, alongside the flag that HideWait clears.
            _timeWait = DateTime.Now;
            _waitVisible = true;
        }

        public void HideWait()
        {
            _waitVisible = false;
        }

        /// <summary>
        ///     Convert a 3D map location to a 2D point inside the form where its drawn
        /// </summary>
        /// <param name="SpaceLocation"></param>
        /// <returns></returns>
        public SharpDX.Point Space2Point(Vector3 SpaceLocation)
        {
            // The visible height at the cursor plane is 2·(zTrasl − z_cursor)·tan(deg). For
            // example, deg 45 and a distance of 10 give 20 world units.
            double viewHeight = (zTrasl - z_cursor) / Math.Cos(deg * Math.PI / 180) *
                         Math.Sin(deg * Math.PI / 180) * 2;
            // The view width follows the control's aspect ratio. For an 800×600 control with a
            // height of 20, the width is about 26.67.
            double viewWidth = viewHeight * (double)this.Width / this.Height;
            // The world matrix translation (M41, M42) shifts every object, so it is added to the
            // point before projecting.
            Matrix world = _device.GetTransform(TransformState.World);
            // A point at xTrasl with no world offset maps to (13.33 / 26.67) · 800 = 400, the
            // horizontal centre.
            float x = (float)((SpaceLocation.X + world.M41 + viewWidth / 2
                             - xTrasl) / viewWidth * this.Width);
            // Y is flipped because screen rows grow downward while world Y grows upward.
            float y = (float)((viewHeight / 2
                             + yTrasl - SpaceLocation.Y - world.M42) / viewHeight * this.Height);
            // The coordinates are truncated to whole pixels; Space2PointF keeps the fractions.
            return new SharpDX.Point((int)x, (int)y);
        }

        /// <summary>
        /// Uses the same projection as Space2Point but returns unrounded floats.
        /// </summary>
        public SharpDX.Vector2 Space2PointF(Vector3 SpaceLocation)
        {
            double viewHeight = (zTrasl - z_cursor) / Math.Cos(deg * Math.PI / 180) *
                         Math.Sin(deg * Math.PI / 180) * 2;
            double viewWidth = viewHeight * (double)this.Width / this.Height;
            Matrix world = _device.GetTransform(TransformState.World);
            float x = (float)((SpaceLocation.X + world.M41 + viewWidth / 2
                             - xTrasl) / viewWidth * this.Width);
            float y = (float)((viewHeight / 2
                             + yTrasl - SpaceLocation.Y - world.M42) / viewHeight * this.Height);
            return new SharpDX.Vector2(x, y);
        }

        public void StartCommand(string prompt = "CommandLine: ")
        {
            // The control takes focus first and then hands it to the text box once the panel is
            // shown.
            this.Focus();
            lblPrompt.Text = prompt;
            // Clearing _windowActive and the text box gives each command an empty line.
            _windowActive = false;
            txtCommands.Text = "";
            txtCommands.Enabled = true;
            pnlCommands.Show();
            txtCommands.Focus();
        }

        public void StopPolygon()
        {
            ((SensorGroupArea)m_ObjectActive).Close();
            // A fresh Guid is assigned before ItemAdded is raised, so handlers see the final name.
            m_ObjectActive.Name = Guid.NewGuid();
            if(ItemAdded != null)
            {
                ItemAdded(this, m_ObjectActive, ObjectType.SensorGroupArea);
            }
        }

        public Guid RaiseItemAdded(GenericObject o, ObjectType objectType)
        {
            if(ItemAdded != null)
            {
                // With several subscribers, a multicast delegate returns the value from the last
                // handler.
                return ItemAdded(this, o, objectType);
            }

            // With no subscriber, the caller gets Guid.Empty as the result.
            return Guid.Empty;
        }

        private void CancelTrack()
        {
            // Acts only when exactly one object is selected.
            if(m_SelectedObjectsList != null && m_SelectedObjectsList.Count == 1)
            {
                if(m_SelectedObjectsList.First().Item is PerimeterTrackObject)
                {
                    // A track without a TerminalEnd node is still open, so cancelling removes it
                    // completely.
                    var node = ((PerimeterTrackObject)m_SelectedObjectsList.First().Item).Nodes
                        .Where(o => o.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd).FirstOrDefault();
                    if(node == null)
                    {
                        // Removals from the list are done under a lock on the list itself, the
                        // same lock used by the other removals here.
                        lock(_mapObjectsList)
                        {
                            _mapObjectsList.Remove(m_SelectedObjectsList.First().Item);
                        }
                    }
                }
                else if(m_SelectedObjectsList.First().Item is PolygonArea &&
                        m_SelectedObjectsList.First().Item.Editing)
                {
                    lock(_mapObjectsList)
                    {
                        _mapObjectsList.Remove(m_SelectedObjectsList.First().Item);
                    }
                }
            }
        }

        public void StopPerimeter()
        {
            // With an empty map there is nothing to finish.
            if(_mapObjectsList.Count == 0)
                return;

            if(m_SelectedObjectsList != null && m_SelectedObjectsList.Count == 1)
            {
                if(m_SelectedObjectsList.First().Item is PerimeterTrackObject)
                {
                    // A selected track that already has a TerminalEnd is already closed, so the
                    // method returns without touching the current drawing.
                    var node = ((PerimeterTrackObject)m_SelectedObjectsList.First().Item).Nodes
                        .Where(o => o.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd).FirstOrDefault();
                    if(node != null)
                    {
                        return;
                    }
                }
                else if(m_SelectedObjectsList.First().Item is PolygonArea &&
                        m_SelectedObjectsList.First().Item.Editing)
                {
                    lock(_mapObjectsList)
                    {
                        _mapObjectsList.Remove(m_SelectedObjectsList.First().Item);
                    }
                }
            }

            if(m_AddObjectType == ObjectType.PerimeterNode)
            {
                // A track with a single node has no segment, so it is removed instead of being
                // closed.
                if(CurrentTrack.Nodes.Length == 1)
                {
                    lock(_mapObjectsList)
                    {
                        _mapObjectsList.Remove(CurrentTrack);
                    }
                }
                else
                {
                    // The last node becomes TerminalEnd, which marks the track as finished.
                    CurrentTrack.Nodes[CurrentTrack.Nodes.Length - 1].NodeType =
                        PerimeterNodeObject.PerimeterNodeType.TerminalEnd;
                    if(ItemAdded != null)
                        m_ObjectActive = _mapObjectsList.Last();
                    // Resetting NextNodeType makes the next placed node begin a new track.
                    NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                    if(ItemAdded != null)
                    {
                        m_ObjectActive = CurrentTrack;
                        ItemAdded(this, m_ObjectActive, ObjectType.PerimeterTrack);
                    }
                    // Raised whether or not anyone listens to ItemAdded.
                    PerimeterTrackAdded?.Invoke(this, CurrentTrack.ID);

                    m_StillEditingTrack = false;
                }
            }

            // Geo-zone perimeters follow the same close-or-discard rule, but raise only ItemAdded.
            if(m_AddObjectType == ObjectType.GeoZonePerimeter)
            {
                if(CurrentGeoZoneTrack.Nodes.Length == 1)
                {
                    lock(_mapObjectsList)
                    {
                        _mapObjectsList.Remove(CurrentGeoZoneTrack);
                    }
                }
                else
                {
                    CurrentGeoZoneTrack.Nodes[CurrentGeoZoneTrack.Nodes.Length - 1].NodeType =
                        PerimeterNodeObject.PerimeterNodeType.TerminalEnd;
                    if(ItemAdded != null)
                        m_ObjectActive = _mapObjectsList.Last();
                    NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                    if(ItemAdded != null)
                    {
                        m_ObjectActive = CurrentGeoZoneTrack;
                        ItemAdded(this, m_ObjectActive, ObjectType.GeoZonePerimeter);
                    }

                    m_StillEditingTrack = false;
                }
            }
        }

        /// <summary>
        ///     Align the selected objects
        /// </summary>
        /// <param name="Direction"></param>
        public void UniformaSpaziatura(DirectionType Direction)
        {
            int i = 0;
            // The minimum and maximum start at opposite float extremes, so the first object sets
            // both.
            float maxV = float.MinValue;
            float minV = float.MaxValue;
            GenericObject[] orderList = new GenericObject[m_SelectedObjectsList.Count];
            // Vertical spacing looks at Y; any other direction uses X.
            if(Direction == DirectionType.Vertical)
            {
                foreach(strucSelection s in m_SelectedObjectsList)
                {
                    if(s.Item.CenterPoint.Y < minV)
                    {
                        minV = s.Item.CenterPoint.Y;
                    }

                    if(s.Item.CenterPoint.Y > maxV)
                    {
                        maxV = s.Item.CenterPoint.Y;
                    }
                }
            }
            else
            {
                foreach(strucSelection s in m_SelectedObjectsList)
                {
                    if(s.Item.CenterPoint.X < minV)
                    {
                        minV = s.Item.CenterPoint.X;
                    }

                    if(s.Item.CenterPoint.X > maxV)
                    {
                        maxV = s.Item.CenterPoint.X;
                    }
                }
            }

            for(i = 0; i <= m_SelectedObjectsList.Count - 1; i++)
            {
                // The selected items are copied into an array for sorting; the selection list
                // keeps its order.
                orderList[i] = m_SelectedObjectsList[i].Item;
            }

            // The sort order matches the spacing axis, so objects keep their relative order along
            // it.
            QuickSort<GenericObject> objQuick = new QuickSort<GenericObject>(orderList);
            if(Direction == DirectionType.Vertical)
            {
                objQuick.Sort_V();
            }
            else
            {
                objQuick.Sort_H();
            }

            // The sorted objects are spread evenly between the outer two, which keep their places.
            // For example, with a min of 0, a max of 9 and 4 objects, the step is 3, giving 0, 3,
            // 6 and 9. A single object has no step and stays where it is.
            float DeltaV = orderList.Length > 1 ? (maxV - minV) / (orderList.Length - 1) : 0;
            i = 0;
            foreach(GenericObject o in objQuick.Output)
            {
                // Only the spacing axis changes; the other coordinate and Z are carried over.
                float x = o.CenterPoint.X;
                float y = o.CenterPoint.Y;
                float z = o.CenterPoint.Z;
                if(Direction == DirectionType.Horizontal)
                {
                    x = minV + (i) * DeltaV;
                    o.CenterPoint = new Vector3(x, y, z);
                }
                else
                {
                    y = minV + (i) * DeltaV;
                    o.CenterPoint = new Vector3(x, y, z);
                }

                i += 1;
            }
        }

        /// <summary>
        ///     Update the name of a perimeter node
        /// </summary>
        /// <param name="oldName">Old name</param>
        /// <param name="newName">new name</param>
        public void UpdateNodeName(Guid oldName, Guid newName)
        {
            // Stops at the first node with the old name.
            for(int k = 0; k < _mapObjectsList.Count; k++)
            {
                if(_mapObjectsList[k].ObjectType == ObjectType.PerimeterNode)
                {
                    if(((PerimeterNodeObject)_mapObjectsList[k]).Name == oldName)
                    {
                        ((PerimeterNodeObject)_mapObjectsList[k]).Name = newName;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UpdateNodeName, every node with the old ID is renumbered, not just the first.
        /// </summary>
        public void UpdateNodesID(int oldID, int newID)
        {
            for(int k = 0; k < _mapObjectsList.Count; k++)
            {
                if(_mapObjectsList[k].ObjectType == ObjectType.PerimeterNode)
                {
                    if(((PerimeterNodeObject)_mapObjectsList[k]).ID == oldID)
                    {
                        ((PerimeterNodeObject)_mapObjectsList[k]).ID = newID;
                    }
                }
            }
        }

        public void Zoom_ShowAll()
        {
            CenterView();
        }

        public void Zoom_ZoomIn()
        {
            // Zooms in by a fixed factor of 2.
            ZoomIn(2);
        }

        public void Zoom_ZoomOut()
        {
            // Zooms out by a fixed factor of 2.
            ZoomOut(2);
        }

        /// <param name="VelocityFactor"></param>
        public void ZoomIn_SpeedControlled(float VelocityFactor)
        {
            // Divides the height by the factor. For example, z 100 with factor 2 gives 50, and a
            // factor below 1 raises z. A factor of 0 gives positive infinity for a positive
            // zTrasl, which the cap below turns into MaxZoomOut. No lower bound is applied here.
            float newZ = zTrasl;
            newZ /= VelocityFactor;
            if(newZ > MaxZoomOut)
                newZ = MaxZoomOut;
            zTrasl = newZ;
        }

        public void ZoomTo(Vector3 Destination, Vector3 Rotation = default)
        {
            // The target height is capped at MaxZoomOut before anything is stored.
            if(Destination.Z > MaxZoomOut)
            {
                Destination.Z = MaxZoomOut;
            }

            StepsCompleted = 0;
            // The current position and rotation become the start of the move.
            location_from = new Vector3(xTrasl, yTrasl, zTrasl);
            location_to = Destination;
            rotation_from = new Vector3(xRotat, yRotat, zRotat);
            rotation_to = Rotation;
            // The early exit compares only locations, so a rotation-only change does not start the
            // timer.
            if(location_to == location_from)
                return;
            if(TimerSpostamento != null)
            {
                TimerSpostamento.Stop();
            }

            // The motion timer is restarted with a 20 ms interval.
            TimerSpostamento.Interval = 20;
            TimerSpostamento.Start();
        }

        public void ZoomToItem(Guid Name)
        {
            // The first object with this Name is used, whatever its type.
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.Name == Name)
                {
                    ZoomToItem(o);
                    return;
                }
            }
        }

        public void ZoomToItem(int UniqueID)
        {
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.UniqueID == UniqueID)
                {
                    ZoomToItem(o);
                    return;
                }
            }
        }

        public void ZoomToItem(GenericObject Item)
        {
            // Keeps the current height and only pans to the item.
            ZoomToItem(Item, zTrasl);
        }

        public void ZoomToItem(GenericObject Item, float z)
        {
            if(Item == null)
            {
                return;
            }

            Vector3 p;
            // Perimeter tracks use a centre computed from their shape instead of CenterPoint.
            if(Item.ObjectType == ObjectType.PerimeterTrack)
            {
                p = GetPerimeterCenterPoint((PerimeterTrackObject)Item);
            }
            else
            {
                p = Item.CenterPoint;
            }

            StepsCompleted = int.MaxValue;
            // m_WorldTranslate is added to the X and Y of the object's point, while Z comes from
            // the argument.
            ZoomTo(new Vector3(p.X + m_WorldTranslate.X, p.Y + m_WorldTranslate.Y, z));
        }

        public void ZoomToItemByDeviceId(Guid DeviceId)
        {
            foreach(GenericObject o in _mapObjectsList)
            {
                if(o.DeviceID == DeviceId)
                {
                    ZoomToItem(o);
                    return;
                }
            }
        }

        /// <summary>
        ///     Moves the camera to the given point at once and raises the map moved notification
        /// </summary>
        /// <param name="Destination"></param>
        public void ZoomToPointImmediately(Vector3 Destination)
        {
            // The values are set directly, with no animation and no MaxZoomOut cap, and listeners
            // are then told the map moved.
            xTrasl = Destination.X;
            yTrasl = Destination.Y;
            zTrasl = Destination.Z;
            RaiseMapMoved();
        }

        internal Color[] getColors()
        {
            // Returns the same array given to SetSensorStatusColors.
            return m_StateColors;
        }

        #region "Overrides"

        /// <summary>
        /// Left empty without calling the base, so no Paint event is raised; the picture comes from
        /// Render in the timer loop.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            // Only pauses refreshing. ResumeRefresh is called in the timer loop after a pending
            // presentation change succeeds.
            SuspendRefresh();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        #endregion



        private void _timerLoop_Tick(object sender, EventArgs e)
        {
            // Nothing is drawn for a zero-size control, in the designer, without a
            // MainHandleControl or while the parent form is hidden.
            if(this.Width <= 0 || this.Height <= 0) return;

            if(DesignMode)
                return;

            if(MainHandleControl == null)
                return;
            if(ParentForm == null || !ParentForm.Visible)
                return;

            // The timer is stopped around Render so a slow frame does not let ticks pile up.
            _timerLoop.Stop();
            Render();
            _timerLoop.Start();

            // _requestResize counts the presentation change attempts that remain.
            if(_requestResize > 0)
            {
                SuspendRefresh();
                try
                {
                    ChangePresentation();
                }
                catch(Exception ex)
                {
                    log.Error("Error Changing Presentation", ex);
                    // Each failure waits 500 ms and uses up one attempt. Starting from 3, the
                    // first two failures report #2 and #1, and the third reaches 0 and triggers
                    // full device recovery.
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(500));
                    _requestResize--;
                    if(_requestResize == 0)
                    {
                        Error?.Invoke(this, "Unable to recover device... try to reinizialize all", ex);
                        ManageDeviceNotReset();
                    }
                    else
                    {
                        Error?.Invoke(this, $"Failed ChangePresentation #{_requestResize}", ex);
                    }

                    // Returning here leaves refresh suspended, so the next tick tries again.
                    return;
                }

                ResumeRefresh();
                // On success the counter is cleared so later ticks skip this block.
                _requestResize = 0;
            }
        }



        #region "Sfondo"


        private void AdaptBgBitmap(Stream BackgroundBitmap)
        {
            // The stream is decoded into a bitmap and goes through the same path as the other
            // overloads.
            Bitmap OriginalBMP = (Bitmap)Image.FromStream(BackgroundBitmap);
            AdaptBgBitmap(OriginalBMP);
        }

        private void AdaptBgBitmap(string FileName)
        {
            Bitmap OriginalBMP = (Bitmap)Image.FromFile(FileName);
            AdaptBgBitmap(OriginalBMP);
        }

        private void AdaptBgBitmap(Bitmap OriginalBMP)
        {
            // The unscaled input is kept; everything below works on a possibly scaled copy.
            m_originalBmp = OriginalBMP;
            Bitmap Source;
            Graphics g;
            Size OldBMPSize = OriginalBMP.Size;
            Capabilities capabilities = _device.Capabilities;
            float maxH = capabilities.MaxTextureHeight;
            float maxW = capabilities.MaxTextureWidth;
            SizeF newSize = new SizeF();
            // An image as large as or larger than the device texture limit is scaled so its longer
            // side fits. For example, 8000×4000 with a 4096 limit becomes 4096×2048.
            if(OriginalBMP.Width >= maxW || OriginalBMP.Height >= maxH)
            {
                if(OldBMPSize.Width > OldBMPSize.Height)
                {
                    newSize.Width = maxW;
                    newSize.Height = OldBMPSize.Height * maxW / OldBMPSize.Width;
                }
                else
                {
                    newSize.Height = maxH;
                    newSize.Width = OldBMPSize.Width * maxH / OldBMPSize.Height;
                }

                Bitmap scaledBmp = new Bitmap((int)newSize.Width, (int)newSize.Height);
                using(Graphics g2 = Graphics.FromImage(scaledBmp))
                {
                    g2.DrawImage(OriginalBMP, 0, 0, (int)newSize.Width, (int)newSize.Height);
                }

                OriginalBMP = scaledBmp;
                OldBMPSize = OriginalBMP.Size;
            }


            // The longer side decides the size of the square texture.
            int CatetoMaggiore;
            if(OldBMPSize.Width > OldBMPSize.Height)
            {
                CatetoMaggiore = OldBMPSize.Width;
            }
            else
            {
                CatetoMaggiore = OldBMPSize.Height;
            }


            double potenzadi2 = 0;
            // Finds the smallest power of two that is at least the longer side. For example, 3000
            // gives 4096, since 2048 is too small.
            for(int j = 0; ; j++)
            {
                potenzadi2 = Math.Pow(2, j);
                if(potenzadi2 >= CatetoMaggiore)
                    break;
            }

            Source = new Bitmap((int)potenzadi2, (int)potenzadi2);
            g = Graphics.FromImage(Source);
            g.Clear(Color.Transparent);
            // The image is centred on a transparent square. For 3000×2000 on 4096, it is drawn at
            // (548, 1048).
            g.DrawImage(OriginalBMP, (float)(potenzadi2 - OldBMPSize.Width) / 2,
                (float)(potenzadi2 - OldBMPSize.Height) / 2, OldBMPSize.Width, OldBMPSize.Height);
            // If the power of two still reaches the device limit, the square is shrunk to half the
            // maximum width by half the maximum height.
            if(potenzadi2 >= capabilities.MaxTextureWidth || potenzadi2 >= capabilities.MaxTextureHeight)
            {
                int newWidth = (int)(maxW / 2);
                int newHeight = (int)(maxH / 2);
                Bitmap shrunkBmp = new Bitmap(newWidth, newHeight);
                using(Graphics g3 = Graphics.FromImage(shrunkBmp))
                {
                    g3.DrawImage(Source, 0, 0, newWidth, newHeight);
                }

                Source = shrunkBmp;
            }


            // The size before padding is stored, not the texture size.
            m_BgSize = OldBMPSize;

            MemoryStream mStream = new MemoryStream();
            // PNG keeps the transparent padding when the bitmap passes through the stream to
            // Texture.FromStream.
            Source.Save(mStream, ImageFormat.Png);
            mStream.Position = 0;
            m_BgTexture = Texture.FromStream(_device, mStream, Usage.None, Pool.Managed);
            Source.Dispose();
            mStream.Close();
            g.Dispose();
        }
        #endregion

        /// <summary>
        ///     Helper function to add a white background square at a given location and a given size
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private Vertex[] AddButton(Vector3 Location, SizeF size)
        {
            // The vertices run top-left, bottom-left, top-right and bottom-right. The top pair is
            // lighter than the bottom pair, giving a vertical shade. Z is always 0, whatever
            // Location.Z is.
            Vertex[] Buttons = new Vertex[4];
            Buttons[0].Position = new Vector3(Location.X - size.Width / 2, Location.Y + size.Height / 2, 0);
            Buttons[0].Color = Color.FromArgb(248, 247, 243).ToArgb();
            Buttons[1].Position = new Vector3(Location.X - size.Width / 2, Location.Y - size.Height / 2, 0);
            Buttons[1].Color = Color.FromArgb(192, 192, 168).ToArgb();
            Buttons[2].Position = new Vector3(Location.X + size.Width / 2, Location.Y + size.Height / 2, 0);
            Buttons[2].Color = Color.FromArgb(248, 247, 243).ToArgb();
            Buttons[3].Position = new Vector3(Location.X + size.Width / 2, Location.Y - size.Height / 2, 0);
            Buttons[3].Color = Color.FromArgb(192, 192, 168).ToArgb();
            return Buttons;
        }

        /// <summary>
        ///     Add a circle like highlight to the map at a given location and a given size
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private Vertex[] AddCircle(Vector3 Location, float size)
        {
            Vertex v = default(Vertex);
            double a = 0;
            // Index 0 is the centre, followed by 17 points around it.
            Vertex[] ret = new Vertex[17 + 1];
            v.Position = Location;
            // Alpha 40 out of 255 makes the highlight mostly transparent.
            v.Color = Color.FromArgb(40, 220, 20, 60).ToArgb();
            ret[0] = v;
            for(int i = 1; i <= 17; i++)
            {
                // The step is π/8, so point 16 lands back on angle 0 and point 17 repeats the
                // angle of point 1.
                a = 2 * Math.PI / 16 * i;
                v.Position = new Vector3((float)(Location.X + size * Math.Cos(a)),
                    (float)(Location.Y + size * Math.Sin(a)), Location.Z);
                v.Color = Color.FromArgb(40, 220, 20, 60).ToArgb();
                ret[i] = v;
            }

            return ret;
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

    }
}
