using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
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

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The tables carry the entity names (Assets aside, see Asset), as the raw SQL in the Logic writes them.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
