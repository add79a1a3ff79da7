/*
 * A perimeter track shown as a geo zone. It keeps the base drawing, and when clicked while
 * animated in run mode it selects itself and raises the container's right-mouse-up event. It also
 * adds Description to the Aspect element of the base XML.
 */
using System;
using SharpDX.Direct3D9;
using SharpDX;
using System.Xml.Linq;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable()]
    public class GeoZoneTrackObject : PerimeterTrackObject, ISensorGroup
    {        

        public GeoZoneTrackObject(Device device, dxArea dxArea) : base(device, dxArea)
        {
            ObjectType = dxArea.ObjectType.GeoZonePerimeter;
        }

        public GeoZoneTrackObject() : base() {
            ObjectType = dxArea.ObjectType.GeoZonePerimeter;
        }

        public static string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.GeoZonePerimeter);
        }

        public override void Draw()
        {
            base.Draw();

        }
        public override void ManageMouseDown(Point p)
        {                                   
            base.ManageMouseDown(p);

            if (this.Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
            {
                ContainerDxArea.SelectItem(Name);
                ContainerDxArea.Raise_ItemRightMouseUp(p);
            }           
           
        }

        /// <summary>
        /// The base XML is parsed again so Description can be added inside Aspect. The base output
        /// must contain Aspect, or Add throws, and ParseXml reads the same element back.
        /// </summary>
        public override string ToXml()
        {
            XDocument doc = XDocument.Parse( base.ToXml());

            doc.Root.Element("Aspect").Add(new XElement("Description", this.Description));
            return doc.ToString();
        }

        public override void ParseXml(string xml)
        {
            base.ParseXml(xml);

            XDocument doc = XDocument.Parse(xml);

            if (doc.Root.Element("Aspect").Element("Description") != null)
            {
                Description = doc.Root.Element("Aspect").Element("Description").Value;
            }
        }
    }
}
