namespace AssetInspector.Logic.ViewModel
{
    public enum AuthorizeAction
    {
        Access = 1,
        Add = 2,
        Edit = 3,
        Delete = 4,
        Print = 5,
        PreAdd = 6,
        All = 7

    }
}
