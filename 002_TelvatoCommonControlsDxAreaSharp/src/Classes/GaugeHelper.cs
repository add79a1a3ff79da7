/*
 * Turns a gauge's settings into XML and back. GetXDocument builds a SpecificProperties element
 * holding the type, range, unit, multiplier, format string and the serialized historical data
 * manager. ToXml nests that element under the common object XML, and ParseXml passes the same text
 * to the common reader and then to SetXDocument. SetXDocument sets each property only when its
 * element exists, so a partial document leaves the other properties unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;



namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public static class GaugeHelper
    {
        public enum enumGaugeType : int
        {
            Radial = 0,
            Linear = 1,
            Vertical = 2,
            Numeric = 3,
                        Led = 4
        }

        /// <summary>
        /// The history manager's serialized root goes inside SpecificProperties rather than beside
        /// it, and SetXDocument looks for it there too.
        /// </summary>
        public static XDocument GetXDocument(IGauge gauge)
        {
            XDocument doc = new XDocument();
            XElement xSpecific = new XElement("SpecificProperties");
            xSpecific.Add(new XElement("GaugeType", gauge.GaugeType));
            xSpecific.Add(new XElement("Minimum", gauge.Minimum));
            xSpecific.Add(new XElement("Maximum", gauge.Maximum));
            xSpecific.Add(new XElement("Unit", gauge.Unit));            
            xSpecific.Add(new XElement("MoltiplierFactor", gauge.MoltiplierFactor ));
            xSpecific.Add(new XElement("ValueFormatString", gauge.ValueFormatString  ));            
            doc.Add(xSpecific);

            XDocument historyDoc = SerializationUtil.Serialize<clsHistoricalDataManager>(gauge.HistoricalDataManager);
            // Its attributes are dropped before nesting, so the element arrives bare under
            // SpecificProperties.
            historyDoc.Root.Attributes().Remove();
            doc.Root.Add(historyDoc.Root);

            return doc;
        }

        public static void SetXDocument(IGauge gauge, XDocument doc)
        {
            // doc.Root must exist. A missing SpecificProperties element skips every setting and
            // the history.
            XElement xSpecific = doc.Root.Element("SpecificProperties");


            if (xSpecific!=null)
            {
                if (xSpecific.Element("GaugeType") != null)
                {
                    // Enum.Parse accepts a member name or a number, for example "Vertical" or "2",
                    // and throws on anything else.
                    gauge.GaugeType = (GaugeHelper.enumGaugeType)Enum.Parse(typeof(GaugeHelper.enumGaugeType), xSpecific.Element("GaugeType").Value);
                }
                if (xSpecific.Element("Minimum") != null)
                {                    
                    gauge.Minimum = System.Xml.XmlConvert.ToDouble(xSpecific.Element("Minimum").Value);
                }
                if (xSpecific.Element("Maximum") != null)
                {                    
                    gauge.Maximum = System.Xml.XmlConvert.ToDouble(xSpecific.Element("Maximum").Value);
                }
                if (xSpecific.Element("Unit") != null)
                {
                    gauge.Unit = xSpecific.Element("Unit").Value;
                }                
                if (xSpecific.Element("MoltiplierFactor") != null)
                {
                    gauge.MoltiplierFactor = System.Xml.XmlConvert.ToDouble(xSpecific.Element("MoltiplierFactor").Value);
                }
                if (xSpecific.Element("ValueFormatString") != null)
                {
                    gauge.ValueFormatString = xSpecific.Element("ValueFormatString").Value;
                }
            }

            XDocument d = new XDocument();
            // The history element is added to a new document. Because it already has a parent,
            // LINQ to XML adds a copy, so the parsed source tree stays as it was. Without that
            // element the gauge keeps its current HistoricalDataManager.
            if (xSpecific != null && xSpecific.Element("clsHistoricalDataManager") != null)
            {
                d.Add(xSpecific.Element("clsHistoricalDataManager"));
                gauge.HistoricalDataManager = SerializationUtil.Deserialize<clsHistoricalDataManager>(d);
            }

        }


        public static string ToXml(IGauge gauge)
        {
            XDocument doc = new XDocument();
                        
            // The gauge must also be a GenericObject. Otherwise the cast yields null and this call
            // throws.
            XDocument commonsDoc = (gauge as GenericObject).GetXDocument_Commons();
            XDocument specificDoc = GaugeHelper.GetXDocument(gauge);

            doc.Add(commonsDoc.Root);            
            doc.Root.Add(specificDoc.Root);

            return doc.ToString();
        }

        public static void ParseXml(IGauge gauge, string xml)
        {
            XDocument doc = XDocument.Parse(xml);

            (gauge as GenericObject).SetXDocument_Commons(doc);
            // The common reader and SetXDocument each get their own parse of the same string.
            GaugeHelper.SetXDocument(gauge, XDocument.Parse(xml));
        }

    }
}
