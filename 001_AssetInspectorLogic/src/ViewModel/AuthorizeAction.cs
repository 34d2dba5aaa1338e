/*
 * Actions that a permission check can name, numbered 1 to 11, with All at 7.
 */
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
        All = 7,
        View = 8,
        Receive = 9,
        Modify = 10,
        Tranfare = 11

    }
}
