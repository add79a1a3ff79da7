/*
 * Handler signature taking the sender, a Guid zone id and an int zone type.
 */
using System;

namespace Telvato.Extensibility.DeviceCommands
{
	public delegate void AlarmZoneSelectionRequestEventHandler(object sender, Guid AlarmZoneId, int ZoneType);
}
