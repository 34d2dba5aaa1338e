using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.DB
{
    /// <summary>
    /// Error log, audit rows, full location and class names, and enum lists.
    /// </summary>
    public static class Operation
    {
        private const string PathSeparator = " / ";

        #region System bugs

        /// <summary>
        /// Writes a SystemBugs row for the exception. Never throws: a failure of the logging
        /// itself is swallowed.
        /// </summary>
        public static void AddSystemBug(Exception ex, string className, string ProjectName = null, string Section = null)
        {
            try
            {
                using (var context = new AssetInspectorEntities())
                {
                    context.SystemBugs.Add(NewBug(ex != null ? ex.Message : null, ex != null ? ex.ToString() : null, className, ProjectName, Section));
                    context.SaveChanges();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes a SystemBugs row for a message. Never throws: a failure of the logging itself
        /// is swallowed.
        /// </summary>
        public static async Task AddSystemBug(string message, string className, string projectName, string section = null)
        {
            try
            {
                using (var context = new AssetInspectorEntities())
                {
                    context.SystemBugs.Add(NewBug(message, null, className, projectName, section));
                    await context.SaveChangesAsync();
                }
            }
            catch
            {
            }
        }

        private static SystemBug NewBug(string message, string stackTrace, string className, string projectName, string section)
        {
            return new SystemBug
            {
                Message = message,
                StackTrace = stackTrace,
                ClassName = className,
                ProjectName = projectName,
                Section = section,
                BugDate = DateTime.Now
            };
        }

        #endregion

        #region System transactions

        /// <summary>
        /// Adds a SystemTransactions row to the given context and saves the context (with
        /// whatever else it holds). Returns the new SystemTransactionID, or null when saving
        /// fails (the failure is logged with AddSystemBug). The user is looked up by name in
        /// UserAccounts; an unknown name leaves TransactionByUserID empty.
        /// </summary>
        public static int? AddSystemTransaction(AssetInspectorEntities context, string description, string userName, TransactionType type)
        {
            try
            {
                int? userId = context.UserAccounts.Where(e => e.UserName == userName).Select(e => (int?)e.UserID).FirstOrDefault();
                SystemTransaction transaction = context.SystemTransactions.Add(AddSystemTransactionInFly(description, userId, type));
                context.SaveChanges();
                return transaction.SystemTransactionID;
            }
            catch (Exception ex)
            {
                AddSystemBug(ex, "Operation.AddSystemTransaction", "AssetInspector.DB", "System");
                return null;
            }
        }

        /// <summary>
        /// Same as the overload above, in a context of its own.
        /// </summary>
        public static int? AddSystemTransaction(string description, string userName, TransactionType type)
        {
            using (var context = new AssetInspectorEntities())
            {
                return AddSystemTransaction(context, description, userName, type);
            }
        }

        /// <summary>
        /// A new, unsaved SystemTransaction; the caller adds it to its context.
        /// </summary>
        public static SystemTransaction AddSystemTransactionInFly(string description, int userId, string userName, TransactionType type)
        {
            return AddSystemTransactionInFly(description, (int?)userId, type);
        }

        private static SystemTransaction AddSystemTransactionInFly(string description, int? userId, TransactionType type)
        {
            return new SystemTransaction
            {
                TransactionDescription = description,
                TransactionDate = DateTime.Now,
                TransactionTypeID = (int)type,
                TransactionByUserID = userId
            };
        }

        #endregion

        #region Full names

        /// <summary>
        /// The names of the locations on parentPath (an id path such as "/1/5/", root first),
        /// followed by name, joined with " / ". Right-to-left takes LocationName; otherwise
        /// LocationNameEn, or LocationName when that is empty. Ids with no location are skipped; a
        /// null or empty path gives name alone.
        /// </summary>
        public static string GetFullLocationName(string parentPath, string name, bool isRtl)
        {
            List<int> ids = PathIds(parentPath);
            if (ids.Count == 0)
                return name;

            Dictionary<int, string> names;
            using (var context = new AssetInspectorEntities())
            {
                names = context.Locations.Where(e => ids.Contains(e.LocationID))
                    .Select(e => new { e.LocationID, e.LocationName, e.LocationNameEn })
                    .ToList()
                    .ToDictionary(e => e.LocationID, e => isRtl || string.IsNullOrEmpty(e.LocationNameEn) ? e.LocationName : e.LocationNameEn);
            }
            return FullName(ids, names, name);
        }

        /// <summary>
        /// The same for classifications (AssetsClassfications: ClassName, ClassNameEn).
        /// </summary>
        public static string GetFullClassName(string parentPath, string name, bool isRtl)
        {
            List<int> ids = PathIds(parentPath);
            if (ids.Count == 0)
                return name;

            Dictionary<int, string> names;
            using (var context = new AssetInspectorEntities())
            {
                names = context.AssetsClassfications.Where(e => ids.Contains(e.ClassID))
                    .Select(e => new { e.ClassID, e.ClassName, e.ClassNameEn })
                    .ToList()
                    .ToDictionary(e => e.ClassID, e => isRtl || string.IsNullOrEmpty(e.ClassNameEn) ? e.ClassName : e.ClassNameEn);
            }
            return FullName(ids, names, name);
        }

        private static List<int> PathIds(string parentPath)
        {
            List<int> ids = new List<int>();
            if (string.IsNullOrEmpty(parentPath))
                return ids;

            foreach (string part in parentPath.Split('/'))
            {
                int id;
                if (int.TryParse(part, out id))
                    ids.Add(id);
            }
            return ids;
        }

        private static string FullName(List<int> ids, Dictionary<int, string> names, string name)
        {
            List<string> parts = new List<string>();
            foreach (int id in ids)
            {
                string ancestor;
                if (names.TryGetValue(id, out ancestor))
                    parts.Add(ancestor);
            }
            parts.Add(name);
            return string.Join(PathSeparator, parts);
        }

        #endregion

        /// <summary>
        /// Each value of the enum type mapped to its member name.
        /// </summary>
        public static IDictionary<int, string> EnumToDictionary(Type enumType)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            foreach (object value in Enum.GetValues(enumType))
            {
                result[Convert.ToInt32(value)] = Enum.GetName(enumType, value);
            }
            return result;
        }
    }
}
