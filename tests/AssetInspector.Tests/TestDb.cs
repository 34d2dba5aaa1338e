/*
 * Supplies the tests' SQLite database and helpers that insert rows. The static constructor deletes
 * the database file once per process. Reset then lets Entity Framework create the schema on its
 * first call, empties every user table and clears SystemCache. Each helper saves through its own
 * short-lived context and returns the saved entity with its generated keys.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Tests
{
    /// <summary>The tests' database: one file (test.config), emptied before each test that calls Reset.</summary>
    public static class TestDb
    {
        // Each run starts from a new file, so the tables always match the model being tested.
        static TestDb()
        {
            // The file path is the Data Source part of the AssetInspectorEntities connection
            // string. File.Delete does nothing when the file doesn't exist.
            var source = new DbConnectionStringBuilder { ConnectionString = ConfigurationManager.ConnectionStrings["AssetInspectorEntities"].ConnectionString }["Data Source"];
            File.Delete((string)source);
        }

        public static void Reset()
        {
            using (var context = new AssetInspectorEntities())
            {
                // Initialize(false) creates the tables on the first call in the process and is
                // skipped after that, so the query below finds them.
                context.Database.Initialize(false);
                // Lists SQLite's user tables, leaving out its internal tables and the migration
                // history, then deletes every row. Each name is quoted so it is read as an
                // identifier.
                var tables = context.Database.SqlQuery<string>(
                    "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' AND name <> '__MigrationHistory'").ToList();
                foreach (var table in tables)
                    context.Database.ExecuteSqlCommand("DELETE FROM \"" + table + "\"");
            }
            // The library caches look-ups for the life of the process; a new database starts with none.
            ((IDictionary)typeof(SystemCache).GetField("items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>
        /// Each call uses its own context, so the returned entity is no longer tracked, but
        /// SaveChanges has filled in its generated keys. Related objects set on it, such as an
        /// asset's price, are saved with it.
        /// </summary>
        public static T Add<T>(T entity) where T : class
        {
            using (var context = new AssetInspectorEntities())
            {
                context.Set<T>().Add(entity);
                context.SaveChanges();
                return entity;
            }
        }

        public static UserAccount User(string userName = "admin")
        {
            return Add(new UserAccount { UserName = userName, FullName = userName, Id = userName });
        }

        public static Location Location(string name, Location parent = null, int locationTypeID = 1)
        {
            // The path is the parent's path, or / for a root, plus the parent ID and a slash. A
            // root with ID 1 gives its children /1/, and a child with ID 4 under that root gives
            // its own children /1/4/.
            var location = Add(new Location { LocationName = name, LocationNameEn = name, IsActive = true, LocationTypeID = locationTypeID, ParentLocationID = parent?.LocationID, LocationParentPath = parent == null ? null : (parent.LocationParentPath ?? "/") + parent.LocationID + "/" });
            return location;
        }

        public static AssetsClassfication Class(string name, AssetsClassfication parent = null)
        {
            // Class paths are built from ClassID and ParentClassPath by the same rule as location
            // paths.
            return Add(new AssetsClassfication { IsActive = true, ClassName = name, ClassNameEn = name, ClassCode = name, ParentClassID = parent?.ClassID, ParentClassPath = parent == null ? null : (parent.ParentClassPath ?? "/") + parent.ClassID + "/" });
        }

        // An audit session opened today through the library's auditing form.
        public static int Cycle(UserAccount user, string name, Location location, int status = 2)
        {
            // Returns the ID of the auditing form that was created, with today as its start date
            // and a status of 2 unless one is given.
            using (var context = new AssetInspectorEntities())
                return AssetFormModel.CreateAuditingForm(context, user.UserName, 1, FormProcessState.New, ProcessTypeID.Registration,
                    new AuditingCycleViewModel { AuditSessionName = name, AuditLocationID = location.LocationID, AuditStatusID = status, AuditTypeID = 1, StartDate = DateTime.Today, FormDate = DateTime.Now }, "جرد", "Audit", null).FormID;
        }

        public static Employee Employee(string name, Location location)
        {
            return Add(new Employee { EmployeeName = name, DisplayName = name, FirstName = name, EmployeeCode = name, IsActive = true, LocationID = location.LocationID });
        }
    }
}
