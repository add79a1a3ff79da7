/*
 * Draws a group of sensors as one rotatable symbol texture and keeps the sensors' ids and texts in
 * its XML. ToXml writes the common settings, then SpecificProperties with Symbol and a SensorList
 * of child elements. ParseXml reads that form and also a form with Symbol as an Aspect attribute
 * and SensorList under the root using attributes. Draw looks up the texture on every call, sizes
 * the object to it, and adds warning and rotation-grab marks.
 */
using System;
using System.Collections.Generic;
using SharpDX.Direct3D9;
using SharpDX;
using System.Xml.Linq;
using _Font = System.Drawing.Font;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable()]
    public class GroupObject : GenericObject, ISensorGroup
    {                       
        /// <summary>
        /// Leaves SensorList unset; ParseXml creates it.
        /// </summary>
        public GroupObject () { ObjectType = dxArea.ObjectType.GroupObject; }
        public static string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.GroupObject);
        }

        /// <summary>
        /// The base textures and the font load only when a device is given. Path_MainTexture starts
        /// as "Box", the same key Draw falls back to.
        /// </summary>
        public GroupObject(Device device, Vector3 CenterPoint, dxArea Container):base(device)
        {
            ContainerDxArea = Container;
            this.CenterPoint = CenterPoint;            
            Size = new Size2F(50, 50);
            ObjectType = dxArea.ObjectType.GroupObject;                        
            SensorList = new List<SensorData>();
            CanShowFocusRect = true;            
            this.device = device;
            CanRotate = true;
            Path_MainTexture = "Box";
            if (device != null)
            {                    
                // The base version is called by name because this class overrides InitTexture with
                // an empty body.
                base.InitTexture();
                InitFont();
            }
        }

        /// <summary>
        /// Left empty because Draw fetches the symbol texture on each call, so later InitTexture
        /// calls load nothing for this object.
        /// </summary>
        public override void InitTexture()
        {                                    
            
        }

        public List<SensorData> SensorList { get; set; }

        /// <summary>
        /// The numbers do not follow declaration order (Alarm 1, Tamper 2, Malfunction 3), so code
        /// that stores or compares them as int must use these values.
        /// </summary>
        public enum enumGroupObjectStatus : int
        {
            On = 0,
            Malfunction = 3,
            Alarm = 1,
            Tamper = 2,
            Active = 4
        }
        public enumGroupObjectStatus Status { get; set; }

        public override void ParseXml(string xml)
        {
            XDocument doc = XDocument.Parse(xml);

            // Common settings are read first. The Symbol lookup below assumes an Aspect element
            // under the root.
            SetXDocument_Commons(doc);

            // An Aspect Symbol attribute wins over SpecificProperties/Symbol. With neither,
            // Path_MainTexture keeps its current value.
            if (doc.Root.Element("Aspect").Attribute("Symbol") != null)
            {
                Path_MainTexture = doc.Root.Element("Aspect").Attribute("Symbol").Value;
            } else
            {
                if (doc.Root.Element("SpecificProperties") != null && doc.Root.Element("SpecificProperties").Element("Symbol") != null)
                {
                    Path_MainTexture = doc.Root.Element("SpecificProperties").Element("Symbol").Value;
                }
            }

            // A new list means parsing replaces any earlier sensors instead of adding to them.
            SensorList = new List<SensorData>();            

            // When SpecificProperties exists, a SensorList under the root is ignored, even if
            // SpecificProperties has none. Each SensorObject here needs SensorId and Description
            // child elements, and SensorId must be an integer or XmlConvert.ToInt32 throws.
            if (doc.Root.Element("SpecificProperties") != null)
            {                
                if (doc.Root.Element("SpecificProperties").Element("SensorList") != null)
                {
                    foreach (XElement xSensor in doc.Root.Element("SpecificProperties").Element("SensorList").Elements("SensorObject"))
                    {
                        SensorData d = new SensorData(System.Xml.XmlConvert.ToInt32(xSensor.Element("SensorId").Value), xSensor.Element("Description").Value);
                        SensorList.Add(d);
                    }
                }

            } else if (doc.Root.Element("SensorList") != null)
            {
                // This form keeps SensorId and Description as attributes, for example SensorId="7"
                // Description="Door".
                foreach (XElement xSensor in doc.Root.Element("SensorList").Elements("SensorObject"))
                {
                    SensorData d = new SensorData(System.Xml.XmlConvert.ToInt32(xSensor.Attribute("SensorId").Value), xSensor.Attribute("Description").Value);
                    SensorList.Add(d);
                }
            }

            
        }

        /// <summary>
        /// Only the element form is written. For example, sensor 7 with text Door becomes a
        /// SensorObject holding SensorId 7 and Description Door, which the SpecificProperties
        /// branch of ParseXml reads back. A null Symbol is written as empty.
        /// </summary>
        public override string ToXml()
        {
            XDocument doc = new XDocument();

            XDocument xCommons = GetXDocument_Commons();

            doc.Add(xCommons.Root);            
            XElement xSensor;            

            XElement xSpecific = new XElement("SpecificProperties");
            doc.Root.Add(xSpecific);

            xSpecific.Add(new XElement("Symbol", Path_MainTexture==null ? "" : Path_MainTexture));

            XElement xSensorList = new XElement("SensorList");
            xSpecific.Add(xSensorList);

            foreach (SensorData item in SensorList)
            {
                xSensor = new XElement("SensorObject");                
                xSensor.Add(new XElement("SensorId", item.SensorId));
                xSensor.Add(new XElement("Description", item.SensorText));
                xSensorList.Add(xSensor);
            }
            


            return doc.ToString();
        }
        

       
        private Texture _textureMain;
        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            if (Path_MainTexture == null) Path_MainTexture = "Box";

            // The texture is looked up by key on every draw, and a null result falls back to
            // "Box".
            _textureMain = ContainerDxArea.TexturesManager.getTexture(Path_MainTexture);

            
            if (_textureMain == null) _textureMain = ContainerDxArea.TexturesManager.getTexture("Box");

            Sprite ObjectSprite = ContainerDxArea.StaticSprite;

            System.Drawing.Color drawColor = System.Drawing.Color.CornflowerBlue;

            if (EditModeArea == true)
            {
                drawColor = System.Drawing.Color.Gray;
            }
            else
            {
                drawColor = BaseColor;
            }            

            // Size follows the texture's level-0 size, so a new symbol resizes the object on the
            // next draw.
            this.Size = new Size2F(_textureMain.GetLevelDescription(0).Width, _textureMain.GetLevelDescription(0).Height);

            ObjectSprite.Begin(SpriteFlags.AlphaBlend);

            if (Animated == true)
                this.DrawHalo(p);

            float cx = _textureMain.GetLevelDescription(0).Width / 2f;
            float cy = _textureMain.GetLevelDescription(0).Height / 2f;

            
            // Moving the centre to the origin, turning by -Rotation and then moving to (p.X, p.Y)
            // spins the symbol about its own middle.
            ObjectSprite.Transform =             
                Matrix.Translation(-cx, -cy, 0) *
                Matrix.RotationZ(-Rotation) *
                Matrix.Translation(new Vector3(p.X, p.Y, 0));

            if (ObjectSprite != null)
            {
                
                this.ContainerDxArea.StaticSprite.Draw(_textureMain, myGraphics.getBGRA(drawColor));
            }

            if (ShowWarning && !EditModeArea)
            {
                // The warning icon is centred on (p.X + cx, p.Y + cy), the symbol's unrotated
                // corner. With a 64 by 64 symbol and a 16 by 16 icon, it is placed at (p.X + 24,
                // p.Y + 24).
                ObjectSprite.Transform = Matrix.Translation(p.X +cx -ErrorTexture.GetLevelDescription(0).Width / 2f, p.Y + cy - ErrorTexture.GetLevelDescription(0).Height / 2f, 0);                              
                ObjectSprite.Draw(ErrorTexture, myGraphics.getBGRA(System.Drawing.Color.White));
            }

            DrawDescription();            

            ObjectSprite.End();            

            // The rotation grab is drawn after End, outside the sprite batch.
            base.DrawRotationGrab();
            
        }
    }
}
