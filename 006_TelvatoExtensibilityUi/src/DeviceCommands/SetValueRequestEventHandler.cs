/*
 * Handler signature taking the sender and a dictionary of values keyed by string.
 */
using System.Collections.Generic;

namespace Telvato.Extensibility.DeviceCommands
{
	public delegate void SetValueRequestEventHandler(object sender, Dictionary<string, object> values);
}
