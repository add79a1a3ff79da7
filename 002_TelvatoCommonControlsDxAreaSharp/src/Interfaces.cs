/*
 * Shared enums for view and link kinds, plus small interfaces that let the drawing code treat
 * scalable objects, sensor groups and gauges alike; SensorGroupArea implements ISensorGroup. The
 * enum members carry explicit numbers, which fix their integer values. IGauge groups a value with
 * its range, unit, multiplier and format string.
 */
using Telvato.CommonControls.DxAreaSharp.Classes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telvato.CommonControls.DxAreaSharp {
    namespace Classes
    {
        public enum enumViewMode
        {
            Text = 0,
            Icon = 1,
            TextAndIcon = 2
        }

        public enum enumLinkType
        {
            LinkToMap = 0,
            LinkToVideowallPreset = 1,
            WebLink = 2
        }

        public interface IScalableObject
        {
            float SizeScaleFactor { get; set; }
        }

        public interface ISensorGroup
        {
            List<SensorData> SensorList { get; set; }
        }

        public interface IGauge
        {
            GaugeHelper.enumGaugeType GaugeType { get; set; }

            double Value { get; set; }

            double Minimum { get; set; }

            double Maximum { get; set; }

            string Unit { get; set; }

            double MoltiplierFactor { get; set; }

            string ValueFormatString { get; set; }

            [Browsable(false)]
            clsHistoricalDataManager HistoricalDataManager { get; set; }

            [Browsable(false)]
            Font FontValue { get; set; }
        }
    }
}
