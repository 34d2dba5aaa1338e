/*
 * Declares an empty type with no members, so an instance carries no data.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class MessageResponse
    {
    }
}
