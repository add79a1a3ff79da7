namespace Telvato.CommonControls.ModelForms
{
    /// <summary>
    /// The standard list actions that the element lists raise through ItemAction.
    /// </summary>
    public enum enumListItemActionType
    {
        Add,
        Edit,
        Delete,
        Refresh
    }

    public delegate void ListItemActionEventHandler(object sender, enumListItemActionType action);

    /// <summary>
    /// Raised for a tool that is not one of the standard actions; key is the tool's key.
    /// </summary>
    public delegate void ListItemCustomActionEventHandler(object sender, string key);

    public delegate void SearchRequestEventHandler(object sender, string text);
}
