/*
 * Describes one action under a service and group, with its name, icon, ids and an IsSelected flag.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class SystemPrivilageActionViewModel: BaseViewModel
    {
        public string ActionName { get; set; }
        public string ActionIcon { get; set; }
        public int ActionID { get; set; }
        public int ServiceID { get; set; }
        public int GroupID { get; set; }
        public bool IsSelected { get; set; }
    }
}
