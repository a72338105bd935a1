namespace FavouriteTables
{
    /// <summary>
    /// The favourite lists, in the order of the form's tabs.
    /// </summary>
    public enum FavouriteType
    {
        Table,
        Workspace,
        MBX
    }
}
