/*
 * This part of dxArea declares the nested enums and structs the control uses and polls a
 * DirectInput keyboard to move the view and run editing shortcuts. It also holds small helpers:
 * compass shifts, zoom in and out, invariant-culture float conversion, and packing CAD lines into
 * a binary stream. UpdateKeyboard works on shared state. ks holds the last keyboard snapshot, and
 * _lockedKeys holds keys that must be released before they act again. xTrasl, yTrasl and zTrasl
 * hold the view position, and m_AddObjectType holds the current tool. Most shortcuts change that
 * state or call ZoomTo instead of drawing anything directly.
 */
using Telvato.CommonControls.DxAreaSharp.Classes;
using Telvato.CommonControls.ModelForms;
using Telvato.CommonControls.ProgressRings;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Telvato.CommonControls.DxAreaSharp
{
	public partial class dxArea : UserControl
	{
		public static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public enum AlignType
		{
			VerticalTop = 0,
			VerticalMiddle = 1,
			VerticalBottom = 2,
			HorizontalLeft = 3,
			HorizontalMiddle = 4,
			HorizontalRight = 5
		}

		public enum DirectionType
		{
			Horizontal,
			Vertical
		}

		/// <summary>
		/// MousePointer is the tool that Escape, a cancelled Ctrl+C or Ctrl+D, and a finished move
		/// all fall back to in UpdateKeyboard.
		/// </summary>
		public enum ObjectType
		{
			MousePointer = -2,
			SelectionTool = -1,
			Sensor = 0,
			Camera = 1,
			CommandButtonBiState = 3,
			TextBox = 4,
			Link = 5,
			PerimeterNode = 6,
			Icon = 7,
			PerimeterTrack = 8,
			GeoZoneSensor = 9,
			GeoZonePerimeter = 10,
			Pin = 11,
			SetCoordinateA = 12,
			SetCoordinateB = 13,
			GroupObject = 14,
			SensorGroupArea = 15,
			AreaSummary = 16,
			GaugeRadial = 17,
			GaugeLinear = 18,
			GaugeVertical = 19,
			GaugeNumeric = 20,
			GaugeLed = 21,
			ViewStartPoint = 22,
			ViewEndPoint = 23,
			MoveItems = 24,
			PanelAreaObject = 25,
			PasteItem = 26,
			LinkToObject = 27,
			DuplicateItems=28
		}

		public enum ActiveMode
		{
			DesignMode,
			RunMode
		}

		/// <summary>
		/// In UpdateKeyboard only Raster changes how the view extent is measured: it comes from the
		/// background texture instead of m_BgSize.
		/// </summary>
		public enum FileType
		{
			Empty = -1,
			DwgCad = 1,
			Raster = 0
		}

		/// <summary>
		/// In UpdateKeyboard a raster extent is w times s on one axis and h times s on the other.
		/// </summary>
		public struct strucBgTexture
		{
			public System.Collections.Generic.List<SharpDX.Direct3D9.Texture> textureList;

			public int h;

			public int leftborder;

			public int s;

			public int topborder;

			public int w;
		}

		public struct strucTransformationCoord
		{
			public SharpDX.Vector2 geoCoord;

			public SharpDX.Vector2 dxAreaCoord;
		}

		/// <summary>
		/// Reads one keyboard snapshot and acts on it. It returns early when reads are paused, when
		/// the control is inactive, or when its form lacks focus. Any Ctrl chord from the first
		/// group also returns before panning, zooming or Enter handling run. Without Ctrl, A, D, W
		/// and S pan the view; with Ctrl and RotationEnabled they rotate it.
		/// </summary>
		private void UpdateKeyboard()
		{
			if (_waitUntilNextRead)
				return;

			if (_controlActive == false)
				return;

			if (ParentForm.ContainsFocus == false)
				return;

			bool leftPressed = false;
			bool rightPressed = false;
			bool upPressed = false;
			bool downPressed = false;

			// Release no longer pressed keys
			for (int i = _lockedKeys.Count; i > 0; i--)
			{
				// The loop walks backwards so that RemoveAt only shifts entries that were already
				// checked. ks is still the previous poll's snapshot here, because it is refreshed
				// a few lines below.
				if (ks.IsPressed(_lockedKeys[i - 1]) == false)
					_lockedKeys.RemoveAt(i - 1);
			}

			if (_keyboard == null)
				return;

			ks = _keyboard.GetCurrentState();

			// The 5% margin widens the grid that the numeric keypad jumps over. A background 2000
			// wide gives an extentX of 2100.
			float extentX = m_BgSize.Width * 1.05f;
			float extentY = m_BgSize.Height * 1.05f;
			float viewZ;

			if (m_FileType == FileType.Raster)
			{
				extentX = m_strucBgTexture.w * m_strucBgTexture.s * 1.05f;
				extentY = m_strucBgTexture.h * m_strucBgTexture.s * 1.05f;
			}

			float pxTraslUser = 0;
			float pyTraslUser = 0;
			// With a user view set, the extent shrinks by the ratio of depths. zTraslUser 500
			// against zTraslFull 1000 halves it, so the keypad jumps stay proportional to what is
			// on screen.
			if (zTraslUser != 0)
			{
				var zAspectRatio = zTraslUser / zTraslFull;
				extentX = extentX * zAspectRatio;
				extentY = extentY * zAspectRatio;
				viewZ = zTraslUser;
				pxTraslUser = xTraslUser;
				pyTraslUser = yTraslUser;
			}
			else
			{
				viewZ = zTraslFull;
			}

			if (ks.IsPressed(Key.LeftControl) || ks.IsPressed(Key.RightControl))
			{
				// The D+B+G chord is tested before plain Ctrl+D, so holding all three raises
				// MadPianistKeyPressed instead of duplicating.
				if (ks.IsPressed(Key.D) && ks.IsPressed(Key.B) && ks.IsPressed(Key.G))
				{
					if (MadPianistKeyPressed != null)
						MadPianistKeyPressed(this);
					return;
				}
				else if (ks.IsPressed(Key.X))
				{
					LockKey(Key.X);
					SetClipboard(enumClipboardMode.Move);
					return;
				}
				else if (ks.IsPressed(Key.C))
				{
					LockKey(Key.C);
					// Copy applies only to exactly one selected SensorObject; any other selection
					// just resets the tool to the pointer and notifies listeners.
					if (SelectedItems.Count() == 1 && SelectedItems[0] is SensorObject)
						SetClipboard(enumClipboardMode.Copy);
					else
					{
						m_AddObjectType = ObjectType.MousePointer;
						if (AddObjectTypeChanged != null)
							AddObjectTypeChanged(this, ObjectType.MousePointer);
					}
					return;
				}
				else if (ks.IsPressed(Key.D))
				{
					LockKey(Key.D);
					// Duplicate accepts exactly one selected sensor, camera or panel area;
					// otherwise the tool falls back to the pointer.
					if (SelectedItems.Count() == 1 &&
						(SelectedItems[0] is SensorObject ||
						 SelectedItems[0] is CameraObject ||
						 SelectedItems[0] is PanelAreaObject))
						SetClipboard(enumClipboardMode.Duplicate);
					else
					{
						m_AddObjectType = ObjectType.MousePointer;
						if (AddObjectTypeChanged != null)
							AddObjectTypeChanged(this, ObjectType.MousePointer);
					}
					return;
				}
				else if (ks.IsPressed(Key.A))
				{
					// Ctrl+A first clears the selection and then selects every item in
					// _mapObjectsList.
					DeselectAllObjects();
					foreach (var item in _mapObjectsList)
						SelectObject(item);
					return;
				}
			}
			if (ks.IsPressed(Key.LeftControl) || ks.IsPressed(Key.RightControl))
			{
				// Ctrl+J+R is reached only when none of Ctrl with D, X, C or A matched above,
				// because each of those returns.
				if (ks.IsPressed(Key.J) && ks.IsPressed(Key.R))
				{
					m_JoystickTarated = false;
					return;
				}
			}
			// The numeric keypad picks one cell of a 3x3 grid, laid out like the keys. Each cell
			// sits a third of the extent off centre at a third of the depth. With extentY 2100,
			// NumberPad2 moves 700 down.
			if (ks.IsPressed(Key.NumberPad2))
				ZoomTo(new Vector3(pxTraslUser, pyTraslUser - (extentY / 3f), viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad1))
				ZoomTo(new Vector3(pxTraslUser - (extentX / 3f), pyTraslUser - (extentY / 3f), viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad3))
				ZoomTo(new Vector3(pxTraslUser + (extentX / 3f), pyTraslUser - (extentY / 3f), viewZ / 3f));

			// NumberPad5 keeps the current centre and only moves to a third of the depth.
			if (ks.IsPressed(Key.NumberPad5))
				ZoomTo(new Vector3(pxTraslUser, pyTraslUser, viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad4))
				ZoomTo(new Vector3(pxTraslUser - (extentX / 3f), pyTraslUser, viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad6))
				ZoomTo(new Vector3(pxTraslUser + (extentX / 3f), pyTraslUser, viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad8))
				ZoomTo(new Vector3(pxTraslUser, pyTraslUser + (extentY / 3f), viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad7))
				ZoomTo(new Vector3(pxTraslUser - (extentX / 3f), pyTraslUser + (extentY / 3f), viewZ / 3f));

			if (ks.IsPressed(Key.NumberPad9))
				ZoomTo(new Vector3(pxTraslUser + (extentX / 3f), pyTraslUser + (extentY / 3f), viewZ / 3f));

			if (ks.IsPressed(Key.A))
				leftPressed = true;

			if (ks.IsPressed(Key.D))
				rightPressed = true;

			if (ks.IsPressed(Key.W))
				upPressed = true;

			if (ks.IsPressed(Key.S))
				downPressed = true;

			// Each poll with Add or E held divides the depth by 2, for example 1000 to 500.
			// Subtract or Q doubles it.
			if (ks.IsPressed(Key.Add) || ks.IsPressed(Key.E))
				ZoomIn(2);

			if (ks.IsPressed(Key.Subtract) || ks.IsPressed(Key.Q))
				ZoomOut(2);

			if (ks.IsPressed(Key.RightControl) || ks.IsPressed(Key.LeftControl))
				_ctrlPressed = true;
			else
				_ctrlPressed = false;

			if (ks.IsPressed(Key.B))
				_altPressed = true;
			else
				_altPressed = false;

			if (ks.IsPressed(Key.LeftShift) || ks.IsPressed(Key.RightShift))
			{
				_shiftPressed = true;
			}
			else
			{
				_shiftPressed = false;
			}

			if (ks.IsPressed(Key.R) || ks.IsPressed(Key.Slash))
				CenterView(false);

			if (ks.IsPressed(Key.T) || ks.IsPressed(Key.Multiply))
				ShowGlobalView();

			// Plain C zooms to the single selected item. Ctrl+C never reaches this line, because
			// the Ctrl block above returns first.
			if (ks.IsPressed(Key.C) && ks.IsPressed(Key.LeftControl) == false &&
				ks.IsPressed(Key.RightControl) == false && m_SelectedObjectsList.Count == 1)
			{
				GenericObject mObj = m_SelectedObjectsList[0].Item;
				ZoomToItem(mObj);
			}

			if (ks.IsPressed(Key.Return) || ks.IsPressed(Key.NumberPadEnter))
			{
				// Enter is ignored while Return or NumberPadEnter is locked. Paste and duplicate
				// lock both keys, so one press pastes once until the key is released. A move does
				// not lock them but resets the tool to the pointer instead.
				if (_lockedKeys.Contains(Key.Return) == false && _lockedKeys.Contains(Key.NumberPadEnter) == false)
				{
					if (m_ObjectActive is PolygonArea && ((PolygonArea)m_ObjectActive).Editing == true)
						StopPolygon();

					if (m_AddObjectType == ObjectType.PerimeterNode || m_AddObjectType == ObjectType.GeoZonePerimeter)
					{
						StopPerimeter();

						// se il trace è stato annullato (ed il track è stato cancellato) lo strumento torna ad essere il puntatore
						if (CurrentTrack != null && CurrentTrack.Nodes.Length == 1)
						{
							m_AddObjectType = ObjectType.MousePointer;
							if (AddObjectTypeChanged != null)
								AddObjectTypeChanged(this, ObjectType.MousePointer);
						}
					}
					if (m_AddObjectType == ObjectType.MoveItems)
					{
						PasteItems(ClipboardMode);
						m_AddObjectType = ObjectType.MousePointer;
					}
					else if (m_AddObjectType == ObjectType.PasteItem)
					{
						LockKey(Key.Return);
						LockKey(Key.NumberPadEnter);
						PasteItems(ClipboardMode);
					}
					else if (m_AddObjectType == ObjectType.DuplicateItems)
					{
						LockKey(Key.Return);
						LockKey(Key.NumberPadEnter);
						PasteItems(ClipboardMode);
					}
				}
			}

			// Escape cancels any track, clears the selection and returns to the pointer tool,
			// raising AddObjectTypeChanged.
			if (ks.IsPressed(Key.Escape))
			{
				CancelTrack();
				DeselectAllObjects();
				m_AddObjectType = ObjectType.MousePointer;
				if (AddObjectTypeChanged != null)
					AddObjectTypeChanged(this, ObjectType.MousePointer);
			}

			// Delete acts only in design mode; keyboard reads are suspended for 1000 before the
			// items are removed.
			if (ks.IsPressed(Key.Delete) && ActualMode == ActiveMode.DesignMode)
			{
				SuspendKeyboard(1000);
				DeleteSelectedItems();
			}

			// acquira i tasti per catturare al volo nuovi shortcuts (debug)
			if (ks.IsPressed(Key.Tab))
			{
				_keyboard.Unacquire();
				_keyboard.Acquire();
			}

			// Only the left Ctrl key counts here. The action runs when exactly two perimeter nodes
			// are selected and neither is the first or last node of its track. On a 5-node track,
			// nodes 1 and 3 qualify, while node 0 or node 4 blocks it.
			if (ks.IsPressed(Key.LeftControl) && ks.IsPressed(Key.G))
			{
				bool select2Nodes = true;
				bool noNode1OrNodeLast = true;
				if (m_SelectedObjectsList.Count == 2)
				{
					foreach (var item in m_SelectedObjectsList)
					{
						if (item.Item.ObjectType != ObjectType.PerimeterNode)
						{
							select2Nodes = false;
						}
						else
						{
							if (((PerimeterNodeObject)item.Item).NodeIndex == 0 || ((PerimeterNodeObject)item.Item).NodeIndex == ((PerimeterNodeObject)item.Item).TrackParent.Nodes.Length - 1)
							{
								noNode1OrNodeLast = false;
							}
						}
					}
					if (select2Nodes)
					{
						if (noNode1OrNodeLast)
						{
							ApriChiudiPortaSuTrattaPerimetrale();
						}
					}
				}
			}

			// The pan step is a hundredth of the depth, so at zTrasl 1000 each poll moves 10
			// units. Panning therefore gets slower as the view zooms in.
			if (!_ctrlPressed)
			{
				if (leftPressed)
					xTrasl -= zTrasl / 100;

				if (rightPressed)
					xTrasl += zTrasl / 100;

				if (upPressed)
					yTrasl += zTrasl / 100;

				if (downPressed)
					yTrasl -= zTrasl / 100;
			}
			else
			{
				// With Ctrl held, the same keys change the rotation by 0.05 per poll, but only
				// when RotationEnabled is set.
				if (RotationEnabled)
				{
					if (leftPressed)
						yRotat -= 0.05f;

					if (rightPressed)
						yRotat += 0.05f;

					if (upPressed)
						xRotat -= 0.05f;

					if (downPressed)
						xRotat += 0.05f;
				}
			}
		}

		private void UpdateMouse()
		{
		}

		/// <summary>
		/// Each compass helper shifts the view 500 units while keeping its depth. Growing y counts
		/// as north.
		/// </summary>
		private void Zoom_E()
		{
			ZoomTo(new Vector3(this.xTrasl + 500f, this.yTrasl + 0f, this.zTrasl + 0f));
		}

		private void Zoom_N()
		{
			ZoomTo(new Vector3(this.xTrasl + 0f, this.yTrasl + 500f, this.zTrasl + 0f));
		}

		private void Zoom_NE()
		{
			ZoomTo(new Vector3(this.xTrasl + 500f, this.yTrasl + 500f, this.zTrasl + 0f));
		}

		private void Zoom_NW()
		{
			ZoomTo(new Vector3(this.xTrasl - 500f, this.yTrasl + 500f, this.zTrasl + 0f));
		}

		private void Zoom_S()
		{
			ZoomTo(new Vector3(this.xTrasl + 0f, this.yTrasl - 500f, this.zTrasl + 0f));
		}

		private void Zoom_SE()
		{
			ZoomTo(new Vector3(this.xTrasl + 500f, this.yTrasl - 500f, this.zTrasl + 0f));
		}

		private void Zoom_SW()
		{
			ZoomTo(new Vector3(this.xTrasl - 500f, this.yTrasl - 500f, this.zTrasl + 0f));
		}

		private void Zoom_W()
		{
			ZoomTo(new Vector3(this.xTrasl - 500f, this.yTrasl + 0f, this.zTrasl + 0f));
		}

		/// <summary>
		/// Dividing the depth zooms in, so a factor of 2 moves from zTrasl 800 to 400. ZoomOut
		/// multiplies it instead.
		/// </summary>
		private void ZoomIn(float ZoomFactor)
		{
			ZoomTo(new Vector3(xTrasl, yTrasl, zTrasl / ZoomFactor));
		}

		private void ZoomOut(float ZoomFactor)
		{
			ZoomTo(new Vector3(xTrasl, yTrasl, zTrasl * ZoomFactor));
		}

		private enum enumZoomDirection
		{
			ZoomIn,
			ZoomOut
		}

		/// <summary>
		/// An empty string gives 0. Any other string is parsed with the invariant culture, so "1.5"
		/// reads as 1.5 whatever the locale. Text that is not a number makes float.Parse throw.
		/// </summary>
		public static float getSingleInvariantCulture(string value)
		{
			if (value == "")
				return 0;

			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats with the invariant culture so that getSingleInvariantCulture can read the value
		/// back on any locale.
		/// </summary>
		public static string toStringInvariantCulture(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public byte[] ConvertAutocad(string filename, out SharpDX.RectangleF mapRect)
		{
			CM.SetFile(filename, _device);
			var lines = CM.GetDraw_Lines();
			// mapRect runs from the minimum to the maximum extent: a minimum of (10,20) and a
			// maximum of (110,70) give a rectangle at 10,20 that is 100 by 50.
			mapRect = new SharpDX.RectangleF(CM.GetExtMin().X, CM.GetExtMin().Y, CM.GetExtMax().X - CM.GetExtMin().X, CM.GetExtMax().Y - CM.GetExtMin().Y);

			var ret = Lines2Stream(lines, mapRect);
			// ToArray copies every byte whatever the stream position, so the returned copy's
			// position does not matter.
			byte[] bytes = ret.ToArray();
			ret.Close();
			ret.Dispose();

			return bytes;
		}

		/// <summary>
		/// Only prepares a marquee progress bar and calls SetFile with true; it returns nothing and
		/// sets no map rectangle.
		/// </summary>
		public void ConvertAutocadAsync(string filename)
		{
			pbLoading.Value = 0;
			pbLoading.Style = ProgressBarStyle.Marquee;
			pbLoading.Show();
			CM.SetFile(filename, _device, true);
		}

		private void button1_Click_1(object sender, EventArgs e)
		{
			RenderLoopMain();
		}

		/// <summary>
		/// The layout is the line count, then height, width, left and top, then for each line the
		/// colour as A, R, G, B followed by the start and end X and Y. Readers must follow this
		/// order, with height before width. totSize is only an initial capacity: for 100 lines it
		/// is 16 + 110 * 20 = 2216, and the stream grows if it needs more.
		/// </summary>
		public MemoryStream Lines2Stream(List<sLine> lines, SharpDX.RectangleF MapRect)
		{
			int totSize = 16 + ((lines.Count + 10) * 20);

			MemoryStream ms = new MemoryStream(totSize);
			BinaryWriter BWr = new BinaryWriter(ms);

			BWr.Write(lines.Count);
			float h = MapRect.Height;
			float w = MapRect.Width;
			float left = MapRect.Left;
			float top = MapRect.Top;

			BWr.Write(h);
			BWr.Write(w);
			BWr.Write(left);
			BWr.Write(top);

			// gTempContTot and gTempCont record the total number of lines and the index just
			// written.
			gTempContTot = lines.Count;
			for (int i = 0; i < lines.Count; i++)
			{
				BWr.Write(lines[i].LineColor.A);
				BWr.Write(lines[i].LineColor.R);
				BWr.Write(lines[i].LineColor.G);
				BWr.Write(lines[i].LineColor.B);
				BWr.Write(lines[i].StartPoint.X);
				BWr.Write(lines[i].StartPoint.Y);
				BWr.Write(lines[i].EndPoint.X);
				BWr.Write(lines[i].EndPoint.Y);

				gTempCont = i;
			}

			// The copy is taken before the writer is closed, because closing a BinaryWriter also
			// closes ms. CopyTo leaves the copy positioned at its end.
			MemoryStream copy = new MemoryStream(totSize);
			ms.Position = 0;
			ms.CopyTo(copy);
			BWr.Close();
			BWr.Dispose();
			ms.Dispose();

			return copy;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child controls. timerDraw ticks every 10 ms into timerDraw_Tick. The wait
		/// label, command panel, linear bar and loading bar all start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerDraw = new System.Windows.Forms.Timer(components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.linearBar1 = new Telvato.CommonControls.ProgressRings.LinearBar();
			this.lblSuspendRender = new System.Windows.Forms.Label();
			this.pnlCommands = new System.Windows.Forms.Panel();
			this.txtCommands = new System.Windows.Forms.TextBox();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.pbLoading = new System.Windows.Forms.ProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// timerDraw
			// 
			this.timerDraw.Interval = 10;
			this.timerDraw.Tick += new System.EventHandler(this.timerDraw_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(611, 403);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.SizeChanged += new System.EventHandler(this.pictureBox1_SizeChanged);
			this.pictureBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDoubleClick);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// linearBar1
			// 
			this.linearBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.linearBar1.DotColor = System.Drawing.Color.White;
			this.linearBar1.Location = new System.Drawing.Point(0, 17);
			this.linearBar1.Name = "linearBar1";
			this.linearBar1.Size = new System.Drawing.Size(611, 17);
			this.linearBar1.TabIndex = 2;
			this.linearBar1.Visible = false;
			// 
			// lblSuspendRender
			// 
			this.lblSuspendRender.Text = "Please wait...";
			this.lblSuspendRender.ForeColor = System.Drawing.Color.White;
			this.lblSuspendRender.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSuspendRender.Location = new System.Drawing.Point(253, 180);
			this.lblSuspendRender.Name = "lblSuspendRender";
			this.lblSuspendRender.Size = new System.Drawing.Size(100, 23);
			this.lblSuspendRender.TabIndex = 3;
			this.lblSuspendRender.Visible = false;
			// 
			// pnlCommands
			// 
			this.pnlCommands.BackColor = System.Drawing.Color.Black;
			this.pnlCommands.Controls.Add(this.txtCommands);
			this.pnlCommands.Controls.Add(this.lblPrompt);
			this.pnlCommands.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCommands.Location = new System.Drawing.Point(0, 0);
			this.pnlCommands.Name = "pnlCommands";
			this.pnlCommands.Size = new System.Drawing.Size(611, 17);
			this.pnlCommands.TabIndex = 4;
			this.pnlCommands.Visible = false;
			// 
			// txtCommands
			// 
			this.txtCommands.BackColor = System.Drawing.Color.Black;
			this.txtCommands.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCommands.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCommands.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtCommands.ForeColor = System.Drawing.Color.White;
			this.txtCommands.Location = new System.Drawing.Point(98, 0);
			this.txtCommands.Name = "txtCommands";
			this.txtCommands.Size = new System.Drawing.Size(513, 13);
			this.txtCommands.TabIndex = 0;
			this.txtCommands.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCommands_KeyDown);
			// 
			// lblPrompt
			// 
			this.lblPrompt.AutoSize = true;
			this.lblPrompt.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblPrompt.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPrompt.ForeColor = System.Drawing.Color.Gray;
			this.lblPrompt.Location = new System.Drawing.Point(0, 0);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(98, 14);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "CommandLine:>";
			// 
			// pbLoading
			// 
			this.pbLoading.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pbLoading.Location = new System.Drawing.Point(0, 393);
			this.pbLoading.Name = "pbLoading";
			this.pbLoading.Size = new System.Drawing.Size(611, 10);
			this.pbLoading.TabIndex = 5;
			this.pbLoading.Visible = false;
			// 
			// dxArea
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.DarkSlateGray;
			this.Controls.Add(this.pbLoading);
			this.Controls.Add(this.linearBar1);
			this.Controls.Add(this.pnlCommands);
			this.Controls.Add(this.lblSuspendRender);
			this.Controls.Add(this.pictureBox1);
			this.Name = "dxArea";
			this.Size = new System.Drawing.Size(611, 403);
			this.SizeChanged += new System.EventHandler(this.dxArea_SizeChanged);
			this.Leave += new System.EventHandler(this.dxArea_Leave);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlCommands.ResumeLayout(false);
			this.pnlCommands.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
