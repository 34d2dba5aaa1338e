/*
 * Serves lookup data for the asset inspector: user IDs looked up by user name or GUID, id-to-text
 * dictionaries for many lookup tables (asset states, maintenance types, tag types, units, colors,
 * reader functions, transfer reasons and others), and entity lists for employees, classifications
 * and system services. Nearly every method follows one read-through path: it asks SystemCache for
 * an entry under a key pair, usually ("LookUpModel", method key). On a miss it opens a short-lived
 * AssetInspectorEntities context, loads the rows and stores the list in the cache; on a hit it
 * casts the cached object back to its list type. Most dictionary builders cache the raw rows and
 * only then turn each row's resource key into display text, so the text follows the culture in
 * effect at call time. Errors inside the try blocks are logged through Operation.AddSystemBug and
 * become a null result, and the filtered or capped overloads run the unfiltered loader first and
 * then apply Where or Take in memory.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System;

using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Logic.Model
{
    /*to let look up part*/
    public static class LookUpModel
    {
        /// <summary>
        /// Resolves a user name to its numeric UserID, reading through SystemCache keyed by the
        /// user name under SystemCacheVariables.UserDataModel. Nothing here catches exceptions, so
        /// database or parse errors reach the caller.
        /// </summary>
        public static int GetUserID(string userName)
        {
            int? ID = null;

            // A null cache entry is treated as a miss, so the database is queried and the result
            // cached; any non-null entry is returned without touching the database.
            if (SystemCache.GetData(userName, SystemCacheVariables.UserDataModel) == null)
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // SingleOrDefault throws InvalidOperationException when more than one account
                    // has this user name. When none matches, it yields the default of the UserID
                    // column's type, and that default is also what gets cached.
                    ID = Context.UserAccounts.Where(e => e.UserName == userName).Select(e => e.UserID).SingleOrDefault();
                    // The cache entry is keyed by the user name itself, with UserDataModel as the
                    // second part of the key, so each distinct user name gets its own entry.
                    SystemCache.AddData(userName, SystemCacheVariables.UserDataModel, ID);
                }
            }
            else
            {
                // The cached object is turned back into an int through its string form; for
                // example, a cached value of 42 becomes "42" and then 42. A cached value whose
                // text is not an integer makes int.Parse throw FormatException.
                return int.Parse(SystemCache.GetData(userName, SystemCacheVariables.UserDataModel).ToString());
            }
            // On a miss the value just fetched and cached is returned; if it were null, reading
            // .Value would throw InvalidOperationException.
            return ID.Value;
        }

        /// <summary>
        /// Same read-through lookup as GetUserID, but it matches the account's Id column against
        /// the given string and caches under SystemCacheVariables.UserGUIDData.
        /// </summary>
        public static int GetUserIDByGuid(string Guid)
        {
            int? ID = null;

            if (SystemCache.GetData(Guid, SystemCacheVariables.UserGUIDData) == null)
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // Matches on Id rather than UserName; SingleOrDefault throws
                    // InvalidOperationException if two accounts share that Id.
                    ID = Context.UserAccounts.Where(e => e.Id == Guid).Select(e => e.UserID).SingleOrDefault();
                    SystemCache.AddData(Guid, SystemCacheVariables.UserGUIDData, ID);
                }
            }
            else
            {
                // The hit path returns through int.Parse of the cached value's text, so it
                // converts exactly as GetUserID does.
                return int.Parse(SystemCache.GetData(Guid, SystemCacheVariables.UserGUIDData).ToString());
            }
            return ID.Value;
        }

        /// <summary>
        /// Builds its dictionary from the UserTaskActions enum through Operation.EnumToDictionary,
        /// with no database access, no cache and no exception handling here.
        /// </summary>
        public static IDictionary<int, string> GetUserTasksActions()
        {
            return Operation.EnumToDictionary(typeof(UserTaskActions));
        }

        /// <summary>
        /// Returns every asset state as an ID-to-text map, with the text taken from the
        /// ResAssetState resources for the current culture.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAssetStateList()
        {
            try
            {
                // The ResourceManager is created on every call, even on a cache hit, because the
                // cached list holds resource keys rather than translated text.
                ResourceManager resMngr = new ResourceManager(typeof(ResAssetState));

                List<LTAssetState> StatesList = new List<LTAssetState>();

                // The cache key pair ("LookUpModel", "GetAssetStateList") is unique to this
                // method; GetDestroyedAssetStateList reads the same table but caches a filtered
                // copy under its own key.
                if (SystemCache.GetData("LookUpModel", "GetAssetStateList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // The await completes before the using block ends, so the context is
                        // disposed only after the rows are materialised into the list.
                        StatesList = await Context.LTAssetStates.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAssetStateList", StatesList);
                    }
                }
                else
                {
                    // If the cached object is not a List<LTAssetState>, the as cast yields null;
                    // the Select below then throws ArgumentNullException, which the catch turns
                    // into a null result.
                    StatesList = SystemCache.GetData("LookUpModel", "GetAssetStateList") as List<LTAssetState>;
                }

                // Each row's AssetState value is used as a resource name.
                // ResourceManager.GetString returns null when no resource has that name, so such a
                // state maps to null text. ToDictionary throws ArgumentException if two rows share
                // an AssetStateID.
                return StatesList.Select(e =>
                                      new
                                      {
                                          State_Id = e.AssetStateID,
                                          State_Name = resMngr.GetString(e.AssetState)
                                      })
                                     .ToDictionary(k => k.State_Id, k => k.State_Name);
            }
            catch (Exception ex)
            {
                // Any failure, whether from the database, the cache cast, resource lookup or a
                // duplicate key, is logged and reported to the caller as null instead of an
                // exception.
                Operation.AddSystemBug(ex, "LookUpModel.GetAssetStateList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns maintenance types as an ID-to-text map, using MaintenanceTypeName as the
        /// resource key into ResMaintenanceType. The caching and error handling are the same as in
        /// GetAssetStateList.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetMaintenanceTypeList()
        {
            try
            {
                // ResMaintenanceType supplies the display text. The rows themselves are cached
                // untranslated, so a change of UI culture between calls changes the returned text
                // without reloading.
                ResourceManager resMngr = new ResourceManager(typeof(ResMaintenanceType));

                List<LTMaintenanceType> MaintenancesList = new List<LTMaintenanceType>();

                if (SystemCache.GetData("LookUpModel", "GetMaintenanceTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        MaintenancesList = await Context.LTMaintenanceTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetMaintenanceTypeList", MaintenancesList);
                    }
                }
                else
                {
                    MaintenancesList = SystemCache.GetData("LookUpModel", "GetMaintenanceTypeList") as List<LTMaintenanceType>;
                }

                // MaintenanceTypeName is used only as a lookup key here, not shown directly; for
                // example, a key with no matching resource gives a null value for that ID.
                return MaintenancesList.Select(e =>
                                            new
                                            {
                                                Maintenance_Id = e.MaintenanceTypeID,
                                                Maintenance_Name = resMngr.GetString(e.MaintenanceTypeName)
                                            })
                     .ToDictionary(k => k.Maintenance_Id, k => k.Maintenance_Name);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetMaintenanceTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns only asset states whose IsDisableTracking flag is set, translated through the
        /// same ResAssetState resources as GetAssetStateList.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetDestroyedAssetStateList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAssetState));

                List<LTAssetState> StatesList = new List<LTAssetState>();

                if (SystemCache.GetData("LookUpModel", "GetDestroyedAssetStateList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // The IsDisableTracking filter runs in the database query, and the
                        // filtered list is cached under its own key, so it never mixes with the
                        // full list cached by GetAssetStateList.
                        StatesList = await Context.LTAssetStates.Where(e => e.IsDisableTracking).ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetDestroyedAssetStateList", StatesList);
                    }
                }
                else
                {
                    StatesList = SystemCache.GetData("LookUpModel", "GetDestroyedAssetStateList") as List<LTAssetState>;
                }

                // Projection and translation are identical to GetAssetStateList, so a state
                // present in both lists gets the same text in each.
                return StatesList.Select(e =>
                                      new
                                      {
                                          State_Id = e.AssetStateID,
                                          State_Name = resMngr.GetString(e.AssetState)
                                      })
                                     .ToDictionary(k => k.State_Id, k => k.State_Name);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAssetStateList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns RFID tag types as an ID-to-text map, translating each TagType key through
        /// ResTagType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetTagTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResTagType));

                List<LTRFIDTagType> TagTypeList = new List<LTRFIDTagType>();

                if (SystemCache.GetData("LookUpModel", "GetTagTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        TagTypeList = await Context.LTRFIDTagTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetTagTypeList", TagTypeList);
                    }
                }
                else
                {
                    TagTypeList = SystemCache.GetData("LookUpModel", "GetTagTypeList") as List<LTRFIDTagType>;
                }

                // TagTypeID becomes the dictionary key; a repeated TagTypeID makes ToDictionary
                // throw, and the catch turns that into null.
                return TagTypeList.Select(e =>
                                        new
                                        {
                                            TagTypeId = e.TagTypeID,
                                            TagTypeName = resMngr.GetString(e.TagType)
                                        })
                       .ToDictionary(k => k.TagTypeId, k => k.TagTypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetTagTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns asset units as an ID-to-text map, translating each AssetUnitKey through
        /// ResAssetUnit.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAssetUnitList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAssetUnit));

                List<LTAssetUnit> AssetUnitList = new List<LTAssetUnit>();

                if (SystemCache.GetData("LookUpModel", "GetAssetUnitList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        AssetUnitList = await Context.LTAssetUnits.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAssetUnitList", AssetUnitList);
                    }
                }
                else
                {
                    AssetUnitList = SystemCache.GetData("LookUpModel", "GetAssetUnitList") as List<LTAssetUnit>;
                }

                // The UnitText for each row is whatever ResAssetUnit holds under AssetUnitKey in
                // the current culture, or null if no such resource exists.
                return AssetUnitList.Select(e =>
                                         new
                                         {
                                             UnitId = e.AssetUnitID,
                                             UnitText = resMngr.GetString(e.AssetUnitKey)
                                         })
                        .ToDictionary(k => k.UnitId, k => k.UnitText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAssetUnitList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns asset types as an ID-to-text map, translating each AssetType key through
        /// ResAssetType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAssetTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAssetType));
                List<LTAssetType> LookUpTypeList = new List<LTAssetType>();

                if (SystemCache.GetData("LookUpModel", "GetAssetTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        LookUpTypeList = await Context.LTAssetTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAssetTypeList", LookUpTypeList);
                    }
                }
                else
                {
                    LookUpTypeList = SystemCache.GetData("LookUpModel", "GetAssetTypeList") as List<LTAssetType>;
                }

                // Keys come from AssetTypeID, and the text is the localized string for each row's
                // AssetType.
                return LookUpTypeList.Select(e =>
                new
                {
                    PTypeId = e.AssetTypeID,
                    PTypeText = resMngr.GetString(e.AssetType)

                }).ToDictionary(k => k.PTypeId, k => k.PTypeText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAssetTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns colors as an ID-to-text map, translating each ColorKey through ResColor.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetColorList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResColor));
                List<LTColor> ColorList = new List<LTColor>();

                if (SystemCache.GetData("LookUpModel", "GetColorList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        ColorList = await Context.LTColors.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetColorList", ColorList);
                    }
                }
                else
                {
                    ColorList = SystemCache.GetData("LookUpModel", "GetColorList") as List<LTColor>;
                }

                // Row order in the cached list does not matter here, because the result is keyed
                // by ColorID.
                return ColorList.Select(e =>
                                         new
                                         {
                                             ColorId = e.ColorID,
                                             ColorText = resMngr.GetString(e.ColorKey)
                                         })
                        .ToDictionary(k => k.ColorId, k => k.ColorText);

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetColorList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns location types as an ID-to-text map, translating each LocationTypeText through
        /// ResLocationType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetLocationTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResLocationType));
                List<LTLocationType> LocationTypeList = new List<LTLocationType>();

                if (SystemCache.GetData("LookUpModel", "GetLocationTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        LocationTypeList = await Context.LTLocationTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetLocationTypeList", LocationTypeList);
                    }
                }
                else
                {
                    LocationTypeList = SystemCache.GetData("LookUpModel", "GetLocationTypeList") as List<LTLocationType>;
                }

                // LocationTypeText is passed to GetString as a resource name, so the stored column
                // value must match a resource name for any text to come back.
                return LocationTypeList.Select(e =>
                                          new
                                          {
                                              LocationTypeId = e.LocationTypeID,
                                              LocationTypeName = resMngr.GetString(e.LocationTypeText)

                                          })
                     .ToDictionary(k => k.LocationTypeId, k => k.LocationTypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetLocationTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns audit session types as an ID-to-text map. Unlike its neighbours it uses no
        /// ResourceManager, so the names are returned exactly as stored in the database.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAuditingTypeList()
        {
            try
            {
                List<LTAuditSessionType> ATypeList = new List<LTAuditSessionType>();

                if (SystemCache.GetData("LookUpModel", "GetAuditingTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        ATypeList = await Context.LTAuditSessionTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAuditingTypeList", ATypeList);
                    }
                }
                else
                {
                    ATypeList = SystemCache.GetData("LookUpModel", "GetAuditingTypeList") as List<LTAuditSessionType>;
                }

                // AuditSessionTypeName goes straight into the dictionary, so the text does not
                // change with the UI culture.
                return ATypeList.Select(e =>
                                          new
                                          {
                                              ATypeId = e.AuditSessionTypeID,
                                              ATypeName = e.AuditSessionTypeName

                                          })
                        .ToDictionary(k => k.ATypeId, k => k.ATypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAuditingTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns process types as an ID-to-text map, translating each ProcessTypKey through
        /// ResProcessType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetProcessTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResProcessType));
                List<LTProcessType> ProcessTypeList = new List<LTProcessType>();

                if (SystemCache.GetData("LookUpModel", "GetProcessTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        ProcessTypeList = await Context.LTProcessTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetProcessTypeList", ProcessTypeList);
                    }
                }
                else
                {
                    ProcessTypeList = SystemCache.GetData("LookUpModel", "GetProcessTypeList") as List<LTProcessType>;
                }

                // The resource key is read from the ProcessTypKey column, spelled as it is in the
                // entity.
                return ProcessTypeList.Select(e =>
                                          new
                                          {
                                              ProcessTypeId = e.ProcessTypeID,
                                              ProcessTypeName = resMngr.GetString(e.ProcessTypKey)

                                          })
                     .ToDictionary(k => k.ProcessTypeId, k => k.ProcessTypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetProcessTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns process statuses from LTProcessStates as an ID-to-text map, translating each
        /// ProcessStatusKey through ResProcessStatus.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetProcessStatusList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResProcessStatus));
                List<LTProcessState> StateList = new List<LTProcessState>();

                if (SystemCache.GetData("LookUpModel", "GetProcessStatusList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        StateList = await Context.LTProcessStates.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetProcessStatusList", StateList);
                    }
                }
                else
                {
                    StateList = SystemCache.GetData("LookUpModel", "GetProcessStatusList") as List<LTProcessState>;
                }

                // ProcessStatusID becomes the dictionary key; a null translation is kept as a null
                // value rather than dropped.
                return StateList.Select(e =>
                                          new
                                          {
                                              StateId = e.ProcessStatusID,
                                              StateName = resMngr.GetString(e.ProcessStatusKey)

                                          })
                     .ToDictionary(k => k.StateId, k => k.StateName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetProcessStatusList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns alarm types as an ID-to-text map, translating each AlarmTypeKey through
        /// ResAlarmType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAlarmTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAlarmType));
                List<LTAlarmType> AlarmTypeList = new List<LTAlarmType>();

                if (SystemCache.GetData("LookUpModel", "GetAlarmTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        AlarmTypeList = await Context.LTAlarmTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAlarmTypeList", AlarmTypeList);
                    }
                }
                else
                {
                    AlarmTypeList = SystemCache.GetData("LookUpModel", "GetAlarmTypeList") as List<LTAlarmType>;
                }

                // For each alarm type row, the dictionary holds AlarmTypeID as the key and the
                // localized AlarmTypeKey resource as the value.
                return AlarmTypeList.Select(e =>
                                          new
                                          {
                                              AlarmTypeId = e.AlarmTypeID,
                                              AlarmTypeName = resMngr.GetString(e.AlarmTypeKey)

                                          })
                     .ToDictionary(k => k.AlarmTypeId, k => k.AlarmTypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAlarmTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns the reader functions that belong to the passive reader hardware type,
        /// translating each ReaderFunctionKey through ResReaderFunction.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetPassiveReaderFunctionList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResReaderFunction));
                List<LTReaderFunction> LookUpTypeList = new List<LTReaderFunction>();

                if (SystemCache.GetData("LookUpModel", "GetPassiveReaderFunctionList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // Only rows whose HardwareTypeID equals the integer value of
                        // Hardwares.PassiveReader are loaded. The enum is cast to int so the
                        // comparison can be translated into the database query.
                        LookUpTypeList = await Context.LTReaderFunctions.Where(e => e.HardwareTypeID == (int)Hardwares.PassiveReader).ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetPassiveReaderFunctionList", LookUpTypeList);
                    }
                }
                else
                {
                    LookUpTypeList = SystemCache.GetData("LookUpModel", "GetPassiveReaderFunctionList") as List<LTReaderFunction>;
                }

                return LookUpTypeList.Select(e =>
                                  new
                                  {
                                      PFunctionId = e.ReaderFunctionID,
                                      PFunctionText = resMngr.GetString(e.ReaderFunctionKey)

                                  })
                        .ToDictionary(k => k.PFunctionId, k => k.PFunctionText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetReaderFunctionList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns the reader functions for the active reader hardware type. It mirrors
        /// GetPassiveReaderFunctionList but caches under its own key, so the two filtered lists
        /// stay separate.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetActiveReaderFunctionList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResReaderFunction));
                List<LTReaderFunction> LookUpTypeList = new List<LTReaderFunction>();

                if (SystemCache.GetData("LookUpModel", "GetActiveReaderFunctionList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // Only rows whose HardwareTypeID equals the integer value of
                        // Hardwares.ActiveReader are loaded, and that filtered set is what gets
                        // cached.
                        LookUpTypeList = await Context.LTReaderFunctions.Where(e => e.HardwareTypeID == (int)Hardwares.ActiveReader).ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetActiveReaderFunctionList", LookUpTypeList);
                    }
                }
                else
                {
                    LookUpTypeList = SystemCache.GetData("LookUpModel", "GetActiveReaderFunctionList") as List<LTReaderFunction>;
                }

                return LookUpTypeList.Select(e =>
                                  new
                                  {
                                      AFunctionId = e.ReaderFunctionID,
                                      AFunctionText = resMngr.GetString(e.ReaderFunctionKey)

                                  })
                        .ToDictionary(k => k.AFunctionId, k => k.AFunctionText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetActiveReaderFunctionList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Loads every LTHardwareModels row with no hardware-type filter and maps HardwareModelID
        /// to HardwareModelName, without resource translation.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetReaderModelList()
        {
            try
            {
                List<LTHardwareModel> LookUpTypeList = new List<LTHardwareModel>();

                if (SystemCache.GetData("LookUpModel", "GetReaderModelList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        LookUpTypeList = await Context.LTHardwareModels.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetReaderModelList", LookUpTypeList);
                    }
                }
                else
                {
                    LookUpTypeList = SystemCache.GetData("LookUpModel", "GetReaderModelList") as List<LTHardwareModel>;
                }

                // The model name is taken as stored, so the text does not follow the UI culture.
                return LookUpTypeList.Select(e =>
                new
                {
                    PModelId = e.HardwareModelID,
                    PModelText = e.HardwareModelName

                }).ToDictionary(k => k.PModelId, k => k.PModelText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetReaderModelList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns antenna functions as an ID-to-text map, translating each FunctionKey through
        /// ResAntennaFunction.
        /// </summary>
        public static async Task<Dictionary<int, string>> AntennaFunctionTitleList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAntennaFunction));
                List<LTAntennaFunction> LookUpTypeList = new List<LTAntennaFunction>();

                if (SystemCache.GetData("LookUpModel", "AntennaFunctionTitleList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        LookUpTypeList = await Context.LTAntennaFunctions.ToListAsync();
                        SystemCache.AddData("LookUpModel", "AntennaFunctionTitleList", LookUpTypeList);
                    }
                }
                else
                {
                    LookUpTypeList = SystemCache.GetData("LookUpModel", "AntennaFunctionTitleList") as List<LTAntennaFunction>;
                }

                // AntennaFunctionID is the key and the localized FunctionKey text is the value.
                return LookUpTypeList.Select(e =>
                                      new
                                      {
                                          PFunctionId = e.AntennaFunctionID,
                                          PFunctionText = resMngr.GetString(e.FunctionKey)

                                      })
                        .ToDictionary(k => k.PFunctionId, k => k.PFunctionText);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.AntennaFunctionTitleList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns active transfer reasons that also pass the caller's predicate, as an ID-to-text
        /// map translated through ResTransferReason.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAssetTransferReasonList(Func<LTAssetTransferReason, bool> Predicate)
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResTransferReason));

                List<LTAssetTransferReason> ReasonList = new List<LTAssetTransferReason>();

                if (SystemCache.GetData("LookUpModel", "GetAssetTransferReasonList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // Only IsActive reasons are fetched and cached, so an inactive reason can
                        // never reach the caller, whatever predicate it passes.
                        ReasonList = await Context.LTAssetTransferReasons.Where(w => w.IsActive).ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAssetTransferReasonList", ReasonList);
                    }
                }
                else
                {
                    ReasonList = SystemCache.GetData("LookUpModel", "GetAssetTransferReasonList") as List<LTAssetTransferReason>;
                }

                // The caller's predicate runs in memory on each call, after the cache read, so
                // callers with different filters share one cached list. For example, a predicate
                // that keeps a single reason ID yields a dictionary with at most one entry, and a
                // null predicate makes Where throw, which the catch turns into null.
                return ReasonList.Where(Predicate).Select(e => new
                {
                    ReasonId = e.AssetTransferReasonID,
                    ReasonText = resMngr.GetString(e.AssetTransferReasonKey)
                })
                .ToDictionary(k => k.ReasonId, k => k.ReasonText);
            }
            catch (Exception ex)
            {
                // The same null-on-failure rule applies when the caller's predicate itself throws,
                // because the predicate runs inside this try block during ToDictionary.
                Operation.AddSystemBug(ex, "LookUpModel.GetAssetTransferReasonList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns box transaction types as an ID-to-text map, translating each
        /// BoxTransactionTypeName through ResBoxTransactionType.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetBoxTransactionTypeList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResBoxTransactionType));

                List<LTBoxTransactionType> TypesList = new List<LTBoxTransactionType>();

                if (SystemCache.GetData("LookUpModel", "GetBoxTransactionTypeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        TypesList = await Context.LTBoxTransactionTypes.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetBoxTransactionTypeList", TypesList);
                    }
                }
                else
                {
                    TypesList = SystemCache.GetData("LookUpModel", "GetBoxTransactionTypeList") as List<LTBoxTransactionType>;
                }

                // BoxTransactionTypeName acts as a resource name here, not as the text that is
                // shown.
                return TypesList.Select(e =>
                                      new
                                      {
                                          TypeId = e.BoxTransactionTypeID,
                                          TypeName = resMngr.GetString(e.BoxTransactionTypeName)
                                      })
                                      .ToDictionary(k => k.TypeId, k => k.TypeName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetBoxTransactionTypeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns audit session statuses as an ID-to-text map, translating each
        /// AuditSessionStatusName through ResAuditingCycleStatus.
        /// </summary>
        public static async Task<Dictionary<int, string>> GetAuditingStatusList()
        {
            try
            {
                ResourceManager resMngr = new ResourceManager(typeof(ResAuditingCycleStatus));
                List<LTAuditSessionStatu> StatusList = new List<LTAuditSessionStatu>();

                if (SystemCache.GetData("LookUpModel", "GetAuditingStatusList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        StatusList = await Context.LTAuditSessionStatus.ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetAuditingStatusList", StatusList);
                    }
                }
                else
                {
                    StatusList = SystemCache.GetData("LookUpModel", "GetAuditingStatusList") as List<LTAuditSessionStatu>;
                }

                // AuditSessionStatusID is the key; the stored status name serves only as a
                // resource name.
                return StatusList.Select(e =>
                                      new
                                      {
                                          StatusId = e.AuditSessionStatusID,
                                          StatusName = resMngr.GetString(e.AuditSessionStatusName)
                                      })
                                      .ToDictionary(k => k.StatusId, k => k.StatusName);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetAuditingStatusList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Loads every employee together with the navigation named "EmployeeDeparment", caching the
        /// list under ("LookUpModel", "GetEmployeeList"). The filtered and capped overloads below
        /// build on this method.
        /// </summary>
        public static async Task<IEnumerable<Employee>> GetEmployeeList()
        {
            try
            {
                List<Employee> EmployeeList = new List<Employee>();

                if (SystemCache.GetData("LookUpModel", "GetEmployeeList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // Include eagerly loads the named navigation in the same query, so it is
                        // already populated after the context is disposed. The string has to match
                        // the navigation property name exactly.
                        EmployeeList = await Context.Employees.Include("EmployeeDeparment").ToListAsync();
                        SystemCache.AddData("LookUpModel", "GetEmployeeList", EmployeeList);
                    }
                }
                else
                {
                    EmployeeList = SystemCache.GetData("LookUpModel", "GetEmployeeList") as List<Employee>;
                }

                // The list is returned as read from the cache or the database, with no projection
                // and no ordering applied here.
                return EmployeeList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetEmployeeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Filters the cached employee list with the caller's predicate in memory.
        /// </summary>
        public static async Task<IEnumerable<Employee>> GetEmployeeList(Func<Employee, bool> Predicate)
        {
            try
            {
                // Where is deferred, so the predicate runs only when the caller enumerates the
                // result, outside this try block, and exceptions it throws are not caught here. If
                // the base overload returned null, Where throws ArgumentNullException at once, and
                // that is caught and logged.
                return (await GetEmployeeList()).Where(Predicate);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetEmployeeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Caps the cached employee list at MaxItem entries.
        /// </summary>
        public static async Task<IEnumerable<Employee>> GetEmployeeList(int MaxItem)
        {
            try
            {
                // Take is deferred and keeps the list order; a MaxItem of zero or less gives an
                // empty sequence, and a value above the count, for example 50 with 20 employees,
                // gives all 20.
                return (await GetEmployeeList()).Take(MaxItem);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetEmployeeList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Loads every classification not marked deleted as a flat ClassficationViewModel list,
        /// sorted by ParentClassPath and then ClassName. The list is cached under the
        /// SystemCacheVariables.ClassificationList key.
        /// </summary>
        public static async Task<IEnumerable<ClassficationViewModel>> GetClassificationList()
        {
            try
            {
                List<ClassficationViewModel> ItemList = new List<ClassficationViewModel>();

                if (SystemCache.GetData("LookUpModel", SystemCacheVariables.ClassificationList) == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // The filter, the ToFlatClassficationViewModel projection and the sort are
                        // all composed into a single query before ToListAsync runs it. The cached
                        // list therefore keeps this order, and Take in the capped overload returns
                        // the first items in it.
                        ItemList = await Context.AssetsClassfications.Where(e => e.IsDeleted == false).ToFlatClassficationViewModel()
                            .OrderBy(e => e.ParentClassPath).ThenBy(e => e.ClassName).ToListAsync();

                        // The key is a SystemCacheVariables constant rather than a string literal,
                        // so other code can refer to this same entry by name.
                        SystemCache.AddData("LookUpModel", SystemCacheVariables.ClassificationList, ItemList);
                    }
                }
                else
                {
                    ItemList = SystemCache.GetData("LookUpModel", SystemCacheVariables.ClassificationList) as List<ClassficationViewModel>;
                }
                return ItemList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetClassificationList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Filters the sorted classification list with the caller's predicate, keeping the
        /// ParentClassPath and ClassName order.
        /// </summary>
        public static async Task<IEnumerable<ClassficationViewModel>> GetClassificationList(Func<ClassficationViewModel, bool> Predicate)
        {
            try
            {
                // As with the employee overload, Where is deferred: the predicate runs when the
                // caller enumerates, and only a null base result is caught here.
                return (await GetClassificationList()).Where(Predicate);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetUserLocationList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// Returns at most MaxItem classifications from the front of the sorted list.
        /// </summary>
        public static async Task<IEnumerable<ClassficationViewModel>> GetClassificationList(int MaxItem)
        {
            try
            {
                // With classifications ordered by ParentClassPath and then ClassName, a MaxItem of
                // 10 yields the first ten in that order, and zero or a negative value yields none.
                return (await GetClassificationList()).Take(MaxItem);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetClassificationList", "AssetInspector.Logic", "System");
                return null;
            }
        }

        /// <summary>
        /// The only synchronous list loader here: it reads every SystemServices row through the
        /// same cache pattern, using the key "SystemServiceList".
        /// </summary>
        public static IEnumerable<SystemService> GetSystemServiceList()
        {
            try
            {
                List<SystemService> ItemList = new List<SystemService>();

                if (SystemCache.GetData("LookUpModel", "SystemServiceList") == null)
                {
                    using (AssetInspectorEntities Context = new AssetInspectorEntities())
                    {
                        // ToList runs the query on the calling thread, so a cache miss blocks the
                        // caller until the rows arrive.
                        ItemList = Context.SystemServices.ToList();
                        SystemCache.AddData("LookUpModel", "SystemServiceList", ItemList);
                    }
                }
                else
                {
                    ItemList = SystemCache.GetData("LookUpModel", "SystemServiceList") as List<SystemService>;
                }

                return ItemList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LookUpModel.GetSystemServiceList", "AssetInspector.Logic", "System");
                return null;
            }
        }
    }
}
