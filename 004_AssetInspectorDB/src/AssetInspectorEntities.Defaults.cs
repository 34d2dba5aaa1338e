/*
 * Fills insert-time values on new Asset and AssetForm rows just before they are written, by
 * overriding both save paths so each runs SetInsertDefaults first.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AssetInspector.DB
{
    // The database's column defaults: an insert that leaves these columns unset gets the insert time,
    // a new GUID, and an active, valid asset (IsActive and IsValid, which no insert of the library sets).
    public partial class AssetInspectorEntities
    {
        public override int SaveChanges()
        {
            SetInsertDefaults();
            return base.SaveChanges();
        }

        /// <summary>
        /// EF6's parameterless SaveChangesAsync calls this overload, so that path gets the defaults
        /// too.
        /// </summary>
        public override Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            SetInsertDefaults();
            return base.SaveChangesAsync(cancellationToken);
        }

        private void SetInsertDefaults()
        {
            // Read once so every stamp set in one save carries the same local time.
            DateTime now = DateTime.Now;
            foreach (var entry in ChangeTracker.Entries<Asset>().Where(e => e.State == EntityState.Added))
            {
                // Only unset values are replaced: an empty GUID, a DateTime still at its default
                // (DateTime.MinValue), or a null CreationDate.
                if (entry.Entity.AssetUID == Guid.Empty) entry.Property(e => e.AssetUID).CurrentValue = Guid.NewGuid();
                if (entry.Entity.RegisterDate == default(DateTime)) entry.Property(e => e.RegisterDate).CurrentValue = now;
                if (entry.Entity.AddedDate == default(DateTime)) entry.Property(e => e.AddedDate).CurrentValue = now;
                if (entry.Entity.LastUpdateDate == default(DateTime)) entry.Property(e => e.LastUpdateDate).CurrentValue = now;
                if (entry.Entity.CreationDate == null) entry.Property(e => e.CreationDate).CurrentValue = now;
                // These two are set on every added Asset whatever the caller assigned, so an asset
                // inserted as inactive or invalid is saved as active and valid.
                entry.Property(e => e.IsActive).CurrentValue = true;
                entry.Property(e => e.IsValid).CurrentValue = true;
            }
            foreach (var entry in ChangeTracker.Entries<AssetForm>().Where(e => e.State == EntityState.Added && e.Entity.CreateTime == null))
                entry.Property(e => e.CreateTime).CurrentValue = now;
        }
    }
}
