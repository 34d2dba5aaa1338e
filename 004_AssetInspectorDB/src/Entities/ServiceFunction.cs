/*
 * Holds only ServiceFunctionID, which GroupPrivilege references as a required key.
 */
namespace AssetInspector.DB
{
    public partial class ServiceFunction
    {
        public int ServiceFunctionID { get; set; }
    }
}
