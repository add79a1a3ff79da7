namespace Telvato.Extensibility.PluginCommands
{
    /// <summary>
    /// The user record that GetCurrentUser returns to the plugin.
    /// </summary>
    public class UserData
    {
        private string Username { get; set; }
        private string UserFullname { get; set; }
        private bool IsAdministrator { get; set; }
        private string XmlPolicies { get; set; }
        private string XmlData { get; set; }
    }
}
