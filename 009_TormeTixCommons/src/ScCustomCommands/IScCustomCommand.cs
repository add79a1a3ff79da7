namespace ScCustomCommands
{
	/// <summary>
	/// Exported by ScCustomCommands_*.dll plug-ins; mefManager.ExecuteCommand hands each command
	/// to the plug-ins of the named family.
	/// </summary>
	public interface IScCustomCommand
	{
		string FamilyName { get; }
		/// <summary>
		/// True when this plug-in took the command.
		/// </summary>
		bool ExecuteCommand(string command);
	}
}
