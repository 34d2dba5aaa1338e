/*
 * Declares an empty public class in the logic namespace, with no members.
 */
using System.Security.Principal;
namespace AssetInspector.Logic
{
    public class Class1
    {
    }
}
