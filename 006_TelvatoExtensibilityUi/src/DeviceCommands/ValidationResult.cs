namespace Telvato.Extensibility.DeviceCommands
{
	/// <summary>
	/// Outcome of a settings panel's validation; IsValid is set only on the OK result.
	/// </summary>
	public class ValidationResult
	{
		public bool IsValid { get; private set; }

		public static ValidationResult GenerateValidationOk()
		{
			return new ValidationResult { IsValid = true };
		}
	}
}
