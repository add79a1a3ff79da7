/*
 * Checks the text and icon helpers for the alarm enums. Each named enumAlarmEventCode value must
 * map to its English text, and a value with no text gives an empty string. Each enumAlarmType
 * value must map to a text and to a light and a dark icon of 16 pixels.
 */
using System;
using System.Linq;
using TormeTix.Commons;
using TormeTix.Commons.Classes;
using Xunit;

namespace Telvato.Tests
{
    public class EnumFunctionsTests
    {
        [Fact]
        public void EachEventCodeAndAlarmTypeHasItsText()
        {
            Assert.Equal("Alarm", enumAlarmEventCode.Alarm.getAlarmEventCodeResource());
            Assert.Equal("Alarm closed", enumAlarmEventCode.AlarmClosed.getAlarmEventCodeResource());
            Assert.Equal("Event", enumAlarmEventCode.Event.getAlarmEventCodeResource());
            // 7 is cast in as a code with no text; the helper returns an empty string for it
            // rather than throwing.
            Assert.Equal("", ((enumAlarmEventCode)7).getAlarmEventCodeResource());

            // Enum.GetValues lists the values sorted by their underlying numbers, so the expected
            // texts follow that order.
            var texts = Enum.GetValues(typeof(enumAlarmType)).Cast<enumAlarmType>().Select(o => o.getAlarmTypeResource()).ToList();
            Assert.Equal(new[] { "Normal", "Silent", "Technical", "Network interface failure", "Sensor interface failure",
                "Service not available", "No camera link", "Disk full", "Not configured", "Event", "Camera tamper", "Camera failure",
                "Power supply failure", "Device missing", "Access granted", "Access denied", "Access denied alarm", "Area armed", "Area disarmed", "Generic event" }, texts);
        }

        [Fact]
        public void EachAlarmTypeHasALightAndADarkIcon()
        {
            foreach (var type in Enum.GetValues(typeof(enumAlarmType)).Cast<enumAlarmType>())
            {
                Assert.Equal(16, EnumFunctions.getAlarmTypeImage_Light(type).Width);
                Assert.Equal(16, EnumFunctions.getAlarmTypeImage_Dark(type).Height);
            }
        }
    }
}
