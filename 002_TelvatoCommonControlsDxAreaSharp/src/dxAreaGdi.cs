/*
 * A WinForms user control that draws a map and its sensor, group and perimeter markers as stacked
 * GDI+ bitmaps in picArea, and lets the user zoom by dragging a box or pan by dragging. OpenMap
 * stores the map stream, the object list, the file type and a view centre, then Render builds up
 * to four cached layers and stacks them: background (line lists for DwgCad files, a bitmap image
 * otherwise), a contrast veil, a selection box and the markers. Every background render reloads
 * _mddi from the stream. The marker layer and the mouse handlers rely on _mddi to convert between
 * map and pixel coordinates, so the background has to be drawn first. Mouse-down hit-tests the
 * markers' last drawn Bounds and starts a 30 ms timer that redraws overlays during a drag.
 * Mouse-up either reframes the view on the dragged box or shifts it by the drag distance, then
 * redraws everything.
 */
using Telvato.CommonControls.DxAreaSharp.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static Telvato.CommonControls.DxAreaSharp.dxArea;

namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// UserControl that hosts picArea and keeps the layer bitmaps and view state shared by the
    /// render and mouse methods below.
    /// </summary>
    public class dxAreaGdi : UserControl
    {
        #region Private UserVariables

        /// <summary>
        /// Map source stream, read again by RenderLvlBackground on every background render.
        /// </summary>
        private MemoryStream _ms;
        /// <summary>
        /// Marker list, replaced by SortObjects with a sorted copy; its items receive CenterPoint,
        /// Selected, RefId and Bounds while the control runs.
        /// </summary>
        private List<MapObjectDataInfo> _objects;
        /// <summary>
        /// Chooses the background path (DwgCad line drawing or bitmap image) and the sign of the Y
        /// adjustment in box zoom.
        /// </summary>
        private FileType _fileType;
        /// <summary>
        /// View centre handed to dxArea.GetCenterPoint on each background render; since _mddi is
        /// rebuilt there, this field is what carries zoom and pan from one render to the next.
        /// </summary>
        private SharpDX.Vector3 _centerPoint;
        private SharpDX.Vector3 _userDefinedCenterPoint;
        /// <summary>
        /// Rebuilt from _ms by each background render; every Space2Point or Point2Space call goes
        /// through it, so it is null until the first OpenMap or Render with background enabled.
        /// </summary>
        private MapDataInfo _mddi;
        /// <summary>
        /// Cached layers, each sized to the last outputSize; Render redraws only the flagged ones
        /// and reuses the rest when stacking.
        /// </summary>
        private Bitmap _lvlBackground;
        private Bitmap _lvlObjects;
        private Bitmap _lvlSelection;
        private Bitmap _lvlOpacity;
        /// <summary>
        /// Normalised drag box in picArea pixels, written only by RenderLvlSelection and read by
        /// MouseUp to decide on and frame a box zoom.
        /// </summary>
        private Rectangle _rectSelectionArea;
        /// <summary>
        /// Drag start and latest mouse position in pixels; their difference is the live pan offset
        /// and the selection box corners.
        /// </summary>
        private Point _pStartDrag;
        private Point _pCurrent;
        private bool _dragging;
        /// <summary>
        /// Redraw timer that runs only between MouseDown and MouseUp.
        /// </summary>
        private Timer _tRefresh;

        private enumMouseMode _mouseMode;
        /// <summary>
        /// Alpha (0 to 255) of the veil that RenderLvlContrast paints in BackColor over the
        /// background.
        /// </summary>
        private byte _contrast;

        /// <summary>
        /// Set when mouse-down lands on a marker; MouseUp then skips zoom and pan so clicking a
        /// marker only selects it.
        /// </summary>
        private bool _itemClicked;
        private bool suspendDraw;

        #endregion 

        #region Public Properties

        public enumMouseMode MouseMode
        {
            get { return _mouseMode; }
            // Only the Selection and Move values change the cursor; any other value leaves the
            // current cursor as it is.
            set
            {
                _mouseMode = value;
                switch (value)
                {
                    case enumMouseMode.Selection:

                        picArea.Cursor = Cursors.Default;
                        break;

                    case enumMouseMode.Move:

                        picArea.Cursor = Cursors.SizeAll;
                        break;

                }
            }

        }

        public byte Contrast
        {
            get { return _contrast; }
            // Redraws just the contrast layer and restacks the cached ones, so a new value shows
            // at once without reloading the map.
            set
            {
                _contrast = value;
                picArea.BackgroundImage = Render(picArea.Size, false, false, false, true);
            }
        }

        #endregion 

        #region Parto dall'inizio

        /// <summary>
        /// Builds the child controls, wires the mouse handlers and prepares a 30 ms timer that
        /// stays stopped until a mouse button is pressed.
        /// </summary>
        public dxAreaGdi()
        {
            InitializeComponent();

            _tRefresh = new Timer();
            _tRefresh.Interval = 30;
            _tRefresh.Tick += _tRefresh_Tick;

            picArea.MouseDown += picArea_MouseDown;
            picArea.MouseUp += picArea_MouseUp;
            picArea.MouseMove += picArea_MouseMove;

            // Zero alpha makes the contrast veil fully transparent until Contrast is set.
            _contrast = 0x00;
            pbDraw.Hide();
        }




        #endregion 

        #region Ricalcolo cose livelli gdi

        /// <summary>
        /// Fires every 30 ms during a drag. In Selection mode it redraws the selection box from
        /// _pCurrent; in any mode it restacks the cached background and markers with the current
        /// drag offset, which gives the live pan preview in Move mode.
        /// </summary>
        private void _tRefresh_Tick(object sender, EventArgs e)
        {
            if (_mouseMode == enumMouseMode.Selection)
            {
                picArea.BackgroundImage = Render(picArea.Size, false, false, true, true);
            }
            else
            {
                picArea.BackgroundImage = Render(picArea.Size, false, false, false, true);
            }
        }

        #endregion

        #region eventi dei mouse
        /// <summary>
        /// Records the pointer only while a button is held; the timer picks the value up on its
        /// next tick.
        /// </summary>
        private void picArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
            {
                _pCurrent = e.Location;
            }
        }

        /// <summary>
        /// Stopping the timer and clearing _dragging first means the final Render calls below draw
        /// with no drag offset.
        /// </summary>
        private void picArea_MouseUp(object sender, MouseEventArgs e)
        {
            _tRefresh.Stop();
            _dragging = false;
            if (_itemClicked == false)
            {
                switch (_mouseMode)
                {
                    case enumMouseMode.Selection:

                        // A box wider or taller than 10 pixels counts as a zoom request; a plain
                        // click leaves a zero-size box from MouseDown's render, so it does
                        // nothing. A 5 × 40 drag still zooms.
                        if (_rectSelectionArea.Width > 10 || _rectSelectionArea.Height > 10)
                        {
                            int direction = 1;
                            if (_fileType == FileType.DwgCad)
                            {
                                direction = -1;
                            }
                            else
                            {
                                direction = 1;
                            }
                            // xAdj is minus the horizontal middle of Bounds: with Left 0 and Right
                            // 100 it is -50. yAdj is the vertical middle, (Top + Bottom) / 2, with
                            // its sign flipped for DwgCad files.
                            int xAdj = (int)((-_mddi.Bounds.Left) - ((_mddi.Bounds.Right - (_mddi.Bounds.Left)) / 2f));
                            int yAdj = (int)(direction * (_mddi.Bounds.Top - ((_mddi.Bounds.Top - _mddi.Bounds.Bottom) / 2f)));


                            // Both box corners are mapped to space through the current _mddi; pC
                            // is their midpoint and becomes the new view centre after the Bounds
                            // adjustment.
                            var p1 = _mddi.Point2Space(_rectSelectionArea.Location);
                            var p2 = _mddi.Point2Space(_rectSelectionArea.Location + _rectSelectionArea.Size);
                            var pC = new Point(p1.X + (int)((p2.X - p1.X) / 2), p2.Y + (int)((p1.Y - p2.Y) / 2));

                            // The box height in space sets the new Z through getZ, so a smaller
                            // box gives a smaller Z.
                            float viewHeight = p2.Y - p1.Y;
                            float Z = getZ(viewHeight);



                            _mddi.InitialPoint = new SharpDX.Vector3(pC.X + xAdj, pC.Y + yAdj, Z);
                            // Copying into _centerPoint is what lets the view survive, because the
                            // Render below rebuilds _mddi and takes InitialPoint again from
                            // GetCenterPoint(_centerPoint).
                            _centerPoint = _mddi.InitialPoint;
                            picArea.BackgroundImage = Render(picArea.Size, true, true, true, true);
                        }
                        break;

                    case enumMouseMode.Move:

                        // The pixel drag is converted to a space delta and subtracted, so the map
                        // follows the pointer; e.g. a drag that maps to +20 in X moves the centre
                        // 20 units toward lower X.
                        var p0 = _mddi.Point2Space(_pStartDrag);
                        var pNew = _mddi.Point2Space(_pCurrent);
                        int dX = pNew.X - p0.X;
                        int dY = pNew.Y - p0.Y;
                        _mddi.InitialPoint = new SharpDX.Vector3(_mddi.InitialPoint.X - dX, _mddi.InitialPoint.Y - dY, _mddi.InitialPoint.Z);
                        _centerPoint = _mddi.InitialPoint;
                        picArea.BackgroundImage = Render(picArea.Size, true, true, true, true);

                        break;
                }
            }

            // Reset here so the next press starts from a clean state even when no zoom or pan ran.
            _itemClicked = false;



        }

        /// <summary>
        /// Hit-tests every marker against the Bounds it got in the last object render. Each hit is
        /// marked Selected and each miss is cleared, so overlapping markers can all become selected
        /// together.
        /// </summary>
        private void picArea_MouseDown(object sender, MouseEventArgs e)
        {
            _itemClicked = false;
            if (_objects != null)
            {
                foreach (MapObjectDataInfo objGraf in _objects)
                {
                    if (objGraf.Bounds.Contains(e.Location))
                    {
                        _itemClicked = true;
                        objGraf.Selected = true;
                    }
                    else
                    {
                        objGraf.Selected = false;
                    }
                }
            }

            // Start and current point are made equal, so the first selection box and pan offset
            // are zero.
            _pCurrent = e.Location;
            _pStartDrag = e.Location;

            _tRefresh.Start();
            // _dragging must be true before the Render below so RenderLvlSelection rebuilds
            // _rectSelectionArea as an empty box, wiping the previous drag's box; the object layer
            // is redrawn so selection colours change at once.
            _dragging = true;
            picArea.BackgroundImage = Render(picArea.Size, false, true, true, true);

        }

        #endregion 

        #region metodi esterni

        /// <summary>
        /// Returns the live instance, which is replaced on every background render.
        /// </summary>
        public MapDataInfo getMapDataInfo()
        {
            return _mddi;
        }

        /// <summary>
        /// Stores the map and view centre, then renders every layer at outputSize. picArea shows
        /// the result with Zoom layout, so a size other than picArea's gets scaled to fit.
        /// </summary>
        public void OpenMap(MemoryStream ms, List<MapObjectDataInfo> objects, FileType fileType, float X, float Y, float Z, Size outputSize)
        {
            _ms = ms;
            _objects = objects;
            _centerPoint = new SharpDX.Vector3(X, Y, Z);
            _userDefinedCenterPoint = _centerPoint;
            _fileType = fileType;

            // Sorting has to come before the render, because marker numbers are handed out in list
            // order.
            SortObjects();

            picArea.BackgroundImage = Render(outputSize, true, true, true, true);

        }

        /// <summary>
        /// Gives sensors and groups the centre parsed from their XML and every other type (0, 0),
        /// then orders by Y descending and X ascending. For centres (0,10), (5,10) and (3,2) the
        /// order is (0,10), (5,10), (3,2), which become marker numbers 1, 2 and 3. The caller's
        /// list keeps its own order.
        /// </summary>
        private void SortObjects()
        {
            foreach (MapObjectDataInfo mdo in _objects)
            {
                switch (mdo.ObjectType)
                {
                    case "SensorObject":
                        var sensor = new SensorObject();
                        sensor.ParseXml(mdo.XmlData);
                        mdo.CenterPoint = sensor.CenterPoint;
                        break;
                    case "SensorGroupObject":
                        var group = new GroupObject();
                        group.ParseXml(mdo.XmlData);
                        mdo.CenterPoint = group.CenterPoint;
                        break;
                    default:
                        mdo.CenterPoint = new SharpDX.Vector3(0, 0, 0);
                        break;
                }
            }


            _objects = _objects.OrderByDescending(o => o.CenterPoint.Y).ThenBy(o => o.CenterPoint.X).ToList();

        }

        /// <summary>
        /// Same as the other overload, using picArea's current size.
        /// </summary>
        public void OpenMap(MemoryStream ms, List<MapObjectDataInfo> objects, FileType fileType, float X, float Y, float Z)
        {

            OpenMap(ms, objects, fileType, X, Y, Z, picArea.Size);


        }

        /// <summary>
        /// Scales Z by 1/1.1 while keeping _centerPoint's X and Y, e.g. 1000 becomes about 909.1
        /// (ZoomOut turns it into 1100). Z is read from _mddi, so OpenMap must have run first.
        /// </summary>
        public void ZoomIn()
        {
            float Z = _mddi.InitialPoint.Z;
            Z = Z / 1.1f;
            _centerPoint = new SharpDX.Vector3(_centerPoint.X, _centerPoint.Y, Z);

            RefreshView();
        }

        public void ZoomOut()
        {
            float Z = _mddi.InitialPoint.Z;
            Z = Z * 1.1f;
            _centerPoint = new SharpDX.Vector3(_centerPoint.X, _centerPoint.Y, Z);

            RefreshView();
        }



        /// <summary>
        /// Gives the distance at which a view of height viewHeight fills a 22.5° half-angle, i.e.
        /// half the height divided by tan 22.5°. For viewHeight 200: half is 100, Z1 is about
        /// 261.3, and the result is about 241.4. The sign of viewHeight is ignored and 0 gives 0.
        /// </summary>
        public static float getZ(float viewHeight)
        {
            var collHeight = Math.Abs(viewHeight) / 2;
            var Theta = 22.5 * 2 * Math.PI / 360;
            var Z1 = (float)(collHeight / Math.Sin(Theta));

            return (float)Math.Sqrt((Z1 * Z1) - (collHeight * collHeight));
        }

        /// <summary>
        /// Full redraw; the background pass turns _centerPoint into a fresh _mddi.InitialPoint.
        /// </summary>
        private void RefreshView()
        {
            picArea.BackgroundImage = Render(picArea.Size, true, true, true, true);
        }

        /// <summary>
        /// Keeps the objects whose last drawn Bounds, rounded to whole pixels, sit wholly inside a
        /// rectangle of outputSize at the origin; markers partly off the edge are left out.
        /// </summary>
        public List<MapObjectDataInfo> getObjects(Size outputSize)
        {
            List<MapObjectDataInfo> result = new List<MapObjectDataInfo>();
            Rectangle rectView = new Rectangle(new Point(0, 0), outputSize);
            if (_objects != null)
            {
                foreach (MapObjectDataInfo objGraf in _objects)
                {
                    if (rectView.Contains(Rectangle.Round(objGraf.Bounds)))
                    {
                        result.Add(objGraf);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Draws into a bitmap already set as picArea's image and pumps messages between steps, so
        /// the user watches the map build. Overlays are redrawn first, before the background.
        /// </summary>
        public void RenderLive(bool lvlBackground = true, bool lvlObjects = true, bool lvlSelection = true, bool lvlOpacity = true)
        {
            var outputSize = picArea.Size;

            Bitmap result = new Bitmap(picArea.Width, picArea.Height);

            Graphics graphics = Graphics.FromImage(result);
            graphics.Clear(this.BackColor);
            picArea.BackgroundImage = result;

            // Lets picArea paint the cleared image before the slower layer work starts.
            Application.DoEvents();

            if (lvlOpacity)
            {
                _lvlOpacity = null;
                _lvlOpacity = RenderLvlContrast(outputSize);
            }
            if (lvlObjects)
            {
                _lvlObjects = null;
                _lvlObjects = RenderLvlObjects(outputSize);
            }
            if (lvlSelection && _mouseMode == enumMouseMode.Selection)
            {
                _lvlSelection = null;
                _lvlSelection = RenderLvlSelection(outputSize);
            }

            int dX = 0;
            int dY = 0;
            if (_mouseMode == enumMouseMode.Move && _dragging)
            {
                dX = _pCurrent.X - _pStartDrag.X;
                dY = _pCurrent.Y - _pStartDrag.Y;
            }

            if (lvlBackground)
            {
                if (_fileType == FileType.DwgCad)
                {
                    _lvlBackground = new Bitmap(outputSize.Width, outputSize.Height);
                    Graphics gBg = Graphics.FromImage(_lvlBackground);
                    Bitmap sliceLayer = new Bitmap(outputSize.Width, outputSize.Height);

                    for (int i = 1; i <= 10; i++)
                    {
                        sliceLayer = RenderLvlBackground(outputSize, i);

                        gBg.DrawImage(sliceLayer, new PointF(dX, dY));
                        graphics.DrawImage(_lvlBackground, new PointF(dX, dY));

                        if (_lvlOpacity != null)
                        {
                            graphics.DrawImage(_lvlOpacity, new PointF(dX, dY));
                        }
                        if (_lvlSelection != null && _mouseMode == enumMouseMode.Selection)
                        {
                            graphics.DrawImage(_lvlSelection, new PointF(dX, dY));
                        }
                        if (_lvlObjects != null)
                        {
                            graphics.DrawImage(_lvlObjects, new PointF(dX, dY));
                        }
                        picArea.Refresh();
                        Application.DoEvents();
                    }
                    gBg.Dispose();
                }
                else
                {
                    _lvlBackground = null;
                    // The bitmap path ignores the slice number, so a single pass draws the whole
                    // image.
                    _lvlBackground = RenderLvlBackground(outputSize, 10);
                    // The layers just built are stacked as Render stacks them.
                    using (Bitmap layers = Render(outputSize, false, false, false, false))
                    {
                        graphics.DrawImage(layers, 0, 0);
                    }
                }

            }



            picArea.BackgroundImage = result;
            picArea.Refresh();
            Application.DoEvents();

        }

        /// <summary>
        /// Redraws each flagged layer, then stacks in the order background, contrast, selection,
        /// markers onto a new bitmap of outputSize. Layers that are not flagged are reused from
        /// cache even if they were built at another size. The selection layer is built and drawn
        /// only in Selection mode.
        /// </summary>
        private Bitmap Render(Size outputSize, bool lvlBackground = true, bool lvlObjects = true, bool lvlSelection = true, bool lvlOpacity = true)
        {


            // Background goes first because it rebuilds _mddi, which the marker layer needs for
            // Space2Point.
            if (lvlBackground)
            {
                _lvlBackground = null;
                _lvlBackground = RenderLvlBackground(outputSize, 0);
            }
            if (lvlOpacity)
            {
                _lvlOpacity = null;
                _lvlOpacity = RenderLvlContrast(outputSize);
            }
            if (lvlObjects)
            {
                _lvlObjects = null;
                _lvlObjects = RenderLvlObjects(outputSize);
            }
            if (lvlSelection && _mouseMode == enumMouseMode.Selection)
            {
                _lvlSelection = null;
                _lvlSelection = RenderLvlSelection(outputSize);
            }

            Bitmap result = new Bitmap(outputSize.Width, outputSize.Height);
            Graphics graphics = Graphics.FromImage(result);

            int dX = 0;
            int dY = 0;
            // During a Move drag every layer is shifted by the raw pixel drag, giving a preview
            // before MouseUp commits the pan.
            if (_mouseMode == enumMouseMode.Move && _dragging)
            {
                dX = _pCurrent.X - _pStartDrag.X;
                dY = _pCurrent.Y - _pStartDrag.Y;
            }
            if (_lvlBackground != null)
            {
                graphics.DrawImage(_lvlBackground, new PointF(dX, dY));
            }
            if (_lvlOpacity != null)
            {
                graphics.DrawImage(_lvlOpacity, new PointF(dX, dY));
            }
            if (_lvlSelection != null && _mouseMode == enumMouseMode.Selection)
            {
                graphics.DrawImage(_lvlSelection, new PointF(dX, dY));
            }
            if (_lvlObjects != null)
            {
                graphics.DrawImage(_lvlObjects, new PointF(dX, dY));
            }

            return result;
        }

        /// <summary>
        /// Rebuilds _mddi from the stream at outputSize, centres it on _centerPoint and draws
        /// either gray line segments (DwgCad) or the background image. Slice 0 draws every line;
        /// slices 1 to 10 draw one tenth each.
        /// </summary>
        private Bitmap RenderLvlBackground(Size outputSize, int slice)
        {

            Point point1;
            Point point2;
            Bitmap result = new Bitmap(outputSize.Width, outputSize.Height);

            Graphics graphics = Graphics.FromImage(result);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;


            if (_fileType == FileType.DwgCad)
            {


                _mddi = MapDwgDataInfo.FromStream(_ms);
                _mddi.OutputSize = outputSize;
                _mddi.MapObjects = _objects;

                var mdwgi = (MapDwgDataInfo)_mddi;

                float viewHeight;
                SharpDX.Vector3 origin = dxArea.GetCenterPoint(_mddi.Size, outputSize, _centerPoint, out viewHeight);
                _mddi.InitialPoint = origin;

                // Only segments whose projected end points lie strictly inside this fixed range on
                // both axes are drawn; anything beyond it is skipped.
                int xMax = 1076741951;
                int xMin = -1076741760;

                int count = 0;
                foreach (sLine line in mdwgi.LineList)
                {
                    count += 1;
                    // count starts at 1, so the first line has remainder 1 and falls in slice 1.
                    Math.DivRem(count, 10, out int remainder);
                    if (remainder == slice % 10 || slice == 0)
                    {




                        point1 = _mddi.Space2Point(line.StartPoint);
                        point2 = _mddi.Space2Point(line.EndPoint);

                        if (point1.X < xMax && point1.X > xMin && point2.X < xMax && point2.X > xMin && point1.Y < xMax && point1.Y > xMin && point2.Y < xMax && point2.Y > xMin)
                        {
                            graphics.DrawLine(Pens.Gray, point1, point2);
                        }
                    }
                }



            }
            else
            {



                // Any file type other than DwgCad is read as a bitmap map, and _mddi.Size is set
                // from the image size before the centre is computed.
                _mddi = MapBmpDataInfo.FromStream(_ms);
                _mddi.OutputSize = outputSize;
                _mddi.MapObjects = _objects;

                var mbmpi = (MapBmpDataInfo)_mddi;
                Bitmap bgImage = mbmpi.Background;
                _mddi.Size = bgImage.Size;

                float viewHeight;
                SharpDX.Vector3 origin = dxArea.GetCenterPoint(_mddi.Size, outputSize, _centerPoint, out viewHeight);
                _mddi.InitialPoint = origin;

                // Example: a 1000 × 500 image has aspectRatio 0.5, so a drawn height of 300 px
                // gives a width of 600 px. The image keeps its proportions, at the output's pixels
                // per map unit, and its top-left corner sits where the corner of Bounds projects.
                float pxl2cmFactor = outputSize.Height / _mddi.VisibleBounds.Height;

                var aspectRatio = (float)bgImage.Height / bgImage.Width;

                Rectangle bgRect = new Rectangle();
                bgRect.Height = (int)(bgImage.Height * pxl2cmFactor);
                bgRect.Width = (int)(bgRect.Height / aspectRatio);


                Point zeroCoord = _mddi.Space2Point(_mddi.Bounds.Left, -_mddi.Bounds.Top);
                bgRect.Location = zeroCoord;

                graphics.DrawImage(bgImage, bgRect);




            }
            graphics.Dispose();
            GC.Collect();
            return result;

        }

        /// <summary>
        /// Returns a transparent bitmap unless a drag is in progress. In that case it stores the
        /// box spanned by the two points, with min/max so that dragging in any direction gives a
        /// positive size, and draws it as a translucent fill with an outline.
        /// </summary>
        private Bitmap RenderLvlSelection(Size outputSize)
        {
            Bitmap result = new Bitmap(outputSize.Width, outputSize.Height);

            if (_dragging)
            {

                Graphics graphics = Graphics.FromImage(result);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                Point p1 = new Point(Math.Min(_pCurrent.X, _pStartDrag.X), Math.Min(_pCurrent.Y, _pStartDrag.Y));
                Point p2 = new Point(Math.Max(_pCurrent.X, _pStartDrag.X), Math.Max(_pCurrent.Y, _pStartDrag.Y));
                _rectSelectionArea = new Rectangle(p1, new Size(p2.X - p1.X, p2.Y - p1.Y));

                graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.CornflowerBlue)), _rectSelectionArea);
                graphics.DrawRectangle(new Pen(Color.CornflowerBlue), _rectSelectionArea);

                graphics.Dispose();
                GC.Collect();

            }

            return result;
        }

        /// <summary>
        /// Draws each sensor (circle), sensor group (square) and perimeter (bar segments plus node
        /// dots). Numbers run from 1 in list order and only these three types use one. Each
        /// marker's Bounds is set to its inner shape, which MouseDown then hit-tests. Nothing is
        /// drawn while _mddi is null.
        /// </summary>
        private Bitmap RenderLvlObjects(Size outputSize)
        {
            Point point;
            Bitmap result = new Bitmap(outputSize.Width, outputSize.Height);
            Graphics graphics = Graphics.FromImage(result);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (_mddi != null)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                int nextRefId = 1;

                // Unselected markers get a black inner fill and selected ones dark red, always
                // with a white number on top.
                Color sensorForeColor = Color.Black;
                Color sensorSelectedForeColor = Color.DarkRed;

                Color fillColor;

                const int smallDiameter = 24;
                const int largeDiameter = 30;
                int diameter;

                foreach (MapObjectDataInfo obj in _objects)
                {



                    if (obj.Selected == false)
                    {
                        fillColor = sensorForeColor;
                    }
                    else
                    {
                        fillColor = sensorSelectedForeColor;
                    }

                    if (obj.ObjectType == "SensorObject")
                    {
                        obj.RefId = nextRefId;
                        nextRefId += 1;
                        // The counter is raised before the test, so numbers 1 to 98 get the
                        // 24-pixel marker and 99 onward get 30 pixels, leaving room for three
                        // digits.
                        if (nextRefId < 100)
                        {
                            diameter = smallDiameter;
                        }
                        else
                        {
                            diameter = largeDiameter;
                        }



                        var sobj = new SensorObject();
                        sobj.ParseXml(obj.XmlData);
                        float X = sobj.CenterPoint.X;
                        float Y = sobj.CenterPoint.Y;

                        point = _mddi.Space2Point(X, Y);

                        RectangleF rect = new RectangleF(point.X - diameter / 2, point.Y - diameter / 2, diameter, diameter);
                        graphics.FillEllipse(Brushes.White, rect);
                        graphics.DrawEllipse(Pens.Black, rect);
                        // Bounds is set from this inset rectangle, so clicks on the 2-pixel white
                        // rim do not select.
                        rect.Inflate(-2, -2);
                        graphics.FillEllipse(new SolidBrush(fillColor), rect);


                        graphics.DrawString(obj.RefId.ToString(), new Font("Arial", 8, FontStyle.Bold), Brushes.White, rect, format);


                        obj.Bounds = rect;

                    }

                    if (obj.ObjectType == "SensorGroupObject")

                    {
                        obj.RefId = nextRefId;
                        nextRefId += 1;
                        if (nextRefId < 100)
                        {
                            diameter = smallDiameter;
                        }
                        else
                        {
                            diameter = largeDiameter;
                        }

                        var gobj = new GroupObject();
                        gobj.ParseXml(obj.XmlData);
                        float X = gobj.CenterPoint.X;
                        float Y = gobj.CenterPoint.Y;

                        point = _mddi.Space2Point(X, Y);

                        Rectangle rect = new Rectangle(point.X - diameter / 2, point.Y - diameter / 2, diameter, diameter);
                        graphics.FillRectangle(Brushes.White, rect);
                        graphics.DrawRectangle(Pens.Black, rect);
                        rect.Inflate(-2, -2);
                        graphics.FillRectangle(new SolidBrush(fillColor), rect);
                        graphics.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);

                        graphics.DrawString(obj.RefId.ToString(), new Font("Arial", 8, FontStyle.Bold), Brushes.White, rect, format);

                        obj.Bounds = rect;

                    }


                    if (obj.ObjectType == "Perimeter")
                    {
                        obj.RefId = nextRefId;
                        nextRefId += 1;
                        if (nextRefId < 100)
                        {
                            diameter = smallDiameter;
                        }
                        else
                        {
                            diameter = largeDiameter;
                        }

                        var ptObj = new PerimeterTrackObject();
                        ptObj.ParseXml(obj.XmlData);
                        // Node positions are projected to pixels inside NodesToSegments; this
                        // layer then draws each segment as a 4-pixel white bar.
                        var segments = NodesToSegments(ptObj,_mddi,ptObj.Nodes.ToList());
                        foreach (PerimeterTrackObject.PerimeterSegment segment in segments)
                        {
                            Point startSeg = new Point(segment.PointA.X, segment.PointA.Y);
                            Point endSeg = new Point(segment.PointB.X, segment.PointB.Y);

                            Point p1;
                            Point p2;
                            // p1 is the left end, so the X difference is never negative and Asin
                            // gives the correct angle between -90° and 90°.
                            if (startSeg.X < endSeg.X)
                            {
                                p1 = startSeg;
                                p2 = endSeg;
                            }
                            else
                            {
                                p1 = endSeg;
                                p2 = startSeg;
                            }
                            Point pMed = new Point(p1.X + (int)((p2.X - p1.X) / 2), p1.Y - (int)((p1.Y - p2.Y) / 2));

                            // Example: p1 (0,0) and p2 (30,40) give length 50, angle Asin(0.8) ≈
                            // 53.13° and midpoint (15,20).
                            float segLen = (float)Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
                            float segTheta = (float)(Math.Asin((p2.Y - p1.Y) / segLen) * 180 / Math.PI);

                            Rectangle rect = new Rectangle();
                            rect.Size = new Size((int)segLen, 4);
                            rect.Location = new Point((int)(pMed.X - segLen / 2), (int)(pMed.Y - 2));
                            // Because each step is appended, the three transforms together rotate
                            // by segTheta about pMed. The bar is centred on pMed and as long as
                            // the segment, so after rotation it lies along the segment.
                            // ResetTransform clears it before the next drawing.
                            graphics.TranslateTransform(-pMed.X, -pMed.Y, MatrixOrder.Append);
                            graphics.RotateTransform(segTheta, MatrixOrder.Append);
                            graphics.TranslateTransform(pMed.X, pMed.Y, MatrixOrder.Append);


                            graphics.FillRectangle(Brushes.White, rect);
                            graphics.DrawRectangle(Pens.Black, rect);
                            graphics.ResetTransform();



                            // The number is drawn on the middle segment: 5 segments tag index 3, 4
                            // segments tag index 2. A perimeter with fewer than two nodes has no
                            // segments and gets no new Bounds.
                            int tagSegment = (int)Math.Ceiling(segments.Count / 2f);
                            if (segment.Index == tagSegment)
                            {
                                RectangleF segRect = new RectangleF(pMed.X - diameter / 2, pMed.Y - diameter / 2, diameter, diameter);
                                graphics.FillEllipse(Brushes.White, segRect);
                                graphics.DrawEllipse(Pens.Black, segRect);
                                segRect.Inflate(-2, -2);
                                graphics.FillEllipse(new SolidBrush(fillColor), segRect);

                                graphics.DrawString(obj.RefId.ToString(), new Font("Arial", 8, FontStyle.Bold), Brushes.White, segRect, format);

                                obj.Bounds = segRect;
                            }





                        }

                        // Nodes are drawn last as 8-pixel dots so they sit over the segment bars.
                        foreach (PerimeterNodeObject node in ptObj.Nodes)
                        {
                            float X = node.CenterPoint.X;
                            float Y = node.CenterPoint.Y;

                            point = _mddi.Space2Point(X, Y);

                            RectangleF rect = new Rectangle(point.X - 4, point.Y - 4, 8, 8);
                            graphics.FillEllipse(Brushes.White, rect);
                            graphics.DrawEllipse(Pens.Black, rect);

                        }
                    }
                }


            }

            graphics.Dispose();
            GC.Collect();

            return result;
        }

        /// <summary>
        /// The contrast veil is painted in BackColor, so a colour change redraws that layer.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            picArea.BackgroundImage = Render(picArea.Size, false, false, false, true);
        }

        /// <summary>
        /// Covers the whole output in BackColor with alpha _contrast: 0 leaves the background
        /// untouched, 255 hides it, 128 fades it about halfway. Markers stay clear because Render
        /// stacks them above this layer.
        /// </summary>
        private Bitmap RenderLvlContrast(Size outputSize)
        {
            Bitmap result = new Bitmap(outputSize.Width, outputSize.Height);
            Graphics graphics = Graphics.FromImage(result);

            graphics.FillRectangle(new SolidBrush(Color.FromArgb(_contrast, this.BackColor)), new Rectangle(new Point(0, 0), outputSize));


            graphics.Dispose();

            return result;


        }

        /// <summary>
        /// Full render at the requested size. It also rebuilds _mddi and every cached layer at that
        /// size, so later mouse conversions use that OutputSize until the next background render.
        /// </summary>
        public Bitmap getBitmap(Size outputSize)
        {
            return Render(outputSize);
        }

        /// <summary>
        /// Returns whatever picArea currently shows, or null before the first render.
        /// </summary>
        public Bitmap getCurrentBitmap()
        {
            return (Bitmap)picArea.BackgroundImage;
        }

        /// <summary>
        /// Orders nodes by NodeIndex and joins neighbours into segments, each with its two
        /// projected end points. With nodes n1, n2, n3: s1 (n1→n2) gets index 1 and s2 (n2→n3)
        /// index 2, while the last started segment is never added. So N nodes give N-1 segments,
        /// the last node does not link back to the first, and zero or one node gives an empty list.
        /// </summary>
        public List<PerimeterTrackObject.PerimeterSegment> NodesToSegments(PerimeterTrackObject track, MapDataInfo mdi, List<PerimeterNodeObject> nodes)
        {
            List<PerimeterTrackObject.PerimeterSegment> segments = new List<PerimeterTrackObject.PerimeterSegment>();
            var orderedNodes = nodes.OrderBy(o => o.NodeIndex);
            PerimeterTrackObject.PerimeterSegment newSegment = null;
            PerimeterTrackObject.PerimeterSegment oldSegment = null;
            var index = 1;
            foreach (PerimeterNodeObject node in orderedNodes)
            {
                if (newSegment != null)
                {
                    oldSegment = newSegment;
                    newSegment.Index = index;index+=1;
                    segments.Add(newSegment);
                }

                newSegment = new PerimeterTrackObject.PerimeterSegment(track);
                newSegment.PointA = PerimeterTrackObject.SelectablePoint.fromPoint(mdi.Space2Point(node.CenterPoint.X, node.CenterPoint.Y));
                newSegment.PointA.Selected = node.Selected;
                newSegment.PointA.Hover = node.Hover;



                // Each new node closes the previous segment by becoming its PointB.
                if (oldSegment != null)
                {
                    oldSegment.PointB = newSegment.PointA;
                }
            }

            return segments;
        }


        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picArea;
        private System.Windows.Forms.ProgressBar pbDraw;

        /// <summary>
        /// Releases designer components before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout: picArea fills the control and shows its image with Zoom layout, and the
        /// progress bar sits docked at the top.
        /// </summary>
        private void InitializeComponent()
        {
            this.picArea = new System.Windows.Forms.PictureBox();
            this.pbDraw = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.picArea)).BeginInit();
            this.SuspendLayout();
            // 
            // picArea
            // 
            this.picArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picArea.Location = new System.Drawing.Point(0, 0);
            this.picArea.Name = "picArea";
            this.picArea.Size = new System.Drawing.Size(439, 352);
            this.picArea.TabIndex = 0;
            this.picArea.TabStop = false;
            // 
            // pbDraw
            // 
            this.pbDraw.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbDraw.Location = new System.Drawing.Point(0, 0);
            this.pbDraw.Name = "pbDraw";
            this.pbDraw.Size = new System.Drawing.Size(439, 6);
            this.pbDraw.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbDraw.TabIndex = 1;
            this.pbDraw.Value = 20;
            // 
            // dxAreaGdi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pbDraw);
            this.Controls.Add(this.picArea);
            this.Name = "dxAreaGdi";
            this.Size = new System.Drawing.Size(439, 352);
            ((System.ComponentModel.ISupportInitialize)(this.picArea)).EndInit();
            this.ResumeLayout(false);

        }




        #endregion

    }
}
