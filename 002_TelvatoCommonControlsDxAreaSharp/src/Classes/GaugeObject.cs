/*
 * Serves as the base for the gauge kinds: it records which kind a gauge is, hands XML saving and
 * loading to GaugeHelper, and declares the IGauge properties as overridable auto-properties plus
 * four optional alarm thresholds.
 */
using SharpDX;
using System.Drawing;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class GaugeObject : GenericObject, IGauge
    {
        public GaugeObject(
            ) : base()
        {

        }

        /// <summary>
        /// Hides the inherited static and returns the fixed text Gauge.
        /// </summary>
        public static new string getObjectGaugeStringType()
        {
            return "Gauge";
        }
        /// <summary>
        /// Maps the gauge kind to its object type; a kind without a case leaves ObjectType
        /// unchanged.
        /// </summary>
        public GaugeObject(GaugeHelper.enumGaugeType gaugeType)
        {
            this.GaugeType = gaugeType;
            switch (gaugeType)
            {
                case GaugeHelper.enumGaugeType.Radial:
                    this.ObjectType = dxArea.ObjectType.GaugeRadial;
                    break;
                case GaugeHelper.enumGaugeType.Linear:
                    this.ObjectType = dxArea.ObjectType.GaugeLinear;
                    break;
                case GaugeHelper.enumGaugeType.Vertical:
                    this.ObjectType = dxArea.ObjectType.GaugeVertical;
                    break;
                case GaugeHelper.enumGaugeType.Numeric:
                    this.ObjectType = dxArea.ObjectType.GaugeNumeric;
                    break;
                case GaugeHelper.enumGaugeType.Led:
                    this.ObjectType = dxArea.ObjectType.GaugeLed;
                    break;
            }
        }
        /// <summary>
        /// This overload sets no ObjectType, so a subclass using it assigns its own, as the linear
        /// and numeric gauges do.
        /// </summary>
        public GaugeObject(SharpDX.Direct3D9.Device device, GaugeHelper.enumGaugeType gaugeType) : base(device)
        {
            this.GaugeType = gaugeType;
        }


        /// <summary>
        /// Saving goes through GaugeHelper for every gauge kind, and loading does too.
        /// </summary>
        public override string ToXml()
        {
            return GaugeHelper.ToXml(this);
        }

        public override void ParseXml(string xml)
        {
            GaugeHelper.ParseXml(this, xml);
        }

        public GaugeHelper.enumGaugeType GaugeType { get; set; }

        #region IGauge
        public virtual double Value { get; set; }

        public virtual double Minimum { get; set; }

        public virtual double Maximum { get; set; }

        public virtual string Unit { get; set; }

        public virtual double MoltiplierFactor { get; set; }

        public virtual string ValueFormatString { get; set; }

        public virtual clsHistoricalDataManager HistoricalDataManager { get; set; }

        public virtual Font FontValue { get; set; }


        /// <summary>
        /// Nullable, so each pre-alarm and alarm limit can be left unset.
        /// </summary>
        public double? MinimumThreshold_PreAlarm { get; set; }

        public double? MaximumThreshold_PreAlarm { get; set; }

        public double? MinimumThreshold_Alarm { get; set; }

        public double? MaximumThreshold_Alarm { get; set; }

        #endregion // IGauge
    }
}
