namespace MyChurchManager.Views
{
    /// <summary>Enumeration of windows' control modes.</summary>
    public enum WindowControlMode
    {
        /// <summary>Click on edit field to activate editing.</summary>
        Show = 0,

        /// <summary>No need for additional clicking: Editing is avaliable at once.</summary>
        Edit,

        /// <summary>Create an item.</summary>
        Create
    };
}
