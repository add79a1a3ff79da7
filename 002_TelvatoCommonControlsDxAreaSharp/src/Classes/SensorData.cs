/*
 * Holds a sensor's integer id and its text as a mutable pair. GroupObject writes them as SensorId
 * and Description and builds new instances when reading them back.
 */
namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class SensorData
    {
        private int m_SensorId;
        private string m_SensorText;
        public SensorData(int SensorId, string SensorText)
        {
            m_SensorId = SensorId;
            m_SensorText = SensorText;
        }

        public int SensorId
        {
            get { return m_SensorId; }
            set { m_SensorId = value; }
        }
        public string SensorText
        {
            get { return m_SensorText; }
            set { m_SensorText = value; }
        }
    }
}
