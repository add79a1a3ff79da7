/*
 * Defines the objects and data containers behind a Direct3D 9 map surface. LinkObject extends a
 * text object into a link that draws text, an icon or both, and adds its target (a map GUID, a
 * videowall preset and instance, or a web address) to the SpecificProperties element of its base
 * XML. LinkToObject draws another object at its own centre point and overlays an arrow texture;
 * its XML keeps only that object's ID, so ParseXml leaves a GenericObject carrying just that Name.
 * MapDataInfo and its DWG and raster subclasses hold parsed plan data, derive the visible
 * rectangle from InitialPoint, and convert between plan space and output pixels. MapObjectDataInfo
 * is a plain record of one map object's type, XML and placement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// A text object that acts as a link. Which target fields matter depends on LinkType: MapName
    /// for maps, VideowallPresetId with VideowallInstanceId for presets, and WebsiteURL for web
    /// links.
    /// </summary>
    [Serializable]
    public class LinkObject : TextObject
    {
        /// <summary>
        /// Icon drawn in the Icon and TextAndIcon view modes. InitTexture loads it from the
        /// container's texture manager, so it stays null until a container exists.
        /// </summary>
        private Texture _tLink = null;
        private string m_MapCaption;
        /// <summary>
        /// Backing field for MapName. The full constructor sets it to Guid.Empty until a map is
        /// chosen.
        /// </summary>
        private Guid _linkToID;
        /// <summary>
        /// Sets only the object type. Device, container, texture and font are left unset, so the
        /// object cannot draw until they are supplied.
        /// </summary>
        public LinkObject()
        {
            this.ObjectType = dxArea.ObjectType.Link;
        }
        /// <summary>
        /// Static, so callers can get the Link type's string name without an instance.
        /// </summary>
        public static string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.Link);
        }
        /// <summary>
        /// Defaults are a 32x32 size, a map link with an empty GUID, and white text.
        /// </summary>
        public LinkObject(Device device, Vector3 CenterPoint, dxArea containerDxArea) : base(device, CenterPoint, containerDxArea)
        {
            // InitTexture below reads ContainerDxArea, so the container has to be assigned before
            // that call.
            this.ContainerDxArea = containerDxArea;
            this.CenterPoint = CenterPoint;
            this.device = device;
            // This is only a starting size. Draw replaces Size on every call with the measured
            // text rectangle or the 16x16 icon rectangle.
            this.Size = new Size2F(32f, 32f);
            this.ObjectType = dxArea.ObjectType.Link;
            MapName = Guid.Empty;
            MapCaption = "";
            CanShowFocusRect = true;
            Forecolor = System.Drawing.Color.White;
            LinkType = enumLinkType.LinkToMap;
            InitTexture();
            ((GenericObject)this).InitFont();
        }
        public enumLinkType LinkType { get; set; }
        /// <summary>
        /// Chooses whether Draw shows text, the icon or both. The constructors do not set it, so it
        /// starts at the enum's default value.
        /// </summary>
        public enumViewMode ViewMode { get; set; }
        public string MapCaption { get { return m_MapCaption; } set { m_MapCaption = value; } }

        /// <summary>
        /// Used only when LinkType is WebLink. ToXml writes it only for that type.
        /// </summary>
        public string WebsiteURL { get; set; }
        /// <summary>
        /// Used with VideowallInstanceId when LinkType is LinkToVideowallPreset.
        /// </summary>
        public Guid VideowallPresetId { get; set; }
        public int VideowallInstanceId { get; set; }

        /// <summary>
        /// The new modifier hides the base MapName member with a Guid-typed one. Code that holds
        /// this object through a base-class reference reaches the base member, not this one.
        /// </summary>
        public new Guid MapName
        {
            get
            {
                return _linkToID;
            }
            set
            {
                _linkToID = value;
            }
        }
        /// <summary>
        /// Runs the base texture setup first, then fetches the link icon by name. ContainerDxArea
        /// must be set, because a null container throws here.
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
            _tLink = ContainerDxArea.TexturesManager.getTexture("Tool_Link16");
        }

        /// <summary>
        /// A non-zero overrideCenterPoint draws the link at another place, as LinkToObject does
        /// with its linked object. Vector3.Zero means no override, so an override of exactly the
        /// origin cannot be requested.
        /// </summary>
        public override void Draw(Vector3 overrideCenterPoint)
        {
            Vector3 point3d = this.CenterPoint;
            if (overrideCenterPoint != Vector3.Zero)
            {
                point3d = overrideCenterPoint;
            }
            // Without a container there is nothing to draw on.
            if (ContainerDxArea == null)
            {
                return;
            }
            // p is where the text and icon are drawn. Bounds2D below still uses the object's own
            // CenterPoint, so hit testing stays at that place even when the drawing is moved.
            p = (Vector2)(ContainerDxArea.Space2Point(point3d));
            Vector2 screenCenter = (Vector2)(ContainerDxArea.Space2Point(this.CenterPoint));
            // Uses the Size left by the previous Draw call, because Size is updated from the
            // measurement only further down. Example: a 32x32 size centred at screen (100,50)
            // gives the rectangle (84,34,32,32).
            this.Bounds2D = new RectangleF(screenCenter.X - (Size.Width / 2), screenCenter.Y - (Size.Height / 2), Size.Width, Size.Height);
            // The focus rectangle is shown only while the container is in DesignMode.
            if (ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
            {
                CanShowFocusRect = true;
            }
            else
            {
                CanShowFocusRect = false;
            }
            // Picks the text to show. An empty Text becomes a visible placeholder in the
            // text-showing modes so the link can still be found.
            string shownText = @"";
            if (string.IsNullOrEmpty(Text))
            {
                if (ViewMode == enumViewMode.Text || ViewMode == enumViewMode.TextAndIcon)
                {
                    shownText = "[NO TEXT]";
                }
                else
                {
                    // In Icon mode the switch below replaces this value with an empty string
                    // anyway.
                    shownText = Text;
                }
            }
            else
            {
                shownText = Text;
            }
            // Final choice: Icon shows no text, while Text and TextAndIcon show the placeholder
            // when Text is empty. Any other ViewMode value keeps the text chosen above.
            switch (ViewMode)
            {
                case enumViewMode.Text:
                    {
                        if (string.IsNullOrEmpty(Text))
                        {
                            shownText = "[NO TEXT]";
                        }
                        break;
                    }
                case enumViewMode.Icon:
                    {
                        shownText = "";
                        break;
                    }
                case enumViewMode.TextAndIcon:
                    {
                        if (string.IsNullOrEmpty(Text))
                        {
                            shownText = "[NO TEXT]";
                        }
                        break;
                    }
                default:
                    break;
            }
            Sprite spriteCtr = ContainerDxArea.StaticSprite;
            ColorBGRA fColor = myGraphics.getBGRA(this.Forecolor);
            RectangleF titleRect = new RectangleF();
            if (ViewMode == enumViewMode.Text || ViewMode == enumViewMode.TextAndIcon)
            {
                // The measured rectangle serves two purposes. Its Left and Bottom are added to p
                // to place the underline, and its size becomes the object's Size.
                titleRect = ContainerDxArea._fontCommandButton2D.MeasureText(spriteCtr, shownText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
            }
            else
            {
                // The icon-only rectangle is 16x16 around the origin. It matches the -8,-8
                // translation that centres the icon on p.
                titleRect = new RectangleF(-8, -8, 16, 16);
            }
            // Keeping Size equal to the drawn content makes Bounds2D on the next Draw call cover
            // what is actually shown.
            Size = titleRect.Size;
            // All sprite drawing for this object, including DrawDescription, must happen between
            // this Begin and the End at the bottom.
            spriteCtr.Begin(SpriteFlags.AlphaBlend);
            // Hover highlighting uses the accent colour and applies only outside DesignMode.
            if (Hover && ContainerDxArea.ActualMode != dxArea.ActiveMode.DesignMode)
            {
                if (ViewMode == enumViewMode.Icon)
                {
                    // Shifts the 16-pixel icon by half its size so it is centred on p. Example:
                    // p=(200,100) places the icon's top-left corner at (192,92).
                    spriteCtr.Transform = Matrix.Translation(-8, -8, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    spriteCtr.Draw(_tLink, myGraphics.getBGRA(ContainerDxArea.AccentColor));

                }
                else
                {
                    // The underline is a rectangle one pixel high along the bottom edge of the
                    // measured text, drawn in the accent colour while hovered.
                    ContainerDxArea.DrawRectangle2d(spriteCtr, new Rectangle((int)p.X + (int)titleRect.Left, (int)p.Y + (int)titleRect.Bottom, (int)titleRect.Width, 1), myGraphics.getBGRA(ContainerDxArea.AccentColor), myGraphics.getBGRA(System.Drawing.Color.Transparent));
                    // The text is placed by subtracting half the measured width and height from p.
                    // Example: a 60x14 text at p=(200,100) is drawn from (170,93).
                    titleRect = ContainerDxArea._fontCommandButton2D.MeasureText(spriteCtr, shownText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
                    ContainerDxArea._fontCommandButton2D.DrawText(spriteCtr, shownText, (int)p.X - (int)(titleRect.Width / 2), (int)p.Y - (int)(titleRect.Height / 2), myGraphics.getBGRA(ContainerDxArea.AccentColor));
                    if (ViewMode == enumViewMode.TextAndIcon)
                    {
                        // Places the icon 20 pixels left of the measured rectangle's X, relative
                        // to p, and centres it vertically with the -8 offset.
                        spriteCtr.Transform = Matrix.Translation(titleRect.X - 20, -8, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        spriteCtr.Draw(_tLink, myGraphics.getBGRA(ContainerDxArea.AccentColor));
                    }
                }
            }
            else
            {
                // When not hovered, or in DesignMode, the icon is drawn white and the text and
                // underline use Forecolor.
                if (ViewMode == enumViewMode.Icon)
                {
                    spriteCtr.Transform = Matrix.Translation(-8, -8, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    spriteCtr.Draw(_tLink, myGraphics.getBGRA(System.Drawing.Color.White));
                }
                else
                {
                    ContainerDxArea.DrawRectangle2d(spriteCtr, new Rectangle((int)p.X + (int)titleRect.Left, (int)p.Y + (int)titleRect.Bottom, (int)titleRect.Width, 1), fColor, myGraphics.getBGRA(System.Drawing.Color.Transparent));
                    titleRect = ContainerDxArea._fontCommandButton2D.MeasureText(spriteCtr, shownText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
                    ContainerDxArea._fontCommandButton2D.DrawText(spriteCtr, shownText, (int)p.X - (int)(titleRect.Width / 2), (int)p.Y - (int)(titleRect.Height / 2), fColor);
                    if (ViewMode == enumViewMode.TextAndIcon)
                    {
                        spriteCtr.Transform = Matrix.Translation(titleRect.X - 20, -8, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        spriteCtr.Draw(_tLink, myGraphics.getBGRA(System.Drawing.Color.White));
                    }
                }
            }
            // Called before End so the description is drawn in the same sprite batch.
            DrawDescription();
            spriteCtr.End();
        }

        /// <summary>
        /// Starts from the base class XML and adds LinkType and ViewMode as integers, then only the
        /// fields of the current link type. The base output must contain a SpecificProperties
        /// element, because Add on a missing one throws.
        /// </summary>
        public override string ToXml()
        {
            XDocument doc;
            XElement SpecificProperties;
            doc = XDocument.Parse(base.ToXml());
            SpecificProperties = doc.Root.Element("SpecificProperties");
            // Enums are stored as their integer values, and ParseXml casts them back. Renumbering
            // either enum therefore changes the meaning of saved data.
            SpecificProperties.Add(new XElement("LinkType", (int)LinkType));
            SpecificProperties.Add(new XElement("ViewMode", (int)ViewMode));
            // Only the active target is written. For example, a WebLink saves WebsiteURL but not
            // MapName, so after reading it back MapName keeps whatever value the object already
            // had.
            switch (LinkType)
            {
                case enumLinkType.LinkToMap:
                    SpecificProperties.Add(new XElement("MapId", MapName.ToString()));
                    break;
                case enumLinkType.LinkToVideowallPreset:
                    SpecificProperties.Add(new XElement("VideowallInstanceID", VideowallInstanceId));
                    SpecificProperties.Add(new XElement("VideowallPresetID", VideowallPresetId));
                    break;
                case enumLinkType.WebLink:
                    SpecificProperties.Add(new XElement("WebsiteURL", WebsiteURL));
                    break;
                default:
                    break;
            }
            return doc.ToString();
        }
        /// <summary>
        /// Runs the base parse first, then reads each link field from one of two places. The first
        /// is an attribute on Aspect or on the root, and the second is the SpecificProperties child
        /// element that ToXml writes. The catch ends parsing at the first exception: fields read
        /// before it keep their new values and later ones keep their old values.
        /// </summary>
        public override void ParseXml(string xml)
        {
            XDocument doc;
            try
            {
                base.ParseXml(xml);
                doc = XDocument.Parse(xml);
                XElement SpecificProperties;
                SpecificProperties = doc.Root.Element("SpecificProperties");
                // Aspect must exist, because calling Attribute on a missing element throws and
                // skips every field after this point.
                if (doc.Root.Element("Aspect").Attribute("ViewMode") != null)
                {
                    ViewMode = (enumViewMode)int.Parse(doc.Root.Element("Aspect").Attribute("ViewMode").Value);
                }
                else if (SpecificProperties != null && SpecificProperties.Element("ViewMode") != null)
                {
                    ViewMode = (enumViewMode)XmlConvert.ToInt32(SpecificProperties.Element("ViewMode").Value);
                }
                // LinkType is looked for as a root attribute first, then as the element ToXml
                // writes.
                if (doc.Root.Attribute("LinkType") != null)
                {
                    LinkType = (enumLinkType)XmlConvert.ToInt32(doc.Root.Attribute("LinkType").Value);
                }
                else if (SpecificProperties != null && SpecificProperties.Element("LinkType") != null)
                {
                    LinkType = (enumLinkType)XmlConvert.ToInt32(SpecificProperties.Element("LinkType").Value);
                }

                // The map target is read from an Aspect attribute through Guid.Parse, or from the
                // MapId element that ToXml writes.
                if (doc.Root.Element("Aspect").Attribute("MapName") != null)
                {
                    MapName = Guid.Parse(doc.Root.Element("Aspect").Attribute("MapName").Value);
                }
                else if (SpecificProperties != null && SpecificProperties.Element("MapId") != null)
                {
                    MapName = XmlConvert.ToGuid(SpecificProperties.Element("MapId").Value);
                }

                // The videowall instance and preset are each read independently. A file may carry
                // one without the other.
                if (doc.Root.Attribute("VideowallInstanceID") != null)
                {
                    VideowallInstanceId = XmlConvert.ToInt32(doc.Root.Attribute("VideowallInstanceID").Value);
                }
                else if (SpecificProperties != null && SpecificProperties.Element("VideowallInstanceID") != null)
                {
                    VideowallInstanceId = XmlConvert.ToInt32(SpecificProperties.Element("VideowallInstanceID").Value);
                }

                if (doc.Root.Attribute("VideowallPresetID") != null)
                {
                    VideowallPresetId = XmlConvert.ToGuid(doc.Root.Attribute("VideowallPresetID").Value);
                }
                else if (SpecificProperties != null && SpecificProperties.Element("VideowallPresetID") != null)
                {

                    VideowallPresetId = XmlConvert.ToGuid(SpecificProperties.Element("VideowallPresetID").Value);
                }

                // The address is taken as raw text, with no parsing or checking.
                if (doc.Root.Attribute("WebsiteURL") != null)
                {
                    WebsiteURL = doc.Root.Attribute("WebsiteURL").Value;
                }
                else if (SpecificProperties != null && SpecificProperties.Element("WebsiteURL") != null)
                {
                    WebsiteURL = SpecificProperties.Element("WebsiteURL").Value;
                }
            }
            catch (Exception)
            {
            }
           

        }

    }
    /// <summary>
    /// Draws another object at this object's centre point and marks it with an arrow texture.
    /// LinkedObject decides what is drawn and how large the bounds are.
    /// </summary>
    public class LinkToObject : GenericObject
    {
        /// <summary>
        /// Loaded by InitTexture. Draw skips the arrow while this is null.
        /// </summary>
        private Texture _tArrow = null;

        /// <summary>
        /// After ParseXml this is a new GenericObject with only Name set from the saved ID.
        /// </summary>
        public GenericObject LinkedObject { get; set; }

        /// <summary>
        /// Sets a scale of 1 and a 32x32 size that stays until a linked object supplies its own
        /// size. The container is assigned before InitTexture because InitTexture reads it.
        /// </summary>
        public LinkToObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device)
        {
            this.ContainerDxArea = Container;
            this.m_Scale = 1;
            this.CenterPoint = CenterPoint;
            this.device = device;
            Size = new Size2F(32, 32);
            this.ObjectType = dxArea.ObjectType.LinkToObject;
            CanShowFocusRect = true;
            InitTexture();
            InitFont();

        }
        public static string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.LinkToObject);
        }
        /// <summary>
        /// Sets only the object type, for objects that are filled in later by ParseXml.
        /// </summary>
        public LinkToObject()
        {
            this.ObjectType = dxArea.ObjectType.LinkToObject;
        }
        /// <summary>
        /// Builds its own document instead of extending the base XML. The root is named by
        /// getObjectStringType and holds a LinkedObject ID and an Aspect with Rotation, Description
        /// and CenterPoint X and Y. Z is not saved, so ParseXml restores it as 0.
        /// </summary>
        public override string ToXml()
        {
            XDocument doc = new XDocument();
            doc.Add(new XElement(getObjectStringType()));

            XElement aspect = new XElement("Aspect");
            aspect.Add(new XAttribute("Rotation", Rotation));
            // A null Description is written as an empty string so the attribute is always present.
            if (this.Description != null)
            {
                aspect.Add(new XAttribute("Description", Description));
            }
            else
            {
                aspect.Add(new XAttribute("Description", ""));
            }
            XElement linked = new XElement("LinkedObject");
            if (this.LinkedObject != null)
            {
                // The ID written is the linked object's Name, a Guid. With no linked object
                // Guid.Empty is written, and since the ID attribute is always present, ParseXml
                // reads it back as a linked object named Guid.Empty.
                linked.Add(new XAttribute("ID", LinkedObject.Name));
            }
            else
            {
                linked.Add(new XAttribute("ID", Guid.Empty));
            }

            doc.Root.Add(linked);
            doc.Root.Add(aspect);
            XElement centerPoint = new XElement("CenterPoint");
            centerPoint.Add(new XAttribute("X", CenterPoint.X));
            centerPoint.Add(new XAttribute("Y", CenterPoint.Y));
            aspect.Add(centerPoint);
            return doc.ToString();
        }


        /// <summary>
        /// CenterPoint X and Y are required, while Rotation may be an attribute (the form ToXml
        /// writes) or a child element. Rotation, Description and CenterPoint are assigned only
        /// after every read has succeeded. LinkedObject is set before them, though, so a later
        /// failure still leaves it changed.
        /// </summary>
        public override void ParseXml(string xml)
        {
            try
            {
                XDocument doc = XDocument.Parse(xml);
                float x = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Attribute("X").Value);
                float y = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("CenterPoint").Attribute("Y").Value);
                float rot = 0;
                if (doc.Root.Element("Aspect").Attribute("Rotation") != null)
                {
                    rot = XmlConvert.ToSingle(doc.Root.Element("Aspect").Attribute("Rotation").Value);
                }
                else if (doc.Root.Element("Aspect").Element("Rotation") != null)
                {
                    rot = XmlConvert.ToSingle(doc.Root.Element("Aspect").Element("Rotation").Value);
                }
                string Description = "";
                if (doc.Root.Element("Aspect").Attribute("Description") != null)
                {
                    Description = doc.Root.Element("Aspect").Attribute("Description").Value;
                }

                if (doc.Root.Element("LinkedObject") != null)
                {
                    if (doc.Root.Element("LinkedObject").Attribute("ID") != null)
                    {
                        // Only Name is filled in. The new object carries none of the linked
                        // object's size, visibility or type.
                        LinkedObject = new GenericObject() { Name = Guid.Parse(doc.Root.Element("LinkedObject").Attribute("ID").Value) };
                    }
                   
                }


                this.Rotation = rot;
                this.Description = Description;
                this.CenterPoint = new Vector3(x, y, 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the base first. Then the linked drawing and the arrow are skipped when the linked
        /// object is hidden, and the bounds take the linked object's size.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            // A null LinkedObject does not stop drawing: the arrow and description are still drawn
            // with the current Size.
            if (LinkedObject != null && !LinkedObject.Visible) return;
            if (ContainerDxArea != null)
            {


                Sprite spriteCtr = ContainerDxArea.StaticSprite;
                Vector2 screenCenter = (Vector2)(ContainerDxArea.Space2Point(CenterPoint));

                if (LinkedObject != null)
                {
                    Size = LinkedObject.Size;

                    // Casting to the concrete type binds the call to the Draw(Vector3) visible on
                    // that type. Every branch passes this object's CenterPoint, so the linked
                    // object appears here rather than at its own place.
                    if (LinkedObject as CameraObject != null)
                    {
                        CameraObject cam = LinkedObject as CameraObject;
                        cam.Draw(CenterPoint);
                    }
                    else if (LinkedObject as PerimeterTrackObject != null)
                    {
                        PerimeterTrackObject ptrk = LinkedObject as PerimeterTrackObject;
                        ptrk.Draw(CenterPoint);
                    }
                    else
                    {
                        LinkedObject.Draw(CenterPoint);
                    }
                }
                // The bounds are centred on this object's screen position and use the size just
                // copied from the linked object.
                this.Bounds2D = new RectangleF(screenCenter.X - (Size.Width / 2), screenCenter.Y - (Size.Height / 2), Size.Width, Size.Height);
                // Puts the arrow's top-left corner near the bottom-right corner of the bounds.
                // Example: 32x32 bounds give left=top=14, so the arrow starts 14 pixels right of
                // and below the centre.
                float left = Bounds2D.Width / 2 - 2;
                float top = Bounds2D.Height / 2 - 2;
                spriteCtr.Begin(SpriteFlags.AlphaBlend);
                spriteCtr.Transform = Matrix.Translation(left, top, 0) * Matrix.Translation(new Vector3(screenCenter.X, screenCenter.Y, 0));
                if (_tArrow != null)
                    spriteCtr.Draw(_tArrow, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
                DrawDescription();
                spriteCtr.End();
            }
        }

        /// <summary>
        /// ContainerDxArea must be set before this runs, because the arrow texture is fetched from
        /// its texture manager.
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
            _tArrow = ContainerDxArea.TexturesManager.getTexture("LinkTo16");
        }
    }
    /// <summary>
    /// Describes a loaded plan. Bounds are in plan units, OutputSize is in pixels, and InitialPoint
    /// is a viewpoint whose Z sets how much of the plan is visible. Space2Point and Point2Space use
    /// these values to map between plan and output coordinates.
    /// </summary>
    public class MapDataInfo
    {
        private RectangleF _bounds;
        /// <summary>
        /// Pixel size of the drawing target. CalculateVisibleBounds divides by its Height, so it
        /// should be set to a non-zero size before InitialPoint is assigned.
        /// </summary>
        public System.Drawing.SizeF OutputSize { get; set; }
        public System.Drawing.SizeF Size { get; set; }


        /// <summary>
        /// Set by the subclass constructors. DwgCad flips the sign of the Y offset in both
        /// conversions.
        /// </summary>
        public dxArea.FileType FileType { get; internal set; }
        public RectangleF Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }
        private Vector3 _initialPoint;

        /// <summary>
        /// Recomputed each time InitialPoint is set. It can also be assigned directly, as
        /// MapBmpDataInfo.FromStream does.
        /// </summary>
        public RectangleF VisibleBounds { get; set; }

        /// <summary>
        /// The setter recomputes VisibleBounds from the new point and the current OutputSize.
        /// </summary>
        public Vector3 InitialPoint
        {
            get { return _initialPoint; }
            set
            {
                _initialPoint = value;
                CalculateVisibleBounds();
            }
        }
        /// <summary>
        /// The half-height is Z·sin(α)/cos(α), which is Z·tan(π/8), and the half-width scales it by
        /// the output aspect ratio. Example: Z=100 gives a half-height of about 41.42; with an
        /// 800x600 output the half-width is about 55.23, so the rectangle spans about 110.46x82.84
        /// centred on InitialPoint's X and Y.
        /// </summary>
        private void CalculateVisibleBounds()
        {
            const double alpha = Math.PI / 8;
            double cameraHeight = (this.InitialPoint.Z / Math.Cos(alpha)) * Math.Sin(alpha);
            var visibleWidth = cameraHeight * this.OutputSize.Width / this.OutputSize.Height;
            this.VisibleBounds = new RectangleF((float)(this._initialPoint.X - visibleWidth), (float)(this._initialPoint.Y - cameraHeight), (float)visibleWidth * 2, (float)cameraHeight * 2);
        }
        /// <summary>
        /// Not created here, so it stays null until assigned.
        /// </summary>
        public List<MapObjectDataInfo> MapObjects { get; set; }
        /// <summary>
        /// Does nothing here. Subclasses override it to release their plan data.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Uses only X and Y of the given vector.
        /// </summary>
        public System.Drawing.Point Space2Point(Vector2 point3d)
        {
            return Space2Point(point3d.X, point3d.Y);
        }
        /// <summary>
        /// Converts a point 3d in the Space to a point in OutputSize where the map is actually drawn to
        /// </summary>
        public System.Drawing.Point Space2Point(float x, float y)
        {
            System.Drawing.Point res = new System.Drawing.Point();
            // DWG plans flip the sign of the vertical offset compared with raster plans.
            int invertY = this.FileType == dxArea.FileType.DwgCad ? -1 : 1;
            // These offsets move the plan's centre to the origin, truncated to whole units.
            // Example: Bounds (0,0,1000,800) on a raster plan give offsetX=-500 and offsetY=400.
            int offsetX = (int)(-Bounds.Left - Bounds.Width / 2);
            int offsetY = invertY * (int)(Bounds.Top + Bounds.Height / 2);
            // The shifted x is measured from the left edge of the visible rectangle around
            // InitialPoint, then scaled to pixels. Example: x=500, offsetX=-500, a visible width
            // of 200, InitialPoint.X=0 and an output width of 800 give (0+100)/200·800 = 400, the
            // centre column.
            res.X = (int)((x + offsetX + this.VisibleBounds.Width / 2 - this.InitialPoint.X) / this.VisibleBounds.Width * this.OutputSize.Width);
            // Output rows grow downward, so a larger y produces a smaller pixel row.
            res.Y = (int)((this.VisibleBounds.Height / 2 + InitialPoint.Y - y - offsetY) / this.VisibleBounds.Height * this.OutputSize.Height);
            return res;
        }
        /// <summary>
        /// Converts a point on the form/output media in a relative position on the Space
        /// </summary>
        public System.Drawing.Point Point2Space(System.Drawing.Point Location)
        {
            const double alpha = Math.PI / 8;
            // Unlike CalculateVisibleBounds, this value is the full visible height, twice the
            // half-height. That is why the divisions below use cameraHeight / 2.
            double cameraHeight = (this._initialPoint.Z / Math.Cos(alpha)) * Math.Sin(alpha) * 2;
            var visibleWidth = cameraHeight * this.OutputSize.Width / this.OutputSize.Height;
            // Turns the pixel row back into space by inverting the axis around the output centre,
            // then adds InitialPoint.Y. A point at the output's centre row maps to InitialPoint.Y.
            double offsetY = -(cameraHeight * Location.Y / this.OutputSize.Height - cameraHeight / 2) + this.InitialPoint.Y;
            // Same mapping horizontally. The visible width is derived from InitialPoint.Z here
            // rather than read from VisibleBounds.
            double offsetX = visibleWidth * Location.X / this.OutputSize.Width - visibleWidth / 2 + this.InitialPoint.X;
            // Subtracts the same plan-centre offsets that Space2Point adds. The result is
            // truncated to whole units.
            int x = (int)(-Bounds.Left - Bounds.Width / 2);
            // The Y offset takes the same sign as in Space2Point.
            int y = (this.FileType == dxArea.FileType.DwgCad ? -1 : 1) * (int)(Bounds.Top + Bounds.Height / 2);
            return new System.Drawing.Point((int)(offsetX - x), (int)(offsetY - y));
        }

    }
    /// <summary>
    /// A vector plan stored as coloured line segments. The binary form is a 20-byte header (an
    /// int32 line count, then singles sizeY, sizeX, originX, originY) followed by 20-byte line
    /// records.
    /// </summary>
    public class MapDwgDataInfo : MapDataInfo
    {
        public MapDwgDataInfo()
        {
            FileType = dxArea.FileType.DwgCad;
        }
        /// <summary>
        /// Filled by FromBytes or FromStream.
        /// </summary>
        public List<sLine> LineList { get; set; }
        /// <summary>
        /// Clears the list, drops the reference, runs the base cleanup and then forces a full
        /// garbage collection.
        /// </summary>
        public override void Dispose()
        {
            LineList.Clear();
            LineList = null;
            base.Dispose();
            GC.Collect();
        }     
        /// <summary>
        /// Returns null for null or empty input. The number of lines comes from the byte length,
        /// not from the header's line count: the data after the 20-byte header is read in chunks of
        /// 500000 bytes, each holding 25000 records. Example: 80 bytes give one 60-byte chunk and 3
        /// lines.
        /// </summary>
        public static MapDwgDataInfo FromBytes(byte[] bytes)
        {
            if (bytes == null) return null;
            if (bytes.Length == 0) return null;
            LinkedList<sLine> fast = new LinkedList<sLine>();

            MapDwgDataInfo data = new MapDwgDataInfo();
            sLine line = new sLine();
            float sizeY = 0, sizeX = 0, originX = 0, originY = 0;
            int lineCount;

            // The 20-byte header is copied into its own stream, which is rewound before reading.
            byte[] headerBytes = bytes.SubArray(0, 20).ToArray();
            MemoryStream dwgstreamHeader = new MemoryStream();
            BinaryWriter wrHeader = new BinaryWriter(dwgstreamHeader);
            wrHeader.Write(headerBytes);

            BinaryReader bReaderHeader = new BinaryReader(dwgstreamHeader);
            dwgstreamHeader.Position = 0;
            // Read to advance past the count. The loops below are driven by the byte length
            // instead.
            lineCount = bReaderHeader.ReadInt32();
            sizeY = bReaderHeader.ReadSingle();
            sizeX = bReaderHeader.ReadSingle();
            originX = bReaderHeader.ReadSingle();
            originY = bReaderHeader.ReadSingle();
            // Size is (sizeX, sizeY), and Bounds places that size at the stored origin.
            data.Size = new System.Drawing.SizeF(sizeX, sizeY);
            data.Bounds = new RectangleF(originX, originY, sizeX, sizeY);
            bReaderHeader.Close();
            bReaderHeader.Dispose();
            dwgstreamHeader.Close();
            dwgstreamHeader.Dispose();

            ColorBGRA lineColor;

            byte lred, lgreen, lblue, lalpha;

            Vector2 startPoint;
            Vector2 endPoint;
            float sPointX;
            float sPointY;
            float ePointX;
            float ePointY;

            // The chunk size is a multiple of 20, so chunk boundaries always fall between records.
            var blockSize = 500000;
            var max = 20;
            int elementsToParse;
            // max is the offset of the next chunk, starting just past the header.
            while (max < bytes.Count())
            {
                if (max + blockSize <= bytes.Count())
                {
                    elementsToParse = blockSize;
                }
                else
                {
                    // The last chunk takes whatever remains. If that remainder is not a multiple
                    // of 20, the final reads run past the end of the stream and throw
                    // EndOfStreamException.
                    elementsToParse = bytes.Count() - max;
                }
                var subarray = bytes.SubArray(max, elementsToParse).ToArray();
                MemoryStream dwgstream = new MemoryStream(subarray);
                BinaryReader bReader = new BinaryReader(dwgstream);
                dwgstream.Position = 0;
                for (int i = 0; i < elementsToParse; i += 20)
                {
                    line = new sLine();
                    // The byte order on disk is alpha, red, green, blue, as Lines2Stream writes it.
                    lalpha = bReader.ReadByte();
                    lred = bReader.ReadByte();
                    lgreen = bReader.ReadByte();
                    lblue = bReader.ReadByte();
                    sPointX = bReader.ReadSingle();
                    sPointY = bReader.ReadSingle();
                    ePointX = bReader.ReadSingle();
                    ePointY = bReader.ReadSingle();
                    // The colour bytes are passed to getBGRA in alpha, red, green, blue order.
                    lineColor = myGraphics.getBGRA(lalpha, lred, lgreen, lblue);
                    startPoint = new Vector2(sPointX, sPointY);
                    endPoint = new Vector2(ePointX, ePointY);
                    line.LineColor = lineColor;
                    line.StartPoint = startPoint;
                    line.EndPoint = endPoint;
                    fast.AddLast(line);
                }
                bReader.Close();
                bReader.Dispose();
                dwgstream.Close();
                dwgstream.Dispose();
                max += blockSize;
            }
            // Lines are collected in a linked list and copied into a List only once at the end.
            data.LineList = fast.ToList();
            fast.Clear();
            return data;
        }
        /// <summary>
        /// Returns null for a null stream. Reading starts at position 0 whatever the stream's
        /// current position, and the loop is driven by the header's line count. The reader is not
        /// disposed, so the caller's stream stays open.
        /// </summary>
        public static MapDwgDataInfo FromStream(MemoryStream Stream)
        {
            MapDwgDataInfo data = new MapDwgDataInfo();

            if (Stream == null)
            {
                return null;
            }

            data.LineList = new List<sLine>();
            sLine line = new sLine();
            int lineCount = 0;
            float sizeY = 0, sizeX = 0, originX = 0, originY = 0;
            BinaryReader bReader = new BinaryReader(Stream);
            Stream.Position = 0;
            lineCount = bReader.ReadInt32();
            sizeY = bReader.ReadSingle();
            sizeX = bReader.ReadSingle();
            originX = bReader.ReadSingle();
            originY = bReader.ReadSingle();
            // Each line needs 20 bytes, so for example 3 lines need 60 bytes after the header. The
            // long cast keeps a large count from overflowing. A negative count passes this check
            // and produces an empty list.
            if ((long)lineCount * 20 > Stream.Length - Stream.Position)
            {
                throw new InvalidDataException("Line count exceeds the available map data.");
            }

            for (int i = 0; i < lineCount; i++)
            {
                line = new sLine();
                // The record layout is the same as in FromBytes: alpha, red, green, blue bytes,
                // then start X, start Y, end X and end Y as singles.
                var lalpha = bReader.ReadByte();
                var lred = bReader.ReadByte();
                var lgreen = bReader.ReadByte();
                var lblue = bReader.ReadByte();
                var sPointX = bReader.ReadSingle();
                var sPointY = bReader.ReadSingle();
                var ePointX = bReader.ReadSingle();
                var ePointY = bReader.ReadSingle();
                var lineColor = myGraphics.getBGRA(lalpha, lred, lgreen, lblue);
                var startPoint = new Vector2(sPointX, sPointY);
                var endPoint = new Vector2(ePointX, ePointY);
                line.LineColor = lineColor;
                line.StartPoint = startPoint;
                line.EndPoint = endPoint;
                data.LineList.Add(line);
            }
            // Bounds are set the same way as in FromBytes: the stored size placed at the stored
            // origin.
            data.Size = new System.Drawing.SizeF(sizeX, sizeY);
            data.Bounds = new RectangleF(originX, originY, sizeX, sizeY);
            return data;
        }
    }
    /// <summary>
    /// A raster plan split into 128-pixel tiles. FromStream decodes the tiles and composes them
    /// into a single Background bitmap.
    /// </summary>
    public class MapBmpDataInfo : MapDataInfo
    { 
        /// <summary>
        /// The composed plan image, sized to the full tile grid.
        /// </summary>
        public System.Drawing.Bitmap Background { get; set; }

        /// <summary>
        /// Only non-empty tiles are kept. Each one keeps its source stream and decoded bitmap, and
        /// Dispose releases both.
        /// </summary>
        public List<streamBlock> Blocks = new List<streamBlock>();

        public MapBmpDataInfo()
        {
            FileType = dxArea.FileType.Raster;
        }
        /// <summary>
        /// FromStream sets Rows from blocksX and Cols from blocksY.
        /// </summary>
        public int Rows { get; set; }
        public int Cols { get; set; }
        /// <summary>
        /// One tile: its decoded bitmap, the stream it was decoded from, and its row and column in
        /// the grid.
        /// </summary>
        public class streamBlock
        {
            public MemoryStream ms { get; set; }
            public System.Drawing.Bitmap bmp { get; set; }
            public int row { get; set; }
            public int col { get; set; }
        }
        /// <summary>
        /// Disposes the background and every tile's bitmap and stream. Null members are skipped.
        /// </summary>
        public override void Dispose()
        {
            Background?.Dispose();
            foreach (var block in Blocks)
            {
                block.bmp?.Dispose();
                block.ms?.Dispose();
            }
            base.Dispose();
        }
        /// <summary>
        /// The data is a 16-byte header followed by one record per tile in row-major order, each an
        /// int64 length and that many image bytes. Tiles of length zero are skipped, so those areas
        /// keep the composed bitmap's initial pixels.
        /// </summary>
        public static MapBmpDataInfo FromStream(MemoryStream stream)
        {
            MapBmpDataInfo data = new MapBmpDataInfo();

            if (stream == null)
            {
                return null;
            }
            int blocksY = 0;
            int blocksX = 0;
            BinaryReader bReaderBg = new BinaryReader(stream);
            stream.Position = 0;
            // The header is blocksX, blocksY and the left and top borders that centre the plan in
            // the tiles.
            blocksX = bReaderBg.ReadInt32();
            blocksY = bReaderBg.ReadInt32();
            int leftborder = bReaderBg.ReadInt32();
            int topborder = bReaderBg.ReadInt32();
            // Each tile needs at least its 8-byte length prefix, so blocksX·blocksY·8 must fit in
            // the remaining bytes. The long arithmetic avoids overflow in this check.
            if (blocksX < 0 || blocksY < 0 || (long)blocksX * blocksY * sizeof(long) > stream.Length - stream.Position)
            {
                throw new InvalidDataException("Block count exceeds the available map data.");
            }
            data.Blocks = new List<streamBlock>();
            int tileSize = 128;
            byte[] tileBytes;
            long longVal = 0;
            data.Rows = blocksX;
            data.Cols = blocksY;
            // Rows r run over blocksY and columns c over blocksX, matching the order in which
            // tiles are stored.
            for (int r = 0; r < blocksY; r++)
            {
                for (int c = 0; c < blocksX; c++)
                {
                    longVal = bReaderBg.ReadInt64();
                    // A negative length, or one longer than the remaining data, is rejected before
                    // any bytes are read.
                    if (longVal < 0 || longVal > stream.Length - stream.Position)
                    {
                        throw new InvalidDataException("Block length exceeds the available map data.");
                    }
                    tileBytes = bReaderBg.ReadBytes((int)longVal);
                    var stBlock = new streamBlock();
                    if (tileBytes.Length != 0)
                    {
                        // GDI+ needs the source stream to stay open for the bitmap's lifetime, so
                        // the stream is stored with the tile rather than disposed.
                        stBlock.ms = new MemoryStream(tileBytes);
                        stBlock.bmp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stBlock.ms);
                        stBlock.row = r;
                        stBlock.col = c;
                        data.Blocks.Add(stBlock);
                    }
                }
            }
            // checked throws OverflowException if the grid's pixel size overflows int. Example:
            // 10x8 tiles give a 1280x1024 image.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(checked(tileSize * blocksX), checked(tileSize * blocksY));
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
            
            foreach (var c in data.Blocks)
            {
                // Each tile is placed at column·128 horizontally and row·128 vertically.
                g.DrawImage(c.bmp, c.col * tileSize, c.row * tileSize);
            }
            data.Background = image;
            // Bounds are in plan pixels, so the tiles start the borders before the plan's corner.
            data.Bounds = new RectangleF(-leftborder, -topborder, image.Width, image.Height);
            // Centres the view on the image, with Z taken from dxAreaGdi.getZ of the image height.
            // The setter runs CalculateVisibleBounds before OutputSize has been set here, and the
            // next line replaces its result with the full Bounds.
            data.InitialPoint = new Vector3(image.Width / 2, image.Height / 2, dxAreaGdi.getZ(image.Height));
            data.VisibleBounds = data.Bounds;
            // Only the Graphics object is released. The tile bitmaps stay in Blocks, and
            // Background holds the composed image.
            g.Dispose();
            return data;
        }
    }

    /// <summary>
    /// A plain data record for one map object: its type name, its XML, its identifiers, its
    /// placement and whether it is selected. It has no behaviour of its own.
    /// </summary>
    public class MapObjectDataInfo
    {
        public string ObjectType { get; set; }
        public string XmlData { get; set; }
        public Guid Key { get; set; }
        public int UniqueId { get; set; }
        public int RefId { get; set; }
        public System.Drawing.RectangleF Bounds { get; set; }
        public Vector3 CenterPoint { get; set; }
        public bool Selected { get; set; }
    }
}
