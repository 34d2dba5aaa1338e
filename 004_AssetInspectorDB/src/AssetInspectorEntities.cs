using System.Data.Entity;
using System.Linq;

namespace AssetInspector.DB
{
    public partial class AssetInspectorEntities : DbContext
    {
        public AssetInspectorEntities()
            : base("name=AssetInspectorEntities")
        {
        }

        public IQueryable<AssetForm2> AssetForm2 { get { return AssetForms2; } }

        public IQueryable<AssetFormSale> AssetFormSale { get { return AssetFormSales; } }
    }
}
