/*
 * Supplies fixed string keys through static read-only properties, each returning a literal
 * identical to its own property name, so every caller shares one spelling per key rather than
 * repeating the literal.
 */
namespace AssetInspector.Logic.Utility
{
    public static class SystemCacheVariables
    {
        public static string AccessUserProcessList
        {
            get
            {
                return "AccessUserProcessList";
            }
        }
        /// <summary>
        /// The misspelling is part of the key value itself; correcting it changes the returned
        /// string, which then no longer matches anything keyed by the old spelling.
        /// </summary>
        public static string AuthrizeAlarmList
        {
            get
            {
                return "AuthrizeAlarmList";
            }
        }
        public static string AuthrizeLocationList
        {
            get
            {
                return "AuthrizeLocationList";
            }
        }

        public static string UserAccessServiceList
        {
            get
            {
                return "UserAccessServiceList";
            }
        }

        public static string UserPrivilegeList
        {
            get
            {
                return "UserPrivilegeList";
            }
        }
        public static string UserLocationList
        {
            get
            {
                return "UserLocationList";
            }
        }
        public static string UserFavLocationList
        {
            get
            {
                return "UserFavLocationList";
            }
        }
        public static string ClassificationList
        {
            get
            {
                return "ClassificationList";
            }
        }
        /// <summary>
        /// Like every member here, the value equals the property name, so renaming a property
        /// without also changing its literal lets the two drift apart.
        /// </summary>
        public static string UserDataModel
        {
            get
            {
                return "UserDataModel";
            }
        }
        public static string UserGUIDData
        {
            get
            {
                return "UserGUIDData";
            }
        }
    }
}
