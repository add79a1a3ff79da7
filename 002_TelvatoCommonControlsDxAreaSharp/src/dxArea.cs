/*
 * Loads map backgrounds into Direct3D 9 resources, drives each frame, and handles selection,
 * clipboard and object state for the map control. Raster maps become a grid of 128-pixel square
 * textures, built either by slicing a bitmap or by reading a tile stream. CAD drawings become
 * fixed-size line-list vertex buffers. The async loaders set _isLoadingMap, suspend refresh, send
 * progress to pbLoading and the load events, then clear the flag and resume. ResumeRefresh
 * restarts _timerLoop only after RenderLoopMain has run and no load is in progress. Render checks
 * the device state, draws a scene, polls input and presents.
 */
using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.ProgressRings;
using log4net;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Image = System.Drawing.Image;
using Point = SharpDX.Point;
using Rectangle = System.Drawing.Rectangle;
using SharpDX.DXGI;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.ProgressRings;
using Telvato.CommonControls.ModelForms;

namespace Telvato.CommonControls.DxAreaSharp
{
    public partial class dxArea : UserControl
    {
        /// <summary>
        /// Slices m_originalBmp into SizeMap-square tiles, with the image centred by splitting the
        /// leftover padding between both sides. Example: width 300 gives w = 2 from truncation, and
        /// 256 &lt; 300 raises it to 3, so extraleft = (384 - 300) / 2 = 42. A height of 256 gives
        /// h = 2 and extratop = 0. Refresh is frozen here and is not resumed by this method.
        /// </summary>
        private strucBgTexture LoadBackgroundTexture()
        {
            FreezeRefresh();

            Bitmap bmp = m_originalBmp;

            m_FileType = FileType.Raster;
            // The sprite is told the device is lost before the textures are rebuilt, and
            // OnResetDevice at the end brings it back.
            _spriteGeneric.OnLostDevice();
            if (m_BgTexture != null)
            {
                // The level-0 surface obtained from the texture is disposed along with the texture
                // itself.
                m_BgTexture.GetSurfaceLevel(0).Dispose();
                m_BgTexture.Dispose();
                m_BgTexture = null;
                if (ManualGcCollect) GC.Collect();
            }
            Thread.Sleep(500);
            strucBgTexture stb = new strucBgTexture();
            int SizeMap = 128;

            int extraleft = 0, extratop = 0;
            int w = (int)(bmp.Width / (float)SizeMap);
            if (w * SizeMap < bmp.Width)
            {
                w += 1;
                extraleft = (w * SizeMap - bmp.Width) / 2;
            }
            int h = (int)(bmp.Height / (float)SizeMap);
            if (h * SizeMap < bmp.Height)
            {
                h += 1;
                extratop = (h * SizeMap - bmp.Height) / 2;
            }
            stb.s = SizeMap;
            stb.h = h;
            stb.w = w;
            stb.leftborder = extraleft;
            stb.topborder = extratop;
            if (stb.textureList != null)
            {
                foreach (Texture t in stb.textureList)
                {
                    if (!t.IsDisposed)
                    {
                        t.GetSurfaceLevel(0).Dispose();
                        t.Dispose();
                    }
                }
                if (ManualGcCollect) GC.Collect();
                stb.textureList.Clear();
            }
            stb.textureList = new List<Texture>();
            // One scratch bitmap and one Graphics are reused for every tile. Each tile is cleared
            // to black first, so padding and any area outside the image stay black.
            Bitmap myBmp = new Bitmap(SizeMap, SizeMap);

            Graphics myGraphics_bg = Graphics.FromImage(myBmp);
            Rectangle myDest = new Rectangle(0, 0, SizeMap, SizeMap);
            m_FileType = FileType.Raster;
            int AccumulateOfTexture = 0;
            // Tiles are added row by row, so the tile at row i and column j sits at index i * w +
            // j in textureList.
            int totalTexture = h*w;
            for (int i=0;i<h;i++)
            {
                for (int j=0;j<w;j++)
                {
                    if (ManualGcCollect) GC.Collect();
                    // The source rectangle is shifted back by the padding. For column 0 with
                    // extraleft 42 it starts at x = -42, so the image lands 42 pixels into the
                    // first tile.
                    Rectangle mySrc = new Rectangle(j * (SizeMap) - extraleft,
                            i * (SizeMap) - extratop, SizeMap, SizeMap);
                    myGraphics_bg.Clear(System.Drawing.Color.Black);
                    myGraphics_bg.DrawImage(bmp, myDest, mySrc, GraphicsUnit.Pixel);
                    Texture curTexture = Bitmap2Texture(myBmp, _device);
                    stb.textureList.Add(curTexture);
                    AccumulateOfTexture++;
                    // Integer percentage of tiles done. With 6 tiles, the third one reports 100 *
                    // 3 / 6 = 50.
                    int progr = 100 * AccumulateOfTexture / totalTexture;
                    if (progr > 100) progr = 0;
                    _bwLoadBmp.ReportProgress(progr);
                }
            }
            // The recorded size is the original bitmap's size, not the padded tile grid.
            m_BgSize = bmp.Size;
            myBmp.Dispose();
            _spriteGeneric.OnResetDevice();
            return stb;
        }
        public void LocateItemByUniqueID(int UniqueID)
        {
        }
        /// <summary>
        /// Maps a control pixel onto the z = 0 plane. zCalc is the visible world height, 2 *
        /// (zTrasl - z_cursor) * tan(deg), and xCalc widens it by the aspect ratio. Y is inverted
        /// because pixel rows grow downward. Example: distance 10, deg 45, control 200×100 gives
        /// zCalc 20 and xCalc 40, so the centre pixel (100,50) maps to (xTrasl, yTrasl). The world
        /// translation is then subtracted. Any exception yields a zero vector.
        /// </summary>
        public Vector3 Point2Space(Point Location)
        {
            if (_device == null)
            {
                return new Vector3();
            }
            Vector3 vectMap;
            try
            {
                double zCalc = (zTrasl - z_cursor) / System.Math.Cos(deg * System.Math.PI / 180.0) * System.Math.Sin(deg * System.Math.PI / 180.0) * 2;
                double xCalc = zCalc * this.Width / this.Height;
                double yCalc = -(zCalc * Location.Y / this.Height - zCalc / 2) + yTrasl;
                double XSpace = xCalc * Location.X / this.Width - xCalc / 2 + xTrasl;
                // Subtracting the world matrix translation (M41, M42) gives coordinates in the
                // map's own space.
                Matrix m = _device.GetTransform(TransformState.World);
                vectMap = new Vector3((float)XSpace - m.M41, (float)yCalc - m.M42, 0);
            }
            catch (System.Exception ex)
            {
                vectMap = new Vector3();
            }
            return vectMap;
        }
        /// <summary>
        /// Same computation as Point2Space, but without the catch, so exceptions reach the caller.
        /// </summary>
        public Vector3 Point2SpacePure(Point Location)
        {
            if (_device == null)
            {
                return new Vector3();
            }
            double zCalc = (zTrasl - z_cursor) / System.Math.Cos(deg * System.Math.PI / 180.0) * System.Math.Sin(deg * System.Math.PI / 180.0) * 2;
            double xCalc = zCalc * this.Width / this.Height;
            double yCalc = -(zCalc * Location.Y / this.Height - zCalc / 2) + yTrasl;
            double XSpace = xCalc * Location.X / this.Width - xCalc / 2 + xTrasl;
            Matrix m = _device.GetTransform(TransformState.World);
            return new Vector3((float)XSpace - m.M41, (float)yCalc - m.M42, 0);
        }
        /// <summary>
        /// Takes current positions as the new starting positions of the selection. For perimeter
        /// tracks it also snapshots every node centre, flattened to z = 0. Polygon areas copy their
        /// own nodes.
        /// </summary>
        public void RefreshLocationSelectedItems()
        {
            foreach (var item in m_SelectedObjectsList)
            {
                item.InitialLocation = item.Item.CenterPoint;
                item.Item.CenterPointInitial = item.Item.CenterPoint;
                if (item.Item is PerimeterTrackObject)
                {
                    item.nodes = new List<Vector3>();
                    foreach (PerimeterNodeObject node in ((PerimeterTrackObject)item.Item).Nodes)
                    {
                        item.nodes.Add(new Vector3(node.CenterPoint.X, node.CenterPoint.Y, 0));
                    }
                }
                if (item.Item is PolygonArea)
                {
                    ((PolygonArea)item.Item).CopyNodes();
                }
            }

        }
        /// <summary>
        /// Draws one frame. It returns without drawing while the control is zero-sized, suspended,
        /// without a device, or in any failed cooperative level. Keyboard, joystick and mouse are
        /// polled only after a scene is drawn. Rendering errors are logged and trigger
        /// ChangePresentation.
        /// </summary>
        public void Render()
        {
            if (this.Width <= 0 || this.Height <= 0) return;

            if (DxAreaSuspended) return;

            try
            {
                if (_device == null) return;
                if (_device.TestCooperativeLevel().Success)
                {
                }
                if (_device.TestCooperativeLevel() == SharpDX.Direct3D9.ResultCode.DeviceLost)
                {
                    // While the device is lost, the timer slows to one second and the frame is
                    // skipped.
                    _timerLoop.Interval = 1000;
                    return;
                }
                if (_device.TestCooperativeLevel() == SharpDX.Direct3D9.ResultCode.DeviceNotReset)
                {
                    ManageDeviceNotReset();
                    // After the device is reset, the interval goes back to _refreshInterval,
                    // undoing the slowdown set while the device was lost.
                    _timerLoop.Interval = _refreshInterval;
                }
                if (_device.TestCooperativeLevel().Failure) return;
                ColorBGRA col = myGraphics.getBGRA(this.BackColor);
                // _rendering is true only while the scene is being built and input is polled.
                _rendering = true;
                _device.Clear(ClearFlags.Target, col, 1, 0);
                _device.BeginScene();
                RenderPass();
                _device.EndScene();
                UpdateKeyboard();
                UpdateJoystick();
                UpdateMouse();
                _rendering = false;
            }
            catch (Exception exc)
            {
                log.Error("Error rendering", exc);
                ChangePresentation();
            }
            try
            {
                // Present runs in its own try so a presentation failure does not hide a drawing
                // error. Such failures are logged only when the device is still alive and reports
                // a non-success level.
                if (!DxAreaSuspended) _device.Present();
            }
            catch (Exception exc)
            {
                if (!_device.IsDisposed)
                {
                    if (!_device.TestCooperativeLevel().Success)
                    {
                        log.Error("Error presenting", exc);
                    }
                }
            }
        }
        /// <summary>
        /// Marks the loop as started, which is what lets ResumeRefresh start _timerLoop. Calls to
        /// ResumeRefresh made earlier only clear the suspended flag.
        /// </summary>
        public void RenderLoopMain()
        {
            _startedLoopMain = true;
            _stopwatch = new System.Diagnostics.Stopwatch();
            _stopwatch.Start();
            ResumeRefresh();

        }
        /// <summary>
        /// Bitmap sized to the control's current Width and Height. The caller owns and disposes it.
        /// </summary>
        public Bitmap RenderToBitmap()
        {
            var bitMapOutput = new Bitmap(Width, Height);
            DrawToBitmap(bitMapOutput, ClientRectangle);
            return bitMapOutput;
        }
        /// <summary>
        /// Does nothing in the designer or while suspended. Otherwise it rebuilds the presentation.
        /// </summary>
        public void Reset()
        {
            if (DesignMode)
            {
                return;
            }
            if (DxAreaSuspended)
            {
                return;
            }
            ChangePresentation();
        }
        public void SuspendRefresh()
        {
            FreezeRefresh();
        }
        /// <summary>
        /// Ignored before the window handle exists and while a map is loading. This way a load's
        /// own SuspendRefresh holds until the load ends.
        /// </summary>
        public void ResumeRefresh()
        {
            if (!IsHandleCreated)
            {
                return;
            }
            if (_isLoadingMap) return;
            DxAreaSuspended = false;
            if (_startedLoopMain) _timerLoop.Start();
        }
        public Bitmap SaveRenderTarget(bool monoChromatic = false)
        {
            return null;
        }
        /// <summary>
        /// The selection is cleared first, so a name with no match leaves nothing selected and
        /// returns null. Only the first object with the given Guid is selected.
        /// </summary>
        public GenericObject SelectItem(Guid ItemName)
        {
            DeselectAllObjects();
            foreach (GenericObject obj in _mapObjectsList)
            {
                if (obj.Name == ItemName)
                {
                    SelectObject(obj);
                    return obj;
                }
            }
            return null;
        }
        /// <summary>
        /// Parses the stream into MapDwgDataInfo, closes the stream, then loads the drawing
        /// asynchronously.
        /// </summary>
        public async Task set_DwgDataAsync(MemoryStream s)
        {
            var md = MapDwgDataInfo.FromStream(s);
            if (s != null)
            {
                s.Close();
            }
            await set_DataAsync(md);
        }
        /// <summary>
        /// Runs on a thread-pool thread and turns every CAD line into two vertices. The vertices go
        /// into vertex buffers that each hold max lines. Example: 140,000 lines fill buffers of
        /// 65532, 65532 and 8936 lines, and the last buffer is zero-padded. Exactly 131,064 lines
        /// leave an empty freshly locked buffer, which is disposed. Zero lines leave _vbVertices
        /// empty and set zTrasl to 1000.
        /// </summary>
        private async Task ElaborateDataDWG(IProgress<int> progress, MapDwgDataInfo mddi)
        {
            if (mddi == null) return;
            await Task.Run(() =>
              {
                  VertexBuffer curVB = null;

                  DataStream ds;

                  if (_vbVertices != null)
                  {
                      foreach (VertexBuffer vb in _vbVertices)
                          if (vb != null) vb.Dispose();
                  }
                  _vbVertices = new List<VertexBuffer>();
                  // Stream 0 is unbound after the old buffers are disposed, so the device no
                  // longer refers to them.
                  _device.SetStreamSource(0, null, 0, 0);
                  if (ManualGcCollect) GC.Collect();

                  List<sLine> lineList = mddi.LineList;
                  // Two vertices per line: 10 lines give 20.
                  _dwgVertexDataLenght = lineList.Count * 2;
                  float preUnit = 1f;
                  float left = mddi.Bounds.Left;
                  float top = mddi.Bounds.Top;
                  float width = mddi.Size.Width;
                  float height = mddi.Size.Height;

                  //Suddivido per pezzi di massimo 65532 linee
                  int max = 65532;
                  List<Vertex> myList = new List<Vertex>(max);
                  Vertex[] coppia = new Vertex[2];

                  curVB = new VertexBuffer(_device, max * 2 * Vertex.SizeBytes,
                      SharpDX.Direct3D9.Usage.None, VertexFormat.None, Pool.SystemMemory);
                  ds = curVB.Lock(0, 0, LockFlags.Discard);

                  int curCount = 0;
                  int lastProgress = -1;
                  for (int i = 0; i < lineList.Count; i++)
                  {
                      // The raw index i is reported, not a percentage. The callback in
                      // set_DataAsync converts it with Helper.ToPercent against the line count. A
                      // report is sent only when that percentage changes.
                      int displayProgress = Helper.ToPercent(i, lineList.Count);
                      if (displayProgress != lastProgress)
                      {
                          lastProgress = displayProgress;
                          if (progress != null) progress.Report(i);
                      }
                      curCount++;
                      coppia[0] = new Vertex {
                          Color = myGraphics.getColorInt(lineList[i].LineColor),
                          Position = new Vector3((lineList[i].StartPoint.X - 0) / preUnit,
                          (lineList[i].StartPoint.Y - 0) / preUnit, z_bg)
                      };
                      coppia[1] = new Vertex {
                          Color = myGraphics.getColorInt(lineList[i].LineColor),
                          Position = new Vector3((lineList[i].EndPoint.X - 0) / preUnit,
                          (lineList[i].EndPoint.Y - 0) / preUnit, z_bg)
                      };
                      // Each converted entry is nulled so the list no longer holds the line.
                      lineList[i] = null;
                      ds.WriteRange(coppia);
                      // The buffer is full at max lines, that is max * 2 vertices. It is unlocked
                      // and kept, and a new buffer is locked for the next lines.
                      if (curCount >= max)
                      {
                          curCount = 0;
                          curVB.Unlock();
                          _vbVertices.Add(curVB);
                          curVB = new VertexBuffer(_device, max * 2 * Vertex.SizeBytes,
                              SharpDX.Direct3D9.Usage.None, VertexFormat.None, Pool.SystemMemory);
                          ds = curVB.Lock(0, 0, LockFlags.Discard);
                      }
                  }
                  if (curCount > 0)
                  {
                      if (curCount < max)
                      {
                          //Fill Rest
                          int Rest = max - curCount;
                          // Zero bytes fill the unused space, so the vertex data stays at a
                          // uniform max * 2 vertices per buffer.
                          for (int i = 0; i < Rest * 2 * Vertex.SizeBytes; i++)
                              ds.WriteByte(0);
                      }
                      curVB.Unlock();
                      _vbVertices.Add(curVB);
                  }
                  else
                  {
                      curVB.Unlock();
                      curVB.Dispose();
                  }
                  // Asks the next blocking collection to compact the large object heap once.
                  System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                  if (ManualGcCollect) GC.Collect();
                  m_FileType = FileType.DwgCad;
                  if (_dwgVertexDataLenght == 0) zTrasl = 1000;
                  myList.Clear();
                  if (ManualGcCollect) GC.Collect();
                  m_BgLocation = new Vector2(left, top);
                  m_BgSize = new Size((int)width, (int)height);
                  // The input is disposed here, so callers must not use mddi after the load.
                  mddi.Dispose();
                  mddi = null;
              });
        }
        /// <summary>
        /// The line count is read before loading because ElaborateDataDWG nulls the lines and
        /// disposes mddi. Refresh stays suspended under _isLoadingMap until the buffers are built.
        /// The map events fire after refresh resumes.
        /// </summary>
        private async Task set_DataAsync(MapDwgDataInfo mddi)
        {
            int lineCount = mddi.LineList.Count;
            pbLoading.Show();
            LoadBackgroundStart?.Invoke(this, 100);
            _isLoadingMap = true;
            SuspendRefresh();
            // Progress<int> is created on the calling thread, so its callback runs in that
            // thread's synchronization context. There it converts the reported line index into a
            // percentage for pbLoading and LoadBackgroundProgress.
            var progress = new Progress<int>(percentComplete => {
                int displayProgress = Helper.ToPercent(percentComplete, lineCount);
                if (displayProgress != pbLoading.Value)
                    pbLoading.Value = displayProgress;
                LoadBackgroundProgress?.Invoke(this, displayProgress);
            });
            await ElaborateDataDWG(progress, mddi);
            pbLoading.Hide();
            LoadBackgroundEnd?.Invoke(this);
            _isLoadingMap = false;
            ResumeRefresh();
            MapLoaded?.Invoke(this, new EventArgs());
            MapBackgrounLoaded?.Invoke(this);
        }
        /// <summary>
        /// Synchronous counterpart of ElaborateDataDWG. It builds the same buffer layout on the
        /// calling thread, without progress reports or load events.
        /// </summary>
        private void set_Data(MapDwgDataInfo mddi)
        {
            if (mddi == null) return;
            VertexBuffer curVB = null;

            DataStream ds;

            if (_vbVertices != null)
            {
                foreach (VertexBuffer vb in _vbVertices)
                    if (vb != null) vb.Dispose();
            }
            _vbVertices = new List<VertexBuffer>();
            _device.SetStreamSource(0, null, 0, 0);
            if (ManualGcCollect) GC.Collect();

            List<sLine> lineList = mddi.LineList;
            _dwgVertexDataLenght = lineList.Count * 2;
            float preUnit = 1f;
            float left = mddi.Bounds.Left;
            float top = mddi.Bounds.Top;
            float width = mddi.Size.Width;
            float height = mddi.Size.Height;

            //Suddivido per pezzi di massimo 65532 linee
            int max = 65532;
            List<Vertex> myList = new List<Vertex>(max);
            Vertex[] coppia = new Vertex[2];

            curVB = new VertexBuffer(_device, max * 2 * Vertex.SizeBytes,
                SharpDX.Direct3D9.Usage.None, VertexFormat.None, Pool.SystemMemory);
            ds = curVB.Lock(0, 0, LockFlags.Discard);

            int curCount = 0;
            for (int i = 0; i < lineList.Count; i++)
            {
                curCount++;
                coppia[0] = new Vertex {
                    Color = myGraphics.getColorInt(lineList[i].LineColor),
                    Position = new Vector3((lineList[i].StartPoint.X - 0) / preUnit,
                    (lineList[i].StartPoint.Y - 0) / preUnit, z_bg)
                };
                coppia[1] = new Vertex {
                    Color = myGraphics.getColorInt(lineList[i].LineColor),
                    Position = new Vector3((lineList[i].EndPoint.X - 0) / preUnit,
                    (lineList[i].EndPoint.Y - 0) / preUnit, z_bg)
                };
                lineList[i] = null;
                ds.WriteRange(coppia);
                if (curCount >= max)
                {
                    curCount = 0;
                    curVB.Unlock();
                    _vbVertices.Add(curVB);
                    curVB = new VertexBuffer(_device, max * 2 * Vertex.SizeBytes,
                        SharpDX.Direct3D9.Usage.None, VertexFormat.None, Pool.SystemMemory);
                    ds = curVB.Lock(0, 0, LockFlags.Discard);
                }
            }
            if (curCount > 0)
            {
                if (curCount < max)
                {
                    //Fill Rest
                    int Rest = max - curCount;
                    for (int i = 0; i < Rest * 2 * Vertex.SizeBytes; i++)
                        ds.WriteByte(0);
                }
                curVB.Unlock();
                _vbVertices.Add(curVB);
            }
            else
            {
                curVB.Unlock();
                curVB.Dispose();
            }
            System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
            if (ManualGcCollect) GC.Collect();
            m_FileType = FileType.DwgCad;
            if (_dwgVertexDataLenght == 0) zTrasl = 1000;
            myList.Clear();
            if (ManualGcCollect) GC.Collect();

            m_BgLocation = new Vector2(left, top);
            m_BgSize = new Size((int)width, (int)height);
            mddi.Dispose();
            mddi = null;
        }
        /// <summary>
        /// Parses the stream and builds the vertex buffers on the calling thread.
        /// </summary>
        public void set_Data(MemoryStream Stream)
        {
            MapDwgDataInfo mddi = MapDwgDataInfo.FromStream(Stream);
            set_Data(mddi);
        }
        /// <summary>
        /// When true, the loaders force GC.Collect after releasing resources.
        /// </summary>
        public bool ManualGcCollect { get; set; }
        /// <summary>
        /// Reads a tile stream on a thread-pool thread. The header is four Int32 values: w, h,
        /// extraleft, extratop. Then, row by row, each tile is an Int64 length followed by that
        /// many bytes, decoded with Texture.FromMemory. A zero-length tile adds no texture, so
        /// textureList can hold fewer than w * h entries. The tile side is fixed at 128, as in
        /// LoadBackgroundTexture.
        /// </summary>
        private async Task ElaborateDataRaster(MemoryStream Stream, IProgress<int> progress = null)
        {
            if (Stream == null) return;
            await Task.Run(() =>
            {
                m_Stream = Stream;
                int h = 0, w = 0, extraleft = 0, extratop = 0;

                BinaryReader br = new BinaryReader(Stream);
                // Reading starts at position 0 whatever the stream's current position.
                Stream.Position = 0;
                w = br.ReadInt32();
                h = br.ReadInt32();
                extraleft = br.ReadInt32();
                extratop = br.ReadInt32();

                if (m_strucBgTexture.textureList != null)
                {
                    // The old list is locked while its textures are disposed. Texture creation
                    // below runs under a lock on _device.
                    lock (m_strucBgTexture.textureList)
                    {
                        foreach (Texture t in m_strucBgTexture.textureList)
                        {
                            if (!t.IsDisposed)
                            {
                                t.Dispose();
                            }
                        }
                    }
                    if (ManualGcCollect) GC.Collect();
                }
                m_strucBgTexture.textureList = new List<Texture>();
                m_strucBgTexture.h = h;
                m_strucBgTexture.w = w;
                m_strucBgTexture.s = 128;
                m_strucBgTexture.leftborder = extraleft;
                m_strucBgTexture.topborder = extratop;
                long curLenght = 0;
                byte[] bytearray;
                int totaltiles = h * w;
                int iteration = 0;
                int percent = 0;
                int lastPercent = -1;
                if (_device != null)
                {
                    lock (_device)
                    {
                        for (int i = 0; i < h; i++)
                        {
                            for (int j = 0; j < w; j++)
                            {
                                curLenght = br.ReadInt64();
                                bytearray = br.ReadBytes((int)curLenght);
                                if (bytearray.Length > 0)
                                {
                                    Texture myTexture = Texture.FromMemory(_device, bytearray);
                                    m_strucBgTexture.textureList.Add(myTexture);
                                }
                                iteration++;
                                if (progress != null)
                                {
                                    // With 12 tiles, the third reports 100 * 3 / 12 = 25.
                                    // Unchanged percentages are not reported again.
                                    percent = 100 * iteration / totaltiles;
                                    if (percent != lastPercent)
                                    {
                                        progress.Report(percent);
                                        lastPercent = percent;
                                    }
                                }
                            }
                        }
                    }
                }
                m_FileType = FileType.Raster;
            });
        }
        /// <summary>
        /// Loads a raster tile stream while refresh is suspended and the loading ring is shown. The
        /// finally block always ends the load. MapLoaded and MapBackgrounLoaded fire only when
        /// loading did not throw, because an exception propagates past them.
        /// </summary>
        public async Task set_TextureDataAsync(MemoryStream s)
        {
            ShowWait();
            pbLoading.Show();
            LoadBackgroundStart?.Invoke(this, 100);
            _isLoadingMap = true;
            SuspendRefresh();
            var progress = new Progress<int>(percentComplete => {
                if (percentComplete != pbLoading.Value)
                    pbLoading.Value = percentComplete;
                LoadBackgroundProgress?.Invoke(this, percentComplete);
            });
            try
            {
                await ElaborateDataRaster(s, progress);
            }
            finally
            {
                // A broken tile stream still ends the load, so drawing resumes.
                pbLoading.Hide();
                HideWait();
                LoadBackgroundEnd?.Invoke(this);
                _isLoadingMap = false;
                ResumeRefresh();
            }
            MapLoaded?.Invoke(this, new EventArgs());
            MapBackgrounLoaded?.Invoke(this);
        }

