/*
 * A polygon area that also carries a list of sensors and round-trips that list through XML. ToXml
 * takes the base area's XML, moves its child elements under a root named after the runtime type,
 * and appends a SensorList. ParseXml lets the base read its part first, then rebuilds the sensor
 * list and the description from the same string. Both constructors create an empty list, so
 * SensorList starts non-null.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class SensorGroupArea : PolygonArea, ISensorGroup
    {
        public SensorGroupArea(dxArea baseDxArea)
            : base(baseDxArea)
        {
            ContainerDxArea = baseDxArea;
            SensorList = new List<SensorData>();
        }

        public SensorGroupArea()
        {
            SensorList = new List<SensorData>();
        }

        public static string getObjectStringType()
        {
            return getObjectStringType(dxArea.ObjectType.SensorGroupArea);
        }

        public GroupObject.enumGroupObjectStatus Status { get; set; }
        public List<SensorData> SensorList { get; set; }

        public override string ToXml()
        {
            var doc = new XDocument();
            // Only the child elements of the base root are copied into the new document;
            // attributes on that root are not carried over.
            var oldDoc = XDocument.Parse(base.ToXml());

            doc.Add(new XElement(GetType().Name));
            foreach (var item in oldDoc.Root.Elements())
            {
                doc.Root.Add(item);
            }

            doc.Root.Add(new XElement("SensorList"));
            foreach (var se in SensorList)
            {
                var xElement = new XElement("SensorObject");
                xElement.Add(new XAttribute("SensorId", se.SensorId));
                xElement.Add(new XAttribute("Description", se.SensorText));
                doc.Root.Element("SensorList").Add(xElement);
            }
            return doc.ToString();
        }

        public override void ParseXml(string xml)
        {
            base.ParseXml(xml);

            var doc = XDocument.Parse(xml);
            // The list is cleared before reading, so parsing replaces the sensors rather than
            // merging them, and with no SensorList element the list stays empty. A sensor element
            // without SensorId or Description makes Attribute return null, and the read then
            // throws; a non-integer id also throws.
            SensorList.Clear();
            var SensorList_ = doc.Root.Element("SensorList");
            if (SensorList_ != null)
            {
                foreach (var sensor in SensorList_.Elements())
                {
                    SensorList.Add(new SensorData(XmlConvert.ToInt32(sensor.Attribute("SensorId").Value),
                        sensor.Attribute("Description").Value));
                }
            }

            var desc = "";
            // The Aspect element must exist, or this lookup throws. A Description attribute wins
            // over a Description child element, and with neither the description becomes empty.
            if (doc.Root.Element("Aspect").Attribute("Description") != null)
            {
                desc = doc.Root.Element("Aspect").Attribute("Description").Value;
            }
            else if (doc.Root.Element("Aspect").Element("Description") != null)
            {
                desc = doc.Root.Element("Aspect").Element("Description").Value;
            }
            Description = desc;
        }
    }
}
