/*
 * User record returned by ICommands.GetCurrentUser, with an administrator flag and XML policy and
 * data strings.
 */
namespace Telvato.Extensibility.PluginCommands
{
    public class UserData
    {
        public string Username { get; set; }
        public string UserFullname { get; set; }
        public bool IsAdministrator { get; set; }
        public string XmlPolicies { get; set; }
        public string XmlData { get; set; }
    }
}