        /// <summary>
        /// Mirrors a BackgroundWorker's progress percentage in pbLoading.
        /// </summary>
        private void BwSetTextureBackground_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbLoading.Value = e.ProgressPercentage;
        }
        /// <summary>
        /// Sets the state of the first bi-state button whose DeviceID matches. With no match,
        /// nothing changes.
        /// </summary>
        public void SetButtonState(Guid ButtonDeviceId, ButtonObject.enumBiStateState NewState)
        {
            GenericObject obj = _mapObjectsList.Where(o => o.DeviceID == ButtonDeviceId &&
            o.ObjectType == ObjectType.CommandButtonBiState).FirstOrDefault();
            if (obj != null)
                (obj as ButtonObject).State = NewState;
        }
        /// <summary>
        /// Same as above, but matched by UniqueID. It stops at the first matching bi-state button.
        /// </summary>
        public void SetButtonState(int ButtonId, ButtonObject.enumBiStateState NewState)
        {
            for (int i = 0; i < _mapObjectsList.Count; i++)
            {
                if (_mapObjectsList[i].ObjectType == ObjectType.CommandButtonBiState &&
                    _mapObjectsList[i].UniqueID == ButtonId)
                {
                    ((ButtonObject)_mapObjectsList[i]).State = NewState;
                    return;
                }
            }
        }
        /// <summary>
        /// Updates the first camera with the given UniqueID and refreshes its tooltip. A null
        /// object list is ignored.
        /// </summary>
        public void SetCameraObjectLinkStatus(int CameraID, CameraObject.CameraState NewState)
        {
            if (_mapObjectsList != null)
            {
                foreach (var obj in _mapObjectsList)
                {
                    if (obj.ObjectType == ObjectType.Camera && obj.UniqueID == CameraID)
                    {
                        CameraObject cam = (CameraObject)obj;
                        cam.LinkStatus = NewState;
                        SetCameraTooltip(cam);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the control's own list instance, so changes made by the caller affect the
        /// clipboard.
        /// </summary>
        public List<strucSelection> GetClipboard()
        {
            return _objectsInClipboard;
        }
        public enumClipboardMode ClipboardMode { get; private set; }
        /// <summary>
        /// Returns silently if the mode's permission flag is off; modes not in the switch skip the
        /// check. Items come from the argument or from the current selection. A selected perimeter
        /// node is replaced by its parent track. The clipboard centre is then taken from the items'
        /// bounds, and AddObjectType is switched so the next placement pastes, moves or duplicates.
        /// </summary>
        public void SetClipboard(enumClipboardMode mode, List<strucSelection> items = null)
        {
            switch (mode)
            {
                case enumClipboardMode.Copy:
                    if (!AllowCopyPasteObjects)
                    {
                        return;
                    }
                    break;
                case enumClipboardMode.Move:
                case enumClipboardMode.MoveFromGroup:
                    if (!AllowCutPasteObjects)
                    {
                        return;
                    }
                    break;
                case enumClipboardMode.Duplicate:
                    if (!AllowDuplicateObjects)
                    {
                        return;
                    }
                    break;
            }

            // With nothing passed and nothing selected there is nothing to copy or move.
            if ((items ?? m_SelectedObjectsList).Count == 0)
            {
                return;
            }
            if (items != null)
            {
                _objectsInClipboard = items;
            }
            else
            {
                _objectsInClipboard = new List<strucSelection>();
            }
            GenericObject obj;
            // Each selected perimeter node has its parent track's Selected flag reset, and the
            // track is then passed to SelectObject.
            for (int i = 0; i < m_SelectedObjectsList.Count; i++)
            {
                obj = m_SelectedObjectsList[i].Item;
                if (obj.ObjectType == ObjectType.PerimeterNode)
                {
                    ((PerimeterNodeObject)obj).TrackParent.Selected = false;
                    SelectObject(((PerimeterNodeObject)obj).TrackParent);
                }
            }
            // Only taken when no items were passed. Perimeter nodes are left out, and their tracks
            // selected above are included.
            if (items == null) foreach (var itemSel in m_SelectedObjectsList)
                {
                    //SwAdmin2: non si preoccupa di strucSelection. Per praticità in questo caso preleva anche gli oggetti nascosti
                    //....se davvero si vuole farli sparire va gestito all'interno del singolo oggetto e del gruppo in questo caso.
                    if (itemSel.Item.ObjectType != ObjectType.PerimeterNode)
                        _objectsInClipboard.Add(itemSel);
                }
            // Each new clipboard starts with a paste scale of 1 and empty selected bounds.
            _scaleFactorPasteItemsBounds = 1;

            _selectedItemsBounds = new SharpDX.RectangleF();

            _cursorPositionStartCopyItems = Point2Space(CurrentMouseLocation);

            // Union of the items' 2D bounds. Example: items spanning x 10–30 and 50–70 give minX
            // 10 and maxX 70, so the centre x is 10 + 60 / 2 = 40, truncated to int.
            var minX = float.MaxValue;
            var maxX = float.MinValue;
            var minY = float.MaxValue;
            var maxY = float.MinValue;
            foreach (var itemClip in _objectsInClipboard)
            {
                if (itemClip.Item.Bounds2D.Left < minX)
                {
                    minX = itemClip.Item.Bounds2D.Left;
                }
                if (itemClip.Item.Bounds2D.Right > maxX)
                {
                    maxX = itemClip.Item.Bounds2D.Right;
                }
                if (itemClip.Item.Bounds2D.Top < minY)
                {
                    minY = itemClip.Item.Bounds2D.Top;
                }
                if (itemClip.Item.Bounds2D.Bottom > maxY)
                {
                    maxY = itemClip.Item.Bounds2D.Bottom;
                }
            }

            var clipboardCenter = new SharpDX.Point((int)(minX + (maxX - minX) / 2), (int)(minY + (maxY - minY) / 2));
            // The bounds centre goes through Point2Space the same way a mouse location does, and
            // becomes the reference point for the paste.
            _cursorPositionStartCopyItems = Point2Space(clipboardCenter);

            // AddObjectType is set to match the mode. Modes not listed leave it unchanged.
            ClipboardMode = mode;
            switch (mode)
            {
                case enumClipboardMode.Copy:
                  AddObjectType = ObjectType.PasteItem;
                    break;
                case enumClipboardMode.Move:
                case enumClipboardMode.MoveFromGroup:
                    AddObjectType = ObjectType.MoveItems;
                    break;
                case enumClipboardMode.Duplicate:
                    AddObjectType = ObjectType.DuplicateItems;
                    break;
            }
        }
        /// <summary>
        /// Stores only the user default translation. The current view is not moved here.
        /// </summary>
        public void SetDefaultLocation(float X, float Y, float Z)
        {
            xTraslUser = X;
            yTraslUser = Y;
            zTraslUser = Z;
        }

        /// <summary>
        /// Every object with the UniqueID is updated, since there is no early exit. Only geo-zone
        /// sensors and geo-zone perimeters take the colour.
        /// </summary>
        public void SetGeoZoneStatus(int UniqueID, System.Drawing.Color BaseColor)
        {
            foreach (var item in _mapObjectsList)
            {
                if (item.UniqueID == UniqueID)
                {
                    if (item.ObjectType == ObjectType.GeoZoneSensor)
                    {
                        ((GeoZoneSensorObject)item).BaseColor = BaseColor;
                    } else
                    if (item.ObjectType == ObjectType.GeoZonePerimeter)
                    {
                        ((GeoZoneTrackObject)item).BaseColor = BaseColor;
                    }
                }
            }
        }
        /// <summary>
        /// Clears both view corner points and arms the add mode to expect the start point of a new
        /// view.
        /// </summary>
        public void SetNewView()
        {
            _viewBeginPoint2D = new Point();
            _viewEndPoint2D = new Point();
            m_AddObjectType = ObjectType.ViewStartPoint;
        }
        /// <summary>
        /// Collects the objects with the given Name plus the linked targets of every LinkToObject
        /// whose target has that Name. It then sets Animated on each of them. An object reached
        /// both ways is simply set twice.
        /// </summary>
        public void SetObjectAnimated(bool Animated, Guid Name)
        {
            List<GenericObject> list = _mapObjectsList.Where(o => o.Name == Name).ToList();
            foreach (var item in _mapObjectsList.Where(o => o.ObjectType == ObjectType.LinkToObject).ToList())
            {
                if (((LinkToObject)item).LinkedObject.Name == Name)
                {
                    list.Add(((LinkToObject)item).LinkedObject);
                }
            }
            foreach (var obj in list)
            {
                obj.Animated = Animated;
            }
        }
    }
}
