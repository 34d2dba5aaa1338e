/*
 * Lookup options choosing all classifications or only the last children, and single or multiple
 * selection.
 */
namespace AssetInspector.Logic.ViewModel
{
    public enum ClassificationMode
    {
        AllClassification,
        LastChildernOnly
    }
    public enum SelectionMode
    {
        SingleSelection,
        MultiSelection
    }
}
