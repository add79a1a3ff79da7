/*
 * Checks that Globals.getStatusDescription gives the name of each enumInterfaceStatus value and
 * "Unknown" for any other integer, negative or too large, and that a new AlarmZoneCaps starts with
 * its three collections empty and ZoneReadySupported false.
 */
using Telvato.Extensibility.Ui.PluginInterfaces;
using Xunit;

namespace Telvato.Tests
{
    public class PluginInterfacesTests
    {
        [Fact]
        public void StatusDescriptionGivesTheTextOfEachStatusAndUnknownOtherwise()
        {
            Assert.Equal("On", Globals.getStatusDescription((int)enumInterfaceStatus.On));
            Assert.Equal("Off", Globals.getStatusDescription((int)enumInterfaceStatus.Off));
            Assert.Equal("Disabled", Globals.getStatusDescription((int)enumInterfaceStatus.Disabled));
            Assert.Equal("Maintenance", Globals.getStatusDescription((int)enumInterfaceStatus.Maintenance));
            Assert.Equal("Unknown", Globals.getStatusDescription(-1));
            Assert.Equal("Unknown", Globals.getStatusDescription(42));
        }

        [Fact]
        public void NewAlarmZoneCapsHoldsEmptyMapsAndNoReadySupport()
        {
            // Nothing is set after construction, so these are the constructor's own defaults.
            var caps = new AlarmZoneCaps();
            Assert.Empty(caps.ZoneModesPartial);
            Assert.Empty(caps.ZoneModesCustom);
            Assert.Empty(caps.PartialZoneReadySupportedInfo);
            Assert.False(caps.ZoneReadySupported);
        }
    }
}
