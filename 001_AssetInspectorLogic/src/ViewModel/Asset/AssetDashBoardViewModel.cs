/*
 * Carries dashboard figures as plain settable properties: five counts, four pairs of int and
 * string arrays, and a Branchs value typed dynamic whose members are bound only at run time.
 * Nothing here computes, checks or fills them.
 */
using AssetInspector.DB;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class AssetDashBoardViewModel
    {
        public int LocationsCount { get; set; }
        public int AssetsCount { get; set; }
        public int ClassificationCount { get; set; }
        public int GuardiansCount { get; set; }
        public int GuardianersCount { get; set; }

        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }

        public int[] GuardiansValue { get; set; }
        public string[] GuardiansName { get; set; }

        public int[] ClassValue { get; set; }
        public string[] ClassName { get; set; }
        public int[] StateValue { get; set; }
        public string[] StateName { get; set; }

        public dynamic Branchs { get; set; }
    }
}
