/*
 * Manages the objects, devices and background image of the map drawing surface. Deleting and
 * deselecting work on the shared _mapObjectsList and m_SelectedObjectsList, and view navigation
 * moves the camera to a MapView's centre. Init must run first: it creates the textures manager,
 * then InitializeAll sets up Direct3D, input, fonts and textures in that order and stops at the
 * first step that fails. Bitmaps and CAD drawings are turned into byte streams, either directly or
 * through a BackgroundWorker and loader events, and handed out through FileLoaded.
 * ManageOnLostDevice and ManageOnResetDevice must be called around a device reset, and
 * DestroyCurrentInstance releases everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.DxAreaSharp.Localization;
using Telvato.CommonControls.ModelForms;
using Capabilities = SharpDX.Direct3D9.Capabilities;
using Color = SharpDX.ColorBGRA;
using Device = SharpDX.Direct3D9.Device;
using DeviceType = SharpDX.Direct3D9.DeviceType;
using Font = SharpDX.Direct3D9.Font;
using Matrix = SharpDX.Matrix;
using Point = System.Drawing.Point;
using Rectangle = SharpDX.Rectangle;
using RectangleF = SharpDX.RectangleF;
using Vector2 = SharpDX.Vector2;
using Vector3 = SharpDX.Vector3;


namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea
    {

        /// <summary>
        /// When exactly one item is selected it may handle its own deletion; otherwise the user is
        /// asked to confirm. The confirmation appears even when nothing is selected, and answering
        /// No leaves the list untouched.
        /// </summary>
        public void DeleteSelectedItems()
        {
            // ManageDelete is only asked when the selection holds a single item; a true result
            // ends the method before any confirmation, removal or deselection.
            if ((m_SelectedObjectsList.Count == 1) && (m_SelectedObjectsList.First().Item.ManageDelete())) return;
            if (MyMessageBox.Show(
                    resLocalization.ConfirmDelete, 
                    resLocalization.Confirm, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No) return;
            if (m_SelectedObjectsList.Count > 0)
            {
                foreach (var item in m_SelectedObjectsList)
                {
                    // Subscribers are told about each item before it is removed from the map list.
                    RaiseItemDeleted(item.Item);
                    if (item.Item.ObjectType == ObjectType.PerimeterNode)
                    {
                        lock (_mapObjectsList)
                        {
                            // For a perimeter node, the whole track that owns it (TrackParent) is
                            // removed, not just the node, and the next node to be placed restarts
                            // as the first terminal.
                            _mapObjectsList.Remove(((PerimeterNodeObject) item.Item).TrackParent);
                        }
                        NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                    }
                    else
                    {
                        lock (_mapObjectsList)
                        {
                            _mapObjectsList.Remove(item.Item);
                        }
                    }

                }
            }
            //if selected objects are displayed within a perimeter in highlight mode
            if (SegmentHighLighted != -1)
            {
                // The loop runs backwards so that RemoveAt does not shift entries still to be
                // visited; removing index 5 of 8 leaves indexes 0 to 4 where they were.
                for (int i = _mapObjectsList.Count - 1; i >= 0; i--)
                {
                    if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterNode)
                    {
                        // Every node whose ID matches the highlighted segment is removed, whether
                        // or not it was selected.
                        if (((PerimeterNodeObject) _mapObjectsList[i]).ID == SegmentHighLighted)
                        {
                            lock (_mapObjectsList)
                            {
                                _mapObjectsList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            // The selection is replaced and the highlight is reset before DeselectAllObjects,
            // which then clears the Selected flag on every object that remains.
            m_SelectedObjectsList = new List<strucSelection>();
            SegmentHighLighted = -1;
            DeselectAllObjects();
        }

        public void DeselectAllObjects()
        {
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                // Track and geo-zone perimeter objects are cast to PerimeterTrackObject before the
                // flag is cleared, so both object types must be PerimeterTrackObject instances or
                // the cast throws.
                if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterTrack ||
                    _mapObjectsList[i].ObjectType == ObjectType.GeoZonePerimeter)
                {
                    ((PerimeterTrackObject) _mapObjectsList[i]).Selected = false;
                }
                else
                {
                    _mapObjectsList[i].Selected = false;
                }
            }

            m_SelectedObjectsList.Clear();
        }
        

        /// <summary>
        /// Runs under _lockDisposeDx. Collecting the list also disposes each map object's DirectX
        /// resources and empties the map list. The null-conditional call covers fields that were
        /// never created.
        /// </summary>
        public void DestroyCurrentInstance()
        {
            lock (_lockDisposeDx)
            {
                ClearAll();
                var AllDisposableObjects = GetAllDisposableObjectsCurrentInstance();
                if (AllDisposableObjects != null)
                {
                    foreach (IDisposable item in AllDisposableObjects)
                    {
                        item?.Dispose();
                    }
                }
                
            }

        }

        /// <summary>
        /// Releases the sprites, the fonts and each non-null map object before a Direct3D 9 device
        /// reset. ManageOnResetDevice must restore exactly the same set after the reset.
        /// </summary>
        public void ManageOnLostDevice()
        {
            _spriteText.OnLostDevice();
            _spriteOsd.OnLostDevice();
            _spriteOsdCursor.OnLostDevice();
            _spriteGeneric.OnLostDevice();
            StaticSprite.OnLostDevice();
            _fontCommandButton2D.OnLostDevice();
            _fontText.OnLostDevice();
            foreach (GenericObject item in _mapObjectsList)
            {
                if (item != null)
                {
                    item.OnLostDevice();
                }
            }
        }

        /// <summary>
        /// Mirrors ManageOnLostDevice item for item, recreating what was released there once the
        /// device has been reset.
        /// </summary>
        public void ManageOnResetDevice()
        {
            _spriteText.OnResetDevice();
            _spriteOsd.OnResetDevice();
            _spriteOsdCursor.OnResetDevice();
            _spriteGeneric.OnResetDevice();
            StaticSprite.OnResetDevice();
            _fontCommandButton2D.OnResetDevice();
            _fontText.OnResetDevice();
            foreach (GenericObject item in _mapObjectsList)
            {
                if (item != null)
                {
                    item.OnResetDevice();
                }
            }
        }

        /// <summary>
        /// Collects the fields that own DirectX or DirectInput resources so the caller can dispose
        /// them; fields that were never created are added as null.
        /// </summary>
        private List<IDisposable> GetAllDisposableObjectsCurrentInstance()
        {
            List<IDisposable> DisposableList = new List<IDisposable>();

            DisposableList.Add(_fontCommandButton2D);
            DisposableList.Add(_fontText);
            DisposableList.Add(_device);
            DisposableList.Add(_d3d);
            DisposableList.Add(_dInput);
            DisposableList.Add(_keyboard);
            DisposableList.Add(_joystick);
            DisposableList.Add(_spriteText);
            DisposableList.Add(_spriteOsd);
            DisposableList.Add(_spriteOsdCursor);
            DisposableList.Add(_spriteGeneric);
            DisposableList.Add(_textureEmpty);
            DisposableList.Add(_textureLoading);
            DisposableList.Add(_textureEmpty);

            if (m_strucBgTexture.textureList != null)
            {
                foreach (Texture item in m_strucBgTexture.textureList)
                {
                    // Textures that are already disposed are skipped. For each live texture, its
                    // level-0 surface is added ahead of the texture, so the surface is disposed
                    // first.
                    if (!item.IsDisposed)
                    {
                        DisposableList.Add(item.GetSurfaceLevel(0));
                        DisposableList.Add(item);
                    }
                }
            }
            if (_mapObjectsList != null)
            {
                // Map objects are not added to the list: each one releases its own resources here,
                // and the list is then emptied, so no objects remain after destruction.
                foreach (var item in _mapObjectsList)
                {
                    item.DisposeDxObjects();
                }

                _mapObjectsList.Clear();
            }
            return DisposableList;
        }

        /// <summary>
        /// Draws with no extra transformation by passing identity matrices to the full overload.
        /// </summary>
        public void DrawRectangle2d(Sprite s, Rectangle rArea, Color cFill, Color cBorder)
        {
            DrawRectangle2d(s, rArea, cFill, cBorder, Matrix.Identity,Matrix.Identity);
        }

        /// <summary>
        /// Draws a filled rectangle and a one-unit border by stretching _textureEmpty five times.
        /// Transforms apply left to right: PreTransformation, then scale to size, then move into
        /// place, then PostTransormation. The result matches rArea only if the texture is one texel
        /// square. Example with Left 10, Top 20, Width 100, Height 50: the fill is 100x50 at
        /// (10,20), the top edge 100x1 at (10,20), the bottom edge at y 69, the left edge 1x50 at x
        /// 10, and the right edge at x 109.
        /// </summary>
        public void DrawRectangle2d(Sprite s, Rectangle rArea, Color cFill, Color cBorder,Matrix PreTransformation,Matrix PostTransormation)
        {
            s.Transform = PreTransformation *
                          Matrix.Scaling(rArea.Width, rArea.Height,1)
                          * Matrix.Translation(rArea.Left, rArea.Top, 0) *PostTransormation;
            s.Draw(_textureEmpty, cFill);

            s.Transform = PreTransformation *
                          Matrix.Scaling(rArea.Width, 1,1)
                          * Matrix.Translation(rArea.Left, rArea.Top, 0) *PostTransormation;
            s.Draw(_textureEmpty, cBorder);

            s.Transform = PreTransformation
                          * Matrix.Scaling(rArea.Width, 1,1)
                          * Matrix.Translation(rArea.Left, rArea.Bottom-1, 0) * PostTransormation;
            s.Draw(_textureEmpty, cBorder);

            s.Transform = PreTransformation
                          * Matrix.Scaling(1, rArea.Height,1)
                          * Matrix.Translation(rArea.Left, rArea.Top, 0) * PostTransormation;
            s.Draw(_textureEmpty, cBorder);

            s.Transform = PreTransformation
                          * Matrix.Scaling(1, rArea.Height,1)
                          * Matrix.Translation(rArea.Right-1, rArea.Top, 0) * PostTransormation;
            s.Draw(_textureEmpty, cBorder);

            // The sprite transform is reset to identity, not to the caller's earlier value, so
            // later draws on the same sprite are not shifted.
            s.Transform = Matrix.Identity;
            
        }

        /// <summary>
        /// Only sets the suspension flag. ConvertBitmap and the background worker's completion
        /// handler clear it again.
        /// </summary>
        public void FreezeRefresh()
        {
            DxAreaSuspended = true;
        }

        public Vector3 GetActualMapLocation()
        {
            return new Vector3(xTrasl, yTrasl, zTrasl);
        }

        public GenericObject GetItem(Guid ItemName)
        {
            // Returns the first object whose Name matches the Guid, or null when none does.
            return _mapObjectsList.Where(o => o.Name == ItemName).FirstOrDefault();
        }

        public GenericObject GetItem(dxArea.ObjectType ObjectType, int UniqueId)
        {
            // Both the type and UniqueID must match; null when no object does.
            return _mapObjectsList.Where(o => o.ObjectType == ObjectType && o.UniqueID == UniqueId).FirstOrDefault();
        }

        /// <summary>
        /// Returns the map view whose bounds contain the object's centre after the world
        /// translation is added. Returns null when the object is unknown or no view contains it.
        /// </summary>
        public MapView getMapViewContainingObject(Guid Id)
        {
            // SetupCamera runs before m_WorldTranslate is read below.
            SetupCamera();
            var obj = GetObjectList().Where(o => o.Name == Id).FirstOrDefault();

            if (obj == null)
            {
                return null;
            }

            //if object center point visible then 
            Vector2 pp = new Vector2(obj.CenterPoint.X, obj.CenterPoint.Y);
            pp.X = m_WorldTranslate.X + pp.X;
            pp.Y = m_WorldTranslate.Y + pp.Y;

            RectangleF viewRect;
            List<MapView> Views = new List<MapView>();
            {
                foreach (MapView mapView in MapViews)
                {
                    // Bounds with a negative height are flipped into a positive rectangle. Top 100
                    // with height -40 becomes top 60 with height 40, so Contains can work on them.
                    if (mapView.Bounds.Height < 0)
                    {
                        viewRect = new RectangleF((float)mapView.Bounds.Left, (float)(mapView.Bounds.Top + mapView.Bounds.Height),
                            (float)mapView.Bounds.Width, (float)(-mapView.Bounds.Height));
                    }
                    else
                    {
                        viewRect = myGraphics.ToRectangleF(mapView.Bounds);
                    }

                    if (viewRect.Contains(pp))
                    {
                        Views.Add(mapView);
                    }
                }
            }
            if (Views.Count == 0)
            {
                return null;
            }
            if (Views.Count == 1)
            {
                return Views.First();
            }

            // When views overlap, the one whose centre has the lowest Z wins. OrderBy is stable,
            // so on equal Z the earlier view in MapViews is returned.
            return Views.OrderBy(o => o.CenterPoint.Z).First();
        }

        /// <summary>
        /// Returns ElencoOggetti when it is set, otherwise the result of NewMapObjectList.
        /// </summary>
        public ObservableCollection<GenericObject> GetObjectList()
        {
            
            if (ElencoOggetti != null)
            {
                return ElencoOggetti;
            }

            return NewMapObjectList();

        }

        /// <summary>
        /// Returns the centre of the bounding box around all nodes, at the first node's Z. With
        /// node X values 2, 10 and 6, min is 2 and max is 10, so xCenter is 6. An empty Nodes array
        /// throws on the first index.
        /// </summary>
        public Vector3 GetPerimeterCenterPoint(PerimeterTrackObject Item)
        {
            float minX = Item.Nodes[0].CenterPoint.X;
            float minY = Item.Nodes[0].CenterPoint.Y;
            float maxX = Item.Nodes[0].CenterPoint.X;
            float maxY = Item.Nodes[0].CenterPoint.Y;
            PerimeterNodeObject NodeItem;

            for (int i = 0; i < Item.Nodes.Length; i++)
            {
                NodeItem = Item.Nodes[i];

                if (NodeItem.CenterPoint.X < minX)
                {
                    minX = NodeItem.CenterPoint.X;
                }

                if (NodeItem.CenterPoint.X > maxX)
                {
                    maxX = NodeItem.CenterPoint.X;
                }

                if (NodeItem.CenterPoint.Y < minY)
                {
                    minY = NodeItem.CenterPoint.Y;
                }

                if (NodeItem.CenterPoint.Y > maxY)
                {
                    maxY = NodeItem.CenterPoint.Y;
                }
            }
            float xCenter = minX + ((maxX - minX) / 2);
            float yCenter = minY + ((maxY - minY) / 2);
            float z = Item.Nodes[0].CenterPoint.Z;

            
            return new Vector3(xCenter, yCenter, z);
        }

        public List<PerimeterNodeObject> GetPerimeterTrack(int ID)
        {
            // Collects every perimeter node carrying the given ID, in map-list order. The result
            // is empty when none match.
            List<PerimeterNodeObject> PerimeterTrack = new List<PerimeterNodeObject>();
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].ObjectType == ObjectType.PerimeterNode)
                {
                    if (((PerimeterNodeObject) _mapObjectsList[i]).ID == ID)
                    {
                        PerimeterTrack.Add((PerimeterNodeObject) _mapObjectsList[i]);
                    }
                }
            }
            return PerimeterTrack;
        }



        public void GotoView(int index)
        {
            if (_loadingView) return;
            // An index at or above MapViews.Count is ignored rather than raising an error.
            if (MapViews.Count >= index + 1)
            {
                GotoView(MapViews[index]);
            }
        }

        public void GotoView(Guid key)
        {
            if (_loadingView) return;
            var view = MapViews.Where(o => o.Key == key).FirstOrDefault();

            if (view != null)
            {
                GotoView(view);
            }
        }

        public void GotoView(MapView view)
        {
            // While MapViewLoaded is being raised, _loadingView is true, so GotoView calls made by
            // its handlers return at once instead of recursing.
            if (_loadingView) return;
            var focus = new Vector3(view.CenterPoint.X, view.CenterPoint.Y, view.CenterPoint.Z);
            ZoomTo(focus);
            if (MapViewLoaded != null)
            {
                _loadingView = true;
                MapViewLoaded(this, view);
                _loadingView = false;
            }
        }

        public Classes.clsTexturesManager TexturesManager { set; get; }
        /// <summary>
        /// Creates the textures manager and copies ManualGcCollect into it before any
        /// initialization step runs.
        /// </summary>
        public bool Init(System.Windows.Forms.Control HandleObject)
        {
            TexturesManager = new clsTexturesManager();
            TexturesManager.ManualGcCollect = this.ManualGcCollect;
            MainHandleControl = HandleObject;
            return InitializeAll(HandleObject);
        }
        /// <summary>
        /// Each handler is removed before it is added, so calling this more than once leaves one
        /// subscription rather than several. Returns false at the first step that fails.
        /// </summary>
        public bool InitializeAll(System.Windows.Forms.Control HandleObject)
        {
            this.ParentForm.Activated -= new System.EventHandler(ParentForm_Activated);
            this.ParentForm.Activated += ParentForm_Activated;

            this.ParentForm.Deactivate -= new EventHandler(ParentForm_Deactivate);
            this.ParentForm.Deactivate += new EventHandler(ParentForm_Deactivate);
            
            this.CM.LoadingProgress -= CM_LoadingProgress;
            this.CM.LoadingProgress += CM_LoadingProgress;

            this.CM.LoadingCompleted -= CM_LoadingCompleted;
            this.CM.LoadingCompleted += CM_LoadingCompleted;

            // A new worker is created on every call, so the removals on it find nothing and only
            // the additions take effect.
            _bwLoadBmp = new BackgroundWorker();
            _bwLoadBmp.WorkerReportsProgress = true;
            _bwLoadBmp.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.bwLoadBmp_DoWork);
            _bwLoadBmp.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwLoadBmp_DoWork);
            _bwLoadBmp.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwLoadBmp_RunWorkerCompleted);
            _bwLoadBmp.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwLoadBmp_RunWorkerCompleted);
            _bwLoadBmp.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.bwLoadBmp_ProgressChanged);
            _bwLoadBmp.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwLoadBmp_ProgressChanged);

            // Turns on SharpDX COM object tracking, kept per thread, so unreleased DirectX objects
            // can be reported.
            Configuration.EnableObjectTracking = true;
            Configuration.UseThreadStaticObjectTracking = true;

            _mapObjectsList = NewMapObjectList();
            // _FailedInit stays true unless every step below succeeds; each early return leaves it
            // set.
            _FailedInit = true;
            MainHandleControl = HandleObject;

            if (!InitializeDirect3D())
            {
                return false;
            }

            if (!InitializeInput())
            {
                return false;
            }

            if (!InitializeFont())
            {
                return false;
            }

            if (!InitializeTexture())
            {
                return false;
            }
            
            if (!PreloadTextures())
            {
                return false;
            }

            // The background texture is rebuilt only when a bitmap was already stored, for example
            // by an earlier conversion.
            if (m_originalBmp != null)
            {
                m_strucBgTexture = LoadBackgroundTexture();
            }

            TimerSpostamento.Tick -= this.TimerSpostamento_Tick;
            TimerSpostamento.Tick += this.TimerSpostamento_Tick;
            _FailedInit = false;

            return true;
        }

        /// <summary>
        /// Builds the drawing's boundary from the loader's extents. A minimum of (0,0) and a
        /// maximum of (200,100) give a rectangle at 0,0 that is 200 wide and 100 high. It then
        /// serializes the lines within it and hands the bytes out.
        /// </summary>
        private void CM_LoadingCompleted(object sender, EventArgs e)
        {
            pbLoading.Hide();
            var lines = CM.GetDraw_Lines();
            var boundaries = new RectangleF(CM.GetExtMin().X, CM.GetExtMin().Y, (CM.GetExtMax().X - CM.GetExtMin().X),
                (CM.GetExtMax().Y - CM.GetExtMin().Y));
            var _Stream = Lines2Stream(lines,boundaries);
            if (FileLoaded != null)
            {
                // CAD drawings always pass DwgCad, while bitmaps pass m_FileType.
                FileLoaded(this, _Stream.ToArray(), CM.GetFilename(),(int)FileType.DwgCad);
            }
            _Stream.Close();
            _Stream.Dispose();
        }


        private void CM_LoadingProgress(object sender, double percentPosition)
        {
            pbLoading.Style = ProgressBarStyle.Continuous;
            // The percentage is truncated, so 42.9 shows as 42. The progress bar rejects values
            // outside its Minimum to Maximum range.
            pbLoading.Value = (int) percentPosition;
        }

        /// <summary>
        /// The adapter ordinal passed both to GetDeviceCaps and to the Device constructor.
        /// </summary>
        public int DisplayAdapter
        {
            set; get;
        }

        public bool ShowLogo { set; get; }
        /// <summary>
        /// Lists each DXGI adapter with its device id, description and output count, one per line.
        /// On any exception, the exception message is returned in place of the list.
        /// </summary>
        public string GetAdaptersInfo()
        {
            try
            {
                var factory = new SharpDX.DXGI.Factory1();
                var sb = new StringBuilder();
                foreach (var item in factory.Adapters)
                {
                    sb.AppendLine(string.Format("Adapter {0}: {1} - {2}", item.Description.DeviceId, item.Description.Description, item.Outputs.Count()));
                }

                return sb.ToString();
            }

            catch (Exception ex)
            {
               return  ex.Message;
            }
        }

        public bool InitializeDirect3D()
        {
            // LastSize records the client size, while the back buffer below is sized from the
            // control's full Width and Height.
            LastSize = new Size(this.ClientSize.Width, this.ClientSize.Height);

            presentParams = new PresentParameters();
            presentParams.BackBufferWidth = this.Width;
            presentParams.BackBufferHeight = this.Height;
            // Presentation goes to pictureBox1's window, while the device itself is created on
            // MainHandleControl's handle.
            presentParams.DeviceWindowHandle = pictureBox1.Handle;
            presentParams.PresentFlags = PresentFlags.LockableBackBuffer;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.AutoDepthStencilFormat = Format.D24X8;
            presentParams.BackBufferCount = 1;
            presentParams.BackBufferFormat = Format.X8R8G8B8;
            presentParams.EnableAutoDepthStencil = true;
            presentParams.FullScreenRefreshRateInHz = 0;
            presentParams.MultiSampleType = MultisampleType.None;
            presentParams.MultiSampleQuality = 0;
            presentParams.PresentationInterval = PresentInterval.Immediate;
            // This assignment replaces the earlier PresentFlags value, so only DiscardDepthStencil
            // is in effect.
            presentParams.PresentFlags = PresentFlags.DiscardDepthStencil;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.Windowed = true;

            // Any earlier Direct3D object is disposed first so that re-initializing does not keep
            // two of them.
            if (_d3d != null)
            {
                _d3d.Dispose();
            }

            try
            {
                _d3d = new Direct3D();
            }

            catch (Exception ex)
            {
                log.Error("Error creating device", ex);
                return false;
            }

            Capabilities srcCaps;
            try
            {
                // A failure to read the hardware device caps for the chosen adapter means no
                // usable hardware device, so initialization stops.
                srcCaps = _d3d.GetDeviceCaps(DisplayAdapter, DeviceType.Hardware);
            }

            catch (Exception ex)
            {
                log.Error("Error creating device - d3d not available", ex);
                return false;
            }

            var flags = CreateFlags.None;
            if ((srcCaps.DeviceCaps & DeviceCaps.HWTransformAndLight) == 0)
            {
                if ((flags & CreateFlags.HardwareVertexProcessing) != 0 ||
                    (flags & CreateFlags.MixedVertexProcessing) != 0)
                {
                    //invalid combination
                    flags &= ~CreateFlags.HardwareVertexProcessing;
                    flags &= ~CreateFlags.MixedVertexProcessing;
                    flags |= CreateFlags.SoftwareVertexProcessing;
                }
            }

            //check if no vertex processing option is selected and select best method
            if ((flags & CreateFlags.HardwareVertexProcessing) == 0 &&
                (flags & CreateFlags.MixedVertexProcessing) == 0 &&
                (flags & CreateFlags.SoftwareVertexProcessing) == 0)
            {
                // Since flags starts as None, this step always settles on exactly one mode:
                // hardware vertex processing when the adapter reports hardware transform and
                // lighting, otherwise software.
                if ((srcCaps.DeviceCaps & DeviceCaps.HWTransformAndLight) != 0)
                {
                    flags |= CreateFlags.HardwareVertexProcessing;
                }
                else
                {
                    flags |= CreateFlags.SoftwareVertexProcessing;
                }
            }

            // Tag records which vertex processing mode was chosen; both branches leave
            // multisampling off.
            if (flags == CreateFlags.HardwareVertexProcessing)
            {
                this.Tag = "Hardware";
                presentParams.MultiSampleType = MultisampleType.None;
            }
            else
            {
                this.Tag = "Software";
                presentParams.MultiSampleType = MultisampleType.None;
            }

            try
            {
                if (_device != null)
                {
                    _device.Dispose();
                }

                // FpuPreserve stops Direct3D from switching the FPU to single precision, which
                // keeps .NET double arithmetic exact.
                _device = new Device(_d3d,
                    DisplayAdapter,
                    DeviceType.Hardware,
                    MainHandleControl.Handle,
                    flags | CreateFlags.FpuPreserve,
                    presentParams);
            }
            catch (SharpDXException ex)
            {
                log.Error("Error creating device", ex);
                return false;
            }

            // The vertex format and render states are set on the new device before any sprite or
            // font is created on it.
            _device.VertexFormat = Vertex.Format;
            InitRenderState();

            // Only _spriteText and the two fonts are recreated here. Each is disposed first so
            // repeated initialization does not leak the old one.
            if (_spriteText != null)
            {
                _spriteText.Dispose();
            }

            _spriteText = new Sprite(_device);

            if (_fontText != null)
            {
                _fontText.Dispose();
            }
            // The text font is 16 high with raster precision and draft quality. The button font
            // below is 15 high with TrueType precision and antialiasing.
            _fontText = new Font(_device, 16, 0, SharpDX.Direct3D9.FontWeight.Normal, 0, false, FontCharacterSet.Default,
                FontPrecision.Raster, FontQuality.Draft,
                FontPitchAndFamily.Script, "Arial"); // OUTPUTTEXT FONT

            if (_fontCommandButton2D != null)
            {
                _fontCommandButton2D.Dispose();
            }

            _fontCommandButton2D = new Font(_device, 15, 0, SharpDX.Direct3D9.FontWeight.Normal, 0, false,
                FontCharacterSet.Default, FontPrecision.TrueType, FontQuality.Antialiased,
                FontPitchAndFamily.Script, "Arial");

            return true;
        }

        public Device getDevice()
        {
           return _device;
        }

        /// <summary>
        /// Recreates DirectInput and the keyboard, then takes the first attached game controller.
        /// Returns false only when acquiring that controller throws.
        /// </summary>
        public bool InitializeInput()
        {
            if (_dInput != null)
            {
                _dInput.Dispose();
            }
            _dInput = new DirectInput();

            if (_keyboard != null)
            {
                _keyboard.Dispose();
            }
            _keyboard = new Keyboard(_dInput);

            // Background and non-exclusive access lets input be read while the window is not in
            // front, without taking the device away from other programs.
            _keyboard.SetCooperativeLevel(MainHandleControl,
                CooperativeLevel.Background | CooperativeLevel.NonExclusive);
            _keyboard.Acquire();

            // AS SOON AS IT FINDS A GAMEPAD IT ACQUIRES FOR POSITION PURPOSES..
            foreach (var device in _dInput.GetDevices(DeviceClass.GameControl, DeviceEnumerationFlags.AttachedOnly))
            {
                try
                {
                    if (_joystick != null)
                    {
                        _joystick.Dispose();
                    }
                    _joystick = new Joystick(_dInput, device.InstanceGuid);
                    _joystick.SetCooperativeLevel(MainHandleControl,
                        CooperativeLevel.Background | CooperativeLevel.NonExclusive);
                    _joystick.Acquire();

                    EnableJoystick(true);
                    // Only the first controller found is used; break stops the search once it is
                    // acquired.
                    break;
                }
                catch (Exception ex)
                {
                    log.Error("Error initializing joystick", ex);
                    return false;
                }
            }

            // The joystick flag is cleared only when no joystick object exists at all. A joystick
            // kept from an earlier call leaves the flag as it was.
            if (_joystick == null)
            {
                EnableJoystick(false);
            }
            return true;
        }

        public void EnableJoystick(bool value)
        {
            m_JoystickActive = value;
        }

        /// <summary>
        /// On the synchronous path the stream is closed after set_Data; on the asynchronous path it
        /// is passed on unclosed.
        /// </summary>
        public void LoadAutocadBackground(MemoryStream Stream, bool async = false)
        {
            if (!async)
            {
                set_Data(Stream);
                if (Stream != null)
                {
                    Stream.Close();
                }
            }
            else
            {
                set_DwgDataAsync(Stream);
            }
        }

        /// <summary>
        /// Stores the file name for the later FileLoaded event, shows a marquee bar, and starts the
        /// worker that converts m_originalBmp. RunWorkerAsync throws if the worker is already busy.
        /// </summary>
        public void ConvertBitmapAsync(Bitmap bmp, string filename)
        {
            _filename = filename;
            pbLoading.Style = ProgressBarStyle.Marquee;
            pbLoading.Show();
            m_originalBmp = bmp;
            _bwLoadBmp.RunWorkerAsync();
        }

        public void ConvertBitmapAsync(string filename)
        {
            // Image.FromFile keeps the file locked for as long as the bitmap exists.
            var bmp = (Bitmap) Image.FromFile(filename);
            ConvertBitmapAsync(bmp, filename);
        }
        public byte[] ConvertBitmap(string filename)
        {
            // Refresh is suspended around the conversion so the surface does not redraw while the
            // background is rebuilt.
            SuspendRefresh();
            var bmp = (Bitmap)Image.FromFile(filename);
            var ret = ConvertBitmap(bmp);
            ResumeRefresh();
            return ret;
        }
        /// <summary>
        /// Stores the bitmap and builds a new background texture set. The set is only serialized
        /// and returned; m_strucBgTexture is left unchanged. The suspension flag is cleared on the
        /// way out.
        /// </summary>
        public byte[] ConvertBitmap(System.Drawing.Bitmap bitmap )
        {
            m_originalBmp = bitmap;

            var newBkgTexture = LoadBackgroundTexture();
            
            var _Stream = StructBgTexture2Stream(newBkgTexture);

            var bytes = _Stream.ToArray();
            _Stream.Close();
            _Stream.Dispose();
            DxAreaSuspended = false;
            return bytes;
        }

        private void bwLoadBmp_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbLoading.Style = ProgressBarStyle.Continuous;
            pbLoading.Value = e.ProgressPercentage;
        }

        private void bwLoadBmp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress bar is hidden on success and on failure alike.
            pbLoading.Hide();
            // A failed conversion is logged and not reported as a loaded file.
            if (e.Error != null)
            {
                log.Error("Error loading background", e.Error);
                DxAreaSuspended = false;
                return;
            }
            // Serializes the textures that DoWork stored in m_strucBgTexture and passes the
            // bitmap's file type, not the CAD type.
            var _Stream = StructBgTexture2Stream(m_strucBgTexture);
            if (FileLoaded != null)
            {
                FileLoaded(this, _Stream.ToArray(), _filename, (int) m_FileType);
            }

            _Stream.Close();
            _Stream.Dispose();
            DxAreaSuspended = false;
        }

        void bwLoadBmp_DoWork(object sender, DoWorkEventArgs e)
        {

            // Runs on a worker thread; its result is read by the completed handler, which runs
            // only after this returns.
            m_strucBgTexture = LoadBackgroundTexture();
        }


        /// <summary>
        /// The layout is w, h, leftborder and topborder in their declared types, then, for each
        /// texture, its JPEG length followed by the JPEG bytes. The number of textures is not
        /// written, so it is implied only by the stream's length.
        /// </summary>
        private MemoryStream StructBgTexture2Stream(strucBgTexture TextureData)
        {
            MemoryStream _Stream = new MemoryStream();
            var writer = new BinaryWriter(_Stream);
            writer.Write(TextureData.w);
            writer.Write(TextureData.h);
            writer.Write(TextureData.leftborder);
            writer.Write(TextureData.topborder);

            if (TextureData.textureList != null)
            {
                foreach (var item in TextureData.textureList)
                {
                    var jpegStream = Texture.ToStream(item, ImageFileFormat.Jpg);
                    byte[] jpegBytes = new byte[jpegStream.Length];
                    jpegStream.Read(jpegBytes, 0, (int) jpegStream.Length);
                    // jpegStream.Length is a long, so each count is written as eight bytes.
                    writer.Write(jpegStream.Length);
                    writer.Write(jpegBytes);
                    jpegStream.Dispose();
                }
            }
            // The data is copied out before the writer is closed, because closing the BinaryWriter
            // also closes _Stream. The copy's position is left at its end, which ToArray ignores.
            MemoryStream copy = new MemoryStream();
            _Stream.Position = 0;
            _Stream.CopyTo(copy);
            
            writer.Close();
            _Stream.Close();
           
            return copy;
        }
    }
}
