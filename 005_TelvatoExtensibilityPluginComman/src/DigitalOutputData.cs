/*
 * Digital output record returned by the ICommands output queries, such as GetDigitalOutput and
 * getDigitalOutputsByDeviceId. The nested enum names the pulse mode, and PulseTime is stored
 * beside it.
 */
using System;

namespace Telvato.Extensibility.PluginCommands
{
    public class DigitalOutputData
    {
        /// <summary>
        /// Same Guid that getDigitalOutputsByDeviceId takes as IoDeviceInterfaceId.
        /// </summary>
        public Guid IoDeviceInterfaceId { get; set; }
        public int DigitalOutputId { get; set; }
        public string OutputText { get; set; }
        public string Building { get; set; }
        public enum enumPulseType
        {
            OnOff,
            Temporized,
            ShortPulse
        }
        public enumPulseType PulseType { get; set; }
        public int PulseTime { get; set; }
        public string XmlData { get; set; }
        public bool PulseStatus { get; set; }
    }
}
