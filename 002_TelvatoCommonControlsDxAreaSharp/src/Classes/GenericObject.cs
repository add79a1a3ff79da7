/*
 * Base for objects placed on a dxArea map: it keeps position, size, rotation, colors and caption
 * settings, and draws the parts every object type shares. InitTexture, CreateMesh and
 * DrawDescription read ContainerDxArea, and InitTexture and InitFont need device, so attach the
 * object and give it a device before calling them. Draw turns CenterPoint into the screen point p
 * and refreshes Bounds2D, and DrawDescription and DrawHalo then place their sprites around p. The
 * halo animation state is static, set once through setAnimationParameters and shared by every
 * instance. GetXDocument_Commons and SetXDocument_Commons write and read the XML fields common to
 * all subclasses.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct3D9;
using System.Drawing;
using System.Windows.Forms;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
	/// <summary>
	/// Identity comes from the Guid in Name: ==, Equals and CompareTo compare it, while GetHashCode
	/// depends only on ObjectType.
	/// </summary>
	[Serializable()]
	public class GenericObject : System.IComparable
	{
		private dxArea _containerDxArea;
		protected SharpDX.Direct3D9.Texture _alarmHaloTexture;
        protected SharpDX.Direct3D9.Mesh _mainMesh;
        private string _path_MainTexture;
		private Device m_device;
		private dxArea.ObjectType m_ObjectType;
		internal float m_Scale;
		internal System.Drawing.Font _fDescription;
		internal SharpDX.Direct3D9.Font _fontDescription;
		private Vector3 _centerPoint;
		private bool _hoverRotationGrab;
		private SharpDX.Direct3D9.Texture _tRotation;
		/// <summary>
		/// Screen-space point that Draw computes from the drawing position. DrawDescription places
		/// the caption relative to it, so Draw must run first or the caption follows the previous
		/// position.
		/// </summary>
		internal Vector2 p;
		/// <summary>
		/// Pixel size of the halo texture's top level, taken from InitTexture. It is static, so the
		/// last InitTexture call sets it for every instance, and it stays 0 until InitTexture has
		/// run once with a device.
		/// </summary>
		private static int _haloHeight = 0;
		private static int _haloWidth = 0;
		/// <summary>
		/// Animation state written by setAnimationParameters and read by DrawHalo and
		/// GetAnimation1. It is static, so every object pulses in step.
		/// </summary>
		internal static float _scale1;
		internal static float _scale2;
		internal static int _alarmCounter = 0;
		 internal static Matrix _scaleTransform1;
		 internal static Matrix _scaleTransform2;
		 [System.ComponentModel.Browsable(false)]
		public dxArea ContainerDxArea
		{
			// The area's AccentColor replaces this object's own on assignment, so a different
			// accent must be set after attaching. A null area (an object not yet on a map) leaves
			// the accent as it is.
			get { return _containerDxArea; }
			set 
			{ 
				_containerDxArea = value;
				if (value != null) {
					this.AccentColor = value.AccentColor;
				}
			}
		}
		public bool CanInteract { get; set; }
		
		public virtual System.Drawing.Color AccentColor { get; set; }
		
		/// <summary>
		/// Written as the version attribute of the root element by GetXDocument_Commons.
		/// </summary>
		private int _currentVersion = 6;
		/// <summary>
		/// Without a device, InitTexture returns at once and InitFont creates no Direct3D font
		/// until device is set. Each construction gets a fresh Guid as Name, so two new objects
		/// never compare equal.
		/// </summary>
		public GenericObject()
		{
			Init();
            this.Name = System.Guid.NewGuid();
		}
		
		
		
		public bool AlwaysShowDescription { get; set; }
		
		/// <summary>
		/// Creates a 9 pt Arial GDI font and, only when a device exists, a Direct3D font from it
		/// for captions. It also resets DescriptionAlignment to BottomCenter, so an alignment
		/// loaded from XML is lost if this runs afterwards.
		/// </summary>
		internal virtual void InitFont()
			{
			this._fDescription = new System.Drawing.Font("Arial", 9);
			if ((this.device != null)){
				this._fontDescription = new SharpDX.Direct3D9.Font(this.device, this._fDescription);
			}
			
			this.DescriptionAlignment = System.Drawing.ContentAlignment.BottomCenter ;
		}
		/// <summary>
		/// Each font is disposed only if it exists. DisposeDxObjects calls this, and subclasses
		/// that override either method should keep the call.
		/// </summary>
		internal virtual void DisposeFont()
			{
			if (this._fDescription != null) {
				this._fDescription.Dispose();
			}
			if (!(this._fontDescription == null)) {
				this._fontDescription.Dispose();
			}
		}
		
		/// <summary>
		/// The caption is drawn only when AlwaysShowDescription is set and Description is not
		/// empty. It needs ContainerDxArea and the Direct3D font from InitFont.
		/// </summary>
		internal virtual void DrawDescription()
			{
			
			if (!this.AlwaysShowDescription) {
				return;
			}
			if (string.IsNullOrEmpty(this.Description)) {
				return;
			}
			SharpDX.Direct3D9.Sprite sprite = this.ContainerDxArea.StaticSprite;
			SharpDX.Rectangle fontBounds = new SharpDX.Rectangle(0, 0, ((int)(this.Size.Width)), ((int)(this.Size.Height)));
			SharpDX.Rectangle measureRectangle;
			SharpDX.Direct3D9.FontDrawFlags flags = SharpDX.Direct3D9.FontDrawFlags.Center | SharpDX.Direct3D9.FontDrawFlags.VerticalCenter;
			SharpDX.Vector3 vector;
			vector = new SharpDX.Vector3();
			// The caption sits half the object's size plus an 8 px gap from the center. For a 32
			// by 32 object that is 16 + 8 = 24 px, so BottomCenter puts the text origin 24 px
			// below p.
			float objectSizeWithRespectToAlignment = (this.Size.Width / 2) + 8f;
			float objectVerticalSizeWithRespectToAlignment = (this.Size.Height / 2) + 8f;
			// Hovered objects show the caption in AccentColor; all others use gray.
			System.Drawing.Color fontColor=System.Drawing.Color.Gray;
			if((this.Hover)){
				fontColor=this.AccentColor;
			}
			// Each alignment chooses flags that make the text grow away from the object. With
			// TopLeft the text is right- and bottom-aligned to an anchor up and to the left, so it
			// ends next to the corner. MiddleCenter keeps the zero offset and centers the text on
			// p.
			switch (this.DescriptionAlignment) {
				case System.Drawing.ContentAlignment.TopLeft:
					flags = SharpDX.Direct3D9.FontDrawFlags.Right | SharpDX.Direct3D9.FontDrawFlags.Bottom;
					vector = new SharpDX.Vector3(-objectSizeWithRespectToAlignment, -objectVerticalSizeWithRespectToAlignment, 0);
					break;
				case System.Drawing.ContentAlignment.TopCenter:
					flags = SharpDX.Direct3D9.FontDrawFlags.Center | SharpDX.Direct3D9.FontDrawFlags.Bottom;
					vector = new SharpDX.Vector3(0, -objectVerticalSizeWithRespectToAlignment, 0);
					break;
				case System.Drawing.ContentAlignment.TopRight:
					flags = SharpDX.Direct3D9.FontDrawFlags.Left | SharpDX.Direct3D9.FontDrawFlags.Bottom;
					vector = new SharpDX.Vector3(objectSizeWithRespectToAlignment, -objectVerticalSizeWithRespectToAlignment, 0);
					break;
				case System.Drawing.ContentAlignment.MiddleLeft:
					flags = SharpDX.Direct3D9.FontDrawFlags.Right | SharpDX.Direct3D9.FontDrawFlags.VerticalCenter;
					vector = new SharpDX.Vector3(-objectSizeWithRespectToAlignment, 0, 0);
					break;
				case System.Drawing.ContentAlignment.MiddleCenter:
					flags = SharpDX.Direct3D9.FontDrawFlags.Center | SharpDX.Direct3D9.FontDrawFlags.VerticalCenter;
					break;
				case System.Drawing.ContentAlignment.MiddleRight:
					flags = SharpDX.Direct3D9.FontDrawFlags.Left | SharpDX.Direct3D9.FontDrawFlags.VerticalCenter;
					vector = new SharpDX.Vector3(objectSizeWithRespectToAlignment, 0, 0);
					break;
				case System.Drawing.ContentAlignment.BottomLeft:
					flags = SharpDX.Direct3D9.FontDrawFlags.Right | SharpDX.Direct3D9.FontDrawFlags.Top;
					vector = new SharpDX.Vector3(-objectSizeWithRespectToAlignment, objectVerticalSizeWithRespectToAlignment, 0);
					break;
				case System.Drawing.ContentAlignment.BottomCenter:
					flags = SharpDX.Direct3D9.FontDrawFlags.Center | SharpDX.Direct3D9.FontDrawFlags.Top;
					vector = new SharpDX.Vector3(0, objectVerticalSizeWithRespectToAlignment, 0);
					break;
				case System.Drawing.ContentAlignment.BottomRight:
					flags = SharpDX.Direct3D9.FontDrawFlags.Left | SharpDX.Direct3D9.FontDrawFlags.Top;
					vector = new SharpDX.Vector3(objectSizeWithRespectToAlignment, objectVerticalSizeWithRespectToAlignment, 0);
					break;
			}
			// Truncating the offset to whole pixels keeps the glyphs on pixel boundaries.
			vector = new SharpDX.Vector3((int)(vector.X), (int)(vector.Y), 0);
			// The alignment offset is applied first and the translation to p second, so the offset
			// stays in screen pixels.
			sprite.Transform = SharpDX.Matrix.Translation(vector) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
			// MeasureText gives the rectangle the text needs under these flags, relative to the
			// sprite origin. DrawText then uses that rectangle as its layout box.
			measureRectangle = _fontDescription.MeasureText(sprite, this.Description, flags);
			
			this._fontDescription.DrawText(sprite, this.Description, measureRectangle, flags, myGraphics.getBGRA(fontColor));
			
		}
		 public System.Drawing.ContentAlignment DescriptionAlignment { get; set; }
		 /// <summary>
		 /// Rounds each side up on its own to the nearest power of two. For example, 100 by 300
		 /// becomes 128 by 512, and 64 stays 64. A size of 0 or less becomes 1, because 2 to the
		 /// power 0 already meets it.
		 /// </summary>
		 public static System.Drawing.SizeF CorrectTextureSize(System.Drawing.SizeF size)
			{
			System.Drawing.SizeF returnVal;
			returnVal = new System.Drawing.SizeF();
			double limit = 0;
			int power = 0;
			while (true) {
				limit = System.Math.Pow(2, power);
				if (limit >= size.Width) {
					break;
				}
				power = (power + 1);
			}
			returnVal.Width = ((int)(limit));
			
			limit = 0;
			power = 0;
			while (true) {
				limit = System.Math.Pow(2, power);
				if (limit >= size.Height) {
					break;
				}
				power = (power + 1);
			}
			returnVal.Height = ((int)(limit));
			
			return returnVal;
		}
		
		/// <summary>
		/// Maps an object type to the root element name used in XML. All gauge variants share the
		/// name from GaugeObject, while MousePointer and unlisted types give an empty string, which
		/// XElement does not accept as a name.
		/// </summary>
		public static string getObjectStringType(Telvato.CommonControls.DxAreaSharp.dxArea.ObjectType objectType)
			{
			switch (objectType) {
				case dxArea.ObjectType.Sensor:
					return "SensorObject";
				case dxArea.ObjectType.Camera:
					return "CameraObject";
				case dxArea.ObjectType.CommandButtonBiState:
					return "ButtonBiStateObject";
				case dxArea.ObjectType.TextBox:
					return "TextObject";
				case dxArea.ObjectType.Link:
					return "LinkObject";
				case dxArea.ObjectType.Icon:
					return "Icon";
				case dxArea.ObjectType.PerimeterTrack:
					return "Perimeter";
				case dxArea.ObjectType.GeoZoneSensor:
					return "GeoZoneSensor";
				case dxArea.ObjectType.GeoZonePerimeter:
					return "GeoZonePerimeter";
				case dxArea.ObjectType.Pin:
					return "Pin";
				case dxArea.ObjectType.GroupObject:
					return "SensorGroupObject";
				case dxArea.ObjectType.SensorGroupArea:
					return "SensorGroupArea";
				case dxArea.ObjectType.AreaSummary:
					return "AreaSummary";
				case dxArea.ObjectType.GaugeRadial:
				case dxArea.ObjectType.GaugeLinear:
				case dxArea.ObjectType.GaugeVertical:
				case dxArea.ObjectType.GaugeNumeric:
				case dxArea.ObjectType.GaugeLed:
					return GaugeObject.getObjectGaugeStringType();
				case dxArea.ObjectType.PanelAreaObject:
					return "PanelAreaObject";
				case dxArea.ObjectType.LinkToObject:
					return "LinkToObject";
				case dxArea.ObjectType.MousePointer:
				default:
					return "";
			}
		}
		[System.ComponentModel.Browsable(false)]
        public System.Collections.Generic.Dictionary<string, object> Tags { get;  set; }
		/// <summary>
		/// The device is stored before Init runs, so later InitTexture and InitFont calls can
		/// create device resources.
		/// </summary>
		public GenericObject(SharpDX.Direct3D9.Device device)
		{
			this.m_device = device;
			 this.Init();
            this.Name = System.Guid.NewGuid();
		}
		/// <summary>
		/// Shared defaults for both constructors: gray base color, visible, full opacity (255), an
		/// empty Tags dictionary and no external component.
		/// </summary>
		private void Init()
		{
			this.ExtensibilityInfo = new clsExtensibilitiInfo();
			this.ExtensibilityInfo.ExternalComponent = false;
			this.BaseColor = System.Drawing.Color.Gray;
			this.Visible = true;
			this.Opacity = 255;	
			this.Tags = new Dictionary<string, object>();
		}
		
		
		[System.ComponentModel.Browsable(false)]
		public int AlarmCounter {
			get { return _alarmCounter; }
			internal set { 
			}
			}
		public bool ShowWarning { get; set; }
		public bool Animated { get; set; }
		/// <summary>
		/// Screen-space rectangle of Size centered on the screen position of CenterPoint. Draw and
		/// DrawRotationGrab refresh it, so it can be stale until one of them has run.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public SharpDX.RectangleF Bounds2D { get; set; }
		public bool CanShowFocusRect { get; set; }
		public bool CanRotate { get; set;  }
		public float Rotation { get; set; }
		[System.ComponentModel.Browsable(false)]
		public Vector3 CenterPoint {
			get { return _centerPoint; }
			set { _centerPoint = value; }
		}
		[System.ComponentModel.Browsable(false)]
		public Vector3 CenterPointInitial { get; set; }
		
		
		[System.ComponentModel.Browsable(false)]
		public Device device {
			get { return m_device; }
			set { m_device = value; }
		}
		[System.ComponentModel.Browsable(false)]
		public System.Guid DeviceID { get; set; }
		public virtual void StartDesignMode()
		{
		}
		public bool Editing { get; set; }
		public bool EditModeArea { get; set; }
		[System.ComponentModel.Browsable(false)]
		public SharpDX.Direct3D9.Texture ErrorTexture { get; set; }
		[System.ComponentModel.Browsable(false)]
		public SharpDX.Direct3D9.Texture HaloTexture { get; set; }
		public virtual bool Hover { get; set; }
		public bool HoverRotationGrab {
			get { return _hoverRotationGrab; }
			set { _hoverRotationGrab = value; }
		}
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Browsable(false)]
		public Guid Name { get; set; }
		public dxArea.ObjectType ObjectType {
			get { return m_ObjectType; }
			set { m_ObjectType = value; }
		}
		/// <summary>
		/// Setting the path calls InitTexture right away. When a device is present, that call reads
		/// ContainerDxArea, so attach the area before setting the path.
		/// </summary>
		public string Path_MainTexture {
			get { return _path_MainTexture; }
			set {
				_path_MainTexture = value;
				InitTexture();
			}
		}
		public bool Pressed { get; set; }
		public bool Resizable { get; set; }
		[System.ComponentModel.Browsable(false)]
		public SharpDX.Direct3D9.Texture RotationTexture { get; set; }
		internal float Scale { get; set; }
		public virtual bool Selected { get; set; }
		[System.ComponentModel.Browsable(false)]
		public SharpDX.Size2F Size { get; set; }
		public string TooltipText { get; set; }
		public virtual string Description { get; set; }
		public int UniqueID { get; set; }
		
		public static bool operator !=(GenericObject a, GenericObject b)
		{
			return !(a==b);
		}
		
		/// <summary>
		/// The casts to object compare references, so the operator does not call itself. Two nulls
		/// are equal, one null is not, and otherwise the Name Guids decide.
		/// </summary>
		public static bool operator ==(GenericObject a, GenericObject b)
		{
			if(((object)a == (object)b)){
				return true;
			}
			
			if((((object)a == null) || ((object)b == null))){
				return false;
			}
			
			return a.Name == b.Name;
		}
		
		/// <summary>
		/// Orders objects by their Name Guid. Anything that is not a GenericObject, including null,
		/// sorts before this object with -1.
		/// </summary>
		public int CompareTo(object obj)
		{
			if ((obj is GenericObject)) {
				GenericObject compareToObject = (obj as GenericObject);
				return this.Name.CompareTo(compareToObject.Name);
			}
			return -1;
		}
		/// <summary>
		/// Reads the halo texture from the area's TexturesManager, so ContainerDxArea must be set.
		/// Overrides that build a mesh should call this base version.
		/// </summary>
		public virtual void CreateMesh()
		{
			_alarmHaloTexture = ContainerDxArea.TexturesManager.getTexture("AlarmHalo");

        }
		public virtual void DisposeDxObjects()
		{
			DisposeFont();
		}
		
		public virtual void Draw()
		{
			this.Draw(SharpDX.Vector3.Zero);
		}

        /// <summary>
        /// Vector3.Zero means "no override", so an object cannot be drawn at the exact origin
        /// through this parameter. Bounds2D always follows CenterPoint and not the override, so hit
        /// testing stays at the object's real position even when drawn elsewhere.
        /// </summary>
        public virtual void Draw(SharpDX.Vector3 overrideCenterPoint)
		{
			SharpDX.Vector3 drawPoint = CenterPoint;
			if ((overrideCenterPoint != SharpDX.Vector3.Zero)) {
				drawPoint = overrideCenterPoint;
			}
			if ((this.ContainerDxArea != null)) {
				p = (SharpDX.Vector2)this.ContainerDxArea.Space2Point(drawPoint);
				SharpDX.Vector2 pCenter = (SharpDX.Vector2)this.ContainerDxArea.Space2Point(CenterPoint);
				this.Bounds2D = new SharpDX.RectangleF(pCenter.X - Size.Width / 2, pCenter.Y - Size.Height / 2, Size.Width, Size.Height);
            }
		}
        
		/// <summary>
		/// Only in DesignMode. Bounds2D is refreshed here as well, and this local p shadows the
		/// field p used by captions.
		/// </summary>
		public virtual void DrawRotationGrab()
		{
			
			// The sprite is begun and ended here, so this call must not be nested inside another
			// Begin on StaticSprite.
			if (((this.ContainerDxArea != null) 
						&& (this.ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode))) {
				SharpDX.Direct3D9.Sprite sprite = ContainerDxArea.StaticSprite;
				SharpDX.Vector2 p = (SharpDX.Vector2)this.ContainerDxArea.Space2Point(CenterPoint);
				this.Bounds2D = new SharpDX.RectangleF(p.X - Size.Width / 2, p.Y - Size.Height / 2, Size.Width, Size.Height);
				
				sprite.Begin(SharpDX.Direct3D9.SpriteFlags.AlphaBlend);
				if ((this.Selected && this.CanRotate)) {
					// The handle is moved out from the origin first and then rotated by -Rotation
					// about p, so it orbits the object as Rotation changes.
					sprite.Transform = SharpDX.Matrix.Translation(24, -16, 0) 
						* SharpDX.Matrix.RotationZ(-this.Rotation) 
						* SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
					sprite.Draw(this.RotationTexture, myGraphics.getBGRA(System.Drawing.Color.White));
				}
				if ((this.HoverRotationGrab)) {
					// The -128 offset puts the rotation pivot 128 px into the texture on both axes
					// before it is turned and moved to p.
					sprite.Transform = SharpDX.Matrix.Translation(-128, -128, 0)
						* SharpDX.Matrix.RotationZ(-this.Rotation) 
						* SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
					sprite.Draw(this._tRotation, myGraphics.getBGRA(System.Drawing.Color.White));
				}
				
				sprite.End();
			}
		}
		 public float GetAnimation1()
		{
			return _scale1;
		}
		
		
		
		/// <summary>
		/// Replaces the static halo animation state that DrawHalo reads for all objects. The
		/// transforms scale the two halo rings, and the scales give their alpha factors.
		/// </summary>
		public static void setAnimationParameters(SharpDX.Matrix scaleTransform1, SharpDX.Matrix scaleTransform2, float scale1,
                                                 float scale2, int alarmCounter)
		{
			_scaleTransform1 = scaleTransform1;
			_scaleTransform2 = scaleTransform2;
			_scale1 = scale1;
			_scale2 = scale2;
			_alarmCounter = alarmCounter;
		}
		
		/// <summary>
		/// Draws the halo twice, once per shared scale transform, each centered on p. A HaloColor
		/// with alpha 0 falls back to BaseColor.
		/// </summary>
		public void DrawHalo(Vector2 p, Sprite sprite)
		{
			System.Drawing.Color haloColorCalculated;
			if ((this.HaloColor.A == 0)) {
				haloColorCalculated = this.BaseColor;
			} else {
				haloColorCalculated = this.HaloColor;
			}
			
			this.AlarmCounter++;
			float animScale;
			// The shared ring scale is multiplied by the area's AnimationSizeScaleFactor, so all
			// halos on one area grow together.
			SharpDX.Matrix haloScale = _scaleTransform1 * Matrix.Scaling(ContainerDxArea.AnimationSizeScaleFactor);
			animScale = _scale1;
			// Alpha is Opacity times the shared scale. For example, Opacity 255 and _scale1 0.5
			// give 127.
			int alpha = ((int)((this.Opacity * animScale)));
			// Moving by half the halo size centers the texture on the origin, so the scaling grows
			// it evenly around p. The transform is reset after each draw so later sprite draws
			// start from identity.
			sprite.Transform = SharpDX.Matrix.Translation(-_haloWidth / 2f, -_haloHeight / 2f, 0) * haloScale * Matrix.Translation(p.X, p.Y, 0);
			sprite.Draw(this.HaloTexture, myGraphics.getBGRA(alpha, haloColorCalculated));
			sprite.Transform = SharpDX.Matrix.Identity;
			if ((this.AlarmCounter >= 30)) {
				 this.AlarmCounter = 0;
			}
			
			// The second ring repeats the first with _scaleTransform2 and _scale2.
			haloScale = _scaleTransform2 * Matrix.Scaling(ContainerDxArea.AnimationSizeScaleFactor);
			animScale = _scale2;
			alpha = ((int)((this.Opacity * animScale)));
			sprite.Transform = SharpDX.Matrix.Translation(-_haloWidth / 2f, -_haloHeight / 2f, 0) * haloScale * Matrix.Translation(p.X, p.Y, 0);
			sprite.Draw(this.HaloTexture, myGraphics.getBGRA(alpha, haloColorCalculated));
			sprite.Transform = SharpDX.Matrix.Identity;
		}
		
		/// <summary>
		/// Uses the area's shared sprite, so ContainerDxArea must be set.
		/// </summary>
		public void DrawHalo(Vector2 p)
		{
			this.DrawHalo(p, ContainerDxArea.StaticSprite);
		}
		/// <summary>
		/// Unlike ==, this also requires the same runtime type, so a subclass and its base with the
		/// same Name are not equal here.
		/// </summary>
		public override bool Equals(object obj)
		{
			
			if ((obj == null)) {
				return false;
			}
			
			if ((this.GetType() != obj.GetType())) {
				return false;
			}
			
			GenericObject other = ((GenericObject)(obj));
			
			if ((!Object.Equals(this.Name, other.Name))) {
				return false;
			}
			
			return true;
		}
		/// <summary>
		/// Hash values per object type. 1000 covers any type not listed.
		/// </summary>
		const int SELECTION_TOOL_HASH_CODE = 1002;
		const int SENSOR_HASH_CODE = 1003;
		const int CAMERA_HASH_CODE = 1004;
		const int COMMAND_BOTTON_HASH_CODE = 1006;
		const int TEXT_BOX_HASH_CODE = 1007;
		const int LINK_HASH_CODE = 1008;
		const int PERIMETER_NODE_HASH_CODE = 1009;
		const int ICON_HASH_CODE = 1010;
		const int PERIMETER_TRACK_HASH_CODE = 1011;
		const int GEOZONE_SENSOR_HASH_CODE = 1012;
		const int GEOZONE_PERIMETER_HASH_CODE = 1013;
		const int PIN_HASH_CODE = 1014;
		const int SET_COORDINATE_A_HASH_CODE = 1015;
		const int SET_COORDINATE_B_HASH_CODE = 1016;
		const int GROUP_OBJECT_HASH_CODE = 1017;
		const int MOUSE_POINTER_HASH_CODE = 1001;
		/// <summary>
		/// The hash depends only on ObjectType, so every object of one type lands in the same
		/// bucket, and changing ObjectType changes the hash of an object already stored in a hashed
		/// collection.
		/// </summary>
		public override int GetHashCode()
		{
			switch (this.m_ObjectType) {
				case dxArea.ObjectType.MousePointer:
					return MOUSE_POINTER_HASH_CODE;
				case dxArea.ObjectType.SelectionTool:
					return SELECTION_TOOL_HASH_CODE;
				case dxArea.ObjectType.Sensor:
					return SENSOR_HASH_CODE;
				case dxArea.ObjectType.Camera:
					return CAMERA_HASH_CODE;
				case dxArea.ObjectType.CommandButtonBiState:
					return COMMAND_BOTTON_HASH_CODE;
				case dxArea.ObjectType.TextBox:
					return TEXT_BOX_HASH_CODE;
				case dxArea.ObjectType.Link:
					return LINK_HASH_CODE;
				case dxArea.ObjectType.PerimeterNode:
					return PERIMETER_NODE_HASH_CODE;
				case dxArea.ObjectType.Icon:
					return ICON_HASH_CODE;
				case dxArea.ObjectType.PerimeterTrack:
					return PERIMETER_TRACK_HASH_CODE;
				case dxArea.ObjectType.GeoZoneSensor:
					return GEOZONE_SENSOR_HASH_CODE;
				case dxArea.ObjectType.GeoZonePerimeter:
					return GEOZONE_PERIMETER_HASH_CODE;
				case dxArea.ObjectType.Pin:
					return PIN_HASH_CODE;
				case dxArea.ObjectType.SetCoordinateA:
					return SET_COORDINATE_A_HASH_CODE;
				case dxArea.ObjectType.SetCoordinateB:
					return SET_COORDINATE_B_HASH_CODE;
					
				case dxArea.ObjectType.GroupObject:
					return GROUP_OBJECT_HASH_CODE;
			}
			return 1000;
		}
		/// <summary>
		/// Does nothing without a live device. Otherwise it takes the shared textures by key from
		/// the area's TexturesManager and records the halo's pixel size in the static fields
		/// DrawHalo uses.
		/// </summary>
		public virtual void InitTexture()
		{
			if ((this.device == null || this.device.IsDisposed)) {
				return;
			}
			this.ErrorTexture = this.ContainerDxArea.TexturesManager.getTexture("Error");
			this.RotationTexture = this.ContainerDxArea.TexturesManager.getTexture("CameraRotator");
			this.HaloTexture = this.ContainerDxArea.TexturesManager.getTexture("AlarmHalo");
			this._tRotation = this.ContainerDxArea.TexturesManager.getTexture("Rotation256");
			_haloWidth = this.HaloTexture.GetLevelDescription(0).Width;
			_haloHeight = this.HaloTexture.GetLevelDescription(0).Height;
		}
		
		/// <summary>
		/// Inserts "_fg" before the extension and keeps the directory part. For example,
		/// "maps\floor.png" becomes "maps\floor_fg.png", and "floor" becomes "floor_fg". Null or
		/// empty input gives an empty string.
		/// </summary>
		public string getPathFg(string path)
		{

			if (path == null || path == "") {
				return "";
			}
			string applicationDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
			
			string pathname = applicationDir + path;
			
			string directoryPath = System.IO.Path.GetDirectoryName(pathname) + @"\" 
				+ System.IO.Path.GetFileNameWithoutExtension(this.Path_MainTexture) + "_fg" + 
				System.IO.Path.GetExtension(this.Path_MainTexture);
			string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(path);
			string newFileName = fileNameWithoutExt + "_fg" + System.IO.Path.GetExtension(path);
			int fileNameStart = path.Length - System.IO.Path.GetFileName(path).Length;
			return (path.Substring(0, fileNameStart) + newFileName);
		}
		
		/// <summary>
		/// Same as getPathFg, but with "_bg". For example, "maps\floor.png" becomes
		/// "maps\floor_bg.png".
		/// </summary>
		public string getPathBg(string path)
		{
			if (path == null || path == "") {
				return "";
			}
			string applicationDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
			
			string pathname = applicationDir + path;
			
			string directoryPath = System.IO.Path.GetDirectoryName(pathname) + @"\" 
				+ System.IO.Path.GetFileNameWithoutExtension(this.Path_MainTexture) + "_bg" + 
				System.IO.Path.GetExtension(this.Path_MainTexture);
			string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(path);
			string newFileName = fileNameWithoutExt + "_bg" + System.IO.Path.GetExtension(path);
			int fileNameStart = path.Length - System.IO.Path.GetFileName(path).Length;
			return (path.Substring(0, fileNameStart) + newFileName);
		}
		[System.ComponentModel.Browsable(false)]
		public clsExtensibilitiInfo ExtensibilityInfo { get; set; }
		
		public System.Drawing.Color BaseColor { get; set; }
		public System.Drawing.Color HaloColor { get; set; }
		public int Opacity { get; set; }
		public bool Visible { get; set; }
		public void Show()
		{
			this.Visible = true;
		}
		public void Hide()
		{
			this.Visible = false;
		}
		
		[System.ComponentModel.Browsable(false)]
		public object Tag { get; set; }
		/// <summary>
		/// The base writes nothing. Subclasses build their XML, using GetXDocument_Commons for the
		/// shared fields.
		/// </summary>
		public virtual string ToXml()
		{
			return "";
		}
		public virtual void ParseXml(string xml)
		{
		}
		/// <summary>
		/// The base holds no device resources, so it has nothing to release or recreate. Overrides
		/// handle their own.
		/// </summary>
		public virtual void OnLostDevice()
		{
		}
		public virtual void OnResetDevice()
		{
		}
		/// <summary>
		/// event used in a specific object click management
		/// </summary>
		public virtual void ManageMouseDown(SharpDX.Point p)
		{
			
		}
		/// <summary>
		/// The base ignores mouse and move input. Subclasses override to react.
		/// </summary>
		public virtual void ManageMouseUp(SharpDX.Point p)
		{
			
		}
		public virtual void ManageMouseMove(SharpDX.Point p)
		{
			
		}
		public virtual void ManageMove(SharpDX.Vector3 moveVector)
		{
			
		}
		/// <summary>
		/// Rotation is written only when CanRotate is set, and SizeScaleFactory only for scalable
		/// objects whose factor differs from 1. DescriptionAlignment is written as the enum name,
		/// and AccentColor as its ARGB integer.
		/// </summary>
		public System.Xml.Linq.XDocument GetXDocument_Commons()
		{
			System.Xml.Linq.XDocument doc = new System.Xml.Linq.XDocument();
			doc.Add(new System.Xml.Linq.XElement(GenericObject.getObjectStringType(this.ObjectType)));
			doc.Root.Add(new System.Xml.Linq.XAttribute("version", _currentVersion));
			System.Xml.Linq.XElement xeAspect = new System.Xml.Linq.XElement("Aspect");
			if ((this.CanRotate)) {
				xeAspect.Add(new System.Xml.Linq.XElement("Rotation", this.Rotation));
			}
			xeAspect.Add(new System.Xml.Linq.XElement("Description", this.Description));
			xeAspect.Add(new System.Xml.Linq.XElement("AlwaysShowDescription", this.AlwaysShowDescription));
			xeAspect.Add(new System.Xml.Linq.XElement("DescriptionAlignment", this.DescriptionAlignment));
			xeAspect.Add(new System.Xml.Linq.XElement("AccentColor", this.AccentColor.ToArgb()));
			IScalableObject scalable = this as IScalableObject;
			if (scalable != null) {
				if (scalable.SizeScaleFactor != 1) {
					xeAspect.Add(new System.Xml.Linq.XElement("SizeScaleFactory", scalable.SizeScaleFactor));
				}
			}
			doc.Root.Add(xeAspect);
			// CenterPoint becomes a child of Aspect, as X and Y elements. Z is not written.
			System.Xml.Linq.XElement xePosition = new System.Xml.Linq.XElement("CenterPoint");
			xePosition.Add(new System.Xml.Linq.XElement("X", this.CenterPoint.X));
			xePosition.Add(new System.Xml.Linq.XElement("Y", this.CenterPoint.Y));
			xeAspect.Add(xePosition);
			System.Xml.Linq.XElement xeInteractivity = new System.Xml.Linq.XElement("Interactivity");
			xeInteractivity.Add(new System.Xml.Linq.XElement("CanInteract", this.CanInteract));
			doc.Root.Add(xeInteractivity);
			return doc;
		}
		/// <summary>
		/// Missing elements leave the current values untouched. Where both an attribute and an
		/// element are present, the element wins for Description and CenterPoint, but the attribute
		/// wins for Rotation.
		/// </summary>
		public void SetXDocument_Commons(System.Xml.Linq.XDocument doc)
		{
			int docVersion;
			if ((doc.Root.Attribute("Version") != null)) {
				docVersion = XmlConvert.ToInt32(doc.Root.Attribute("Version").Value);
			}
			if ((doc.Root.Element("Aspect") != null)) {
				if ((doc.Root.Element("Aspect").Attribute("Description") != null)) {
					this.Description = doc.Root.Element("Aspect").Attribute("Description").Value;
				}
				if ((doc.Root.Element("Aspect").Element("Description") != null)) {
					this.Description = doc.Root.Element("Aspect").Element("Description").Value;
				}
				if ((doc.Root.Element("Aspect").Element("AccentColor") != null)) {
					// AccentColor set here is replaced again if ContainerDxArea is assigned
					// afterwards.
					this.AccentColor = System.Drawing.Color.FromArgb(XmlConvert.ToInt32(doc.Root.Element("Aspect").Element("AccentColor").Value));
				}
				if ((doc.Root.Element("Aspect").Element("AlwaysShowDescription") != null)) {
					this.AlwaysShowDescription = XmlConvert.ToBoolean(doc.Root.Element("Aspect").Element("AlwaysShowDescription").Value);
				}
				if ((doc.Root.Element("Aspect").Element("DescriptionAlignment") != null)) {
					// Enum.Parse expects the enum name, as GetXDocument_Commons writes it.
					this.DescriptionAlignment = ((System.Drawing.ContentAlignment)(System.Enum.Parse(typeof(System.Drawing.ContentAlignment), doc.Root.Element("Aspect").Element("DescriptionAlignment").Value)));
				}
				if ((doc.Root.Element("Aspect").Attribute("Rotation") != null)) {
					this.Rotation = XmlConvert.ToSingle(doc.Root.Element("Aspect").Attribute("Rotation").Value);
				} else if ((doc.Root.Element("Aspect").Element("Rotation") != null)) {
					this.Rotation = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("Rotation").Value);
				}
				IScalableObject scalable = this as IScalableObject;
				if (scalable != null) {
					if ((doc.Root.Element("Aspect").Element("SizeScaleFactory") != null)) {
						scalable.SizeScaleFactor = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("SizeScaleFactory").Value);
					}
				}
				
				// Interactivity is read only when an Aspect element exists, because this check
				// sits inside the Aspect branch.
				if ((doc.Root.Element("Interactivity") != null)) {
					XElement xeInteractivity = doc.Root.Element("Interactivity");
					if ((xeInteractivity.Element("CanInteract") != null)) {
						this.CanInteract = XmlConvert.ToBoolean(xeInteractivity.Element("CanInteract").Value);
					}
				}
				// A missing X or Y reads as 0, and Z is always reset to 0.
				if ((doc.Root.Element("Aspect").Element("CenterPoint") != null)) {
					float valueX = 0;
					float valueY = 0;
					if ((doc.Root.Element("Aspect").Element("CenterPoint").Attribute("X") != null)) {
						valueX = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Attribute("X").Value);
					}
					if ((doc.Root.Element("Aspect").Element("CenterPoint").Attribute("Y") != null)) {
						valueY = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Attribute("Y").Value);
					}
					if ((doc.Root.Element("Aspect").Element("CenterPoint").Element("X") != null)) {
						valueX = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Element("X").Value);
					}
					if ((doc.Root.Element("Aspect").Element("CenterPoint").Element("Y") != null)) {
						valueY = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Element("Y").Value);
					}
					this.CenterPoint = new SharpDX.Vector3(valueX, valueY, 0);
				}
			}
		}
		/// <summary>
		/// Tests a square of side 20 × Scale centered 88 × Scale from CenterPoint at angle
		/// Rotation, in the same space coordinates as Location. With Scale 1 and Rotation 0, it
		/// covers X from CenterPoint.X + 78 to + 98. Only selected, rotatable objects can report a
		/// hit.
		/// </summary>
		public bool CursorOverGrabHandler(SharpDX.Vector3 Location)
		{
			if(!this.Selected){
				return false;
			}
			if(!this.CanRotate){
				return false;
			}
			float myScale = this.Scale;
			float fRadius = 88 * myScale;
			SharpDX.RectangleF rect;
			float rotation = this.Rotation;
			float rX;
			float rY;
			float sizeOfObject = 10*myScale;
			rY = fRadius * (float)Math.Sin( rotation);
			rX = fRadius * (float)Math.Cos( rotation);
			rect = new SharpDX.RectangleF(this.CenterPoint.X + (rX - sizeOfObject), this.CenterPoint.Y + (rY - sizeOfObject), sizeOfObject*2, sizeOfObject*2);
			if ((rect.Contains(Location.X, Location.Y))) {
				return true;
			}
			return false;
		}
	    /// <summary>
	    /// The base returns false for every object; subclasses can override.
	    /// </summary>
	    public virtual bool ManageDelete()
        {
            return false;
        }
	}
}
