/*
 * Works out the next form serial for a template type, either from asset forms or from AssetForms2
 * rows, opening a short-lived context for each call.
 */
using AssetInspector.DB;
using System.Linq;

namespace AssetInspector.Logic.Model
{
    // Serials run per template type: the next serial is the highest one of that template plus 1.
    public class FormsModel
    {
        private readonly int UserID;

        public FormsModel(int UserID)
        {
            this.UserID = UserID;
        }

        public int GetAssetsMaxFormSerial(string TemplateType)
        {
            using (var Context = new AssetInspectorEntities())
            {
                // Template types match without regard to case. The IDs stay a query, so both steps
                // run as one database query.
                var templateIDs = Context.FormBilingualTemplates.Where(t => t.TemplateType.ToUpper() == TemplateType.ToUpper()).Select(t => t.BilingTemplateID);
                // The cast to int? makes Max return null when there are no forms, so the first
                // serial is 1; a highest serial of 41 gives 42.
                return (Context.AssetForms.Where(f => templateIDs.Contains(f.FormBilingualTemplateID)).Max(f => (int?)f.FormSerial) ?? 0) + 1;
            }
        }

        public int GetMaxFormTransferSerial(string TemplateType, int UserID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                var templateIDs = Context.FormBilingualTemplates.Where(t => t.TemplateType.ToUpper() == TemplateType.ToUpper()).Select(t => t.BilingTemplateID);
                return (Context.AssetForms2.Where(f => templateIDs.Contains(f.BilingualTemplateID)).Max(f => (int?)f.SerialNumber) ?? 0) + 1;
            }
        }
    }
}
