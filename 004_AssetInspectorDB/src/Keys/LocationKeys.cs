namespace AssetInspector.DB
{
    /// <summary>
    /// Location types (Location.LocationTypeID). 25 is the branch type: the statistics select
    /// branches with LocationTypeID == 25.
    /// </summary>
    public enum eLocationType
    {
        branch = 25
    }

    public static class Lookup
    {
        public enum eLocationType
        {
            Branch = 25
        }
    }
}
