/*
 * Holds the context passed to each resource lookup: output format, log, sensor and area ids, and a
 * culture.
 */
using System;

namespace Telvato.Extensibility.PluginMessages
{
	public class Parameters
	{
		public enumOutputFormat OutputFormat { get; set; }

		public Guid LogId { get; set; }
		public Guid SensorId { get; set; }
		public Guid AreaId { get; set; }
		public System.Globalization.CultureInfo SpecificCulture { get; set; }

	}
}
