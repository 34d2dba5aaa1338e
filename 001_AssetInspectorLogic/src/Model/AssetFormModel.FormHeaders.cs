using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {
        public static AssetForm MaintenanceAssetForm(AssetInspectorEntities Context, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState, ProcessTypeID MaintainAsset,
            AssetMaintenanceFormViewModel TempAssetMaintenanceForm, string Url, int? TempProcessID)
        {
            // The code is the next FormID, padded to eight digits: with a highest FormID of 41 the
            // code is "00000042"; with no forms it is "00000001". Two callers reading the same
            // maximum before either saves get the same code.
            int intFormCode = 1;
            // Max over an empty table fails in Entity Framework because the result cannot be null,
            // so the count check keeps the first form at 1.
            if (Context.AssetForms.Count() > 0)
            {
                intFormCode = Context.AssetForms.Max(e => e.FormID) + 1;
            }
            string str = "";

            if (TempAssetMaintenanceForm.SupervisorID != null)
            {
                str = " للمشرف :" + TempAssetMaintenanceForm.SupervisorName;
            }

            AssetForm newAssetForm = new AssetForm()
            {
                FormCode = intFormCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)ProcessTypeID.Maintenance,
                FormTitle = TempAssetMaintenanceForm.FormTitle == "" || TempAssetMaintenanceForm.FormTitle == null ? "نموذج صيانة أصول" + str : TempAssetMaintenanceForm.FormTitle,
                FormDate = TempAssetMaintenanceForm.FormDate,
                FormAssetCount = TempAssetMaintenanceForm.AssetCount,

                NewEmployeeID = TempAssetMaintenanceForm.OldSupervisorID == null ? null : TempAssetMaintenanceForm.OldSupervisorID,
                NewEmployeeDepartmentID = TempAssetMaintenanceForm.OldDepSupervisorID == null ? null : TempAssetMaintenanceForm.OldDepSupervisorID,
                FormRefrenceNo = TempAssetMaintenanceForm.RefrenceNo,

                FormSigns = string.Join(",", TempAssetMaintenanceForm.SignsIDs),
                TempProcessID = TempProcessID,
                FormReportURL = @"Reports/AssetMaintenanceReportFile",
                FormProcessedByUserID = _FormProcessState == FormProcessState.New || _FormProcessState == FormProcessState.Temp ? Context.UserAccounts.Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null,
            };

            // The value returned by AddSystemTransaction is read with .Value, so an empty result
            // throws and the form is never returned.
            newAssetForm.AddTransactionID = Operation.AddSystemTransaction(Context, " - تم إضافة نموذج جديد إلي الصيانة بتاريخ " + DateTime.Now.ToShortDateString(), UserName, TransactionType.Add).Value;

            // The maintenance and container variants neither add nor save the form; the caller
            // must add it to the context and save it.
            return newAssetForm;
        }

        public static AssetForm BoxAssetForm(AssetInspectorEntities Context, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState, ProcessTypeID BoxTransaction, BoxTransactionViewModel TempAssetBoxForm, string Url)
        {
            int intFormCode = 1;
            if (Context.AssetForms.Count() > 0)
            {
                intFormCode = Context.AssetForms.Max(e => e.FormID) + 1;
            }

            string emp = "";
            if (TempAssetBoxForm.OldEmployeeID != null)
            {
                emp = " للمتعهد :" + TempAssetBoxForm.OldEmployeeID;
            }

            // Container movement type 1 is titled as outgoing, and every other value is titled as
            // incoming.
            string add = TempAssetBoxForm.BoxTransactionTypeID == 1 ? " صادر " : " وارد ";

            AssetForm newAssetForm = new AssetForm()
            {
                FormCode = intFormCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)BoxTransaction,
                FormAssetCount = 1,
                FormTitle = TempAssetBoxForm.FormTitle == "" || TempAssetBoxForm.FormTitle == null ? "نموذج حركة " + add + " للحاويات " + emp : TempAssetBoxForm.FormTitle,
                FormDate = TempAssetBoxForm.FormDate,

                NewEmployeeID = TempAssetBoxForm.OldEmployeeID == null ? null : TempAssetBoxForm.OldEmployeeID,
                NewEmployeeDepartmentID = TempAssetBoxForm.OldEmployeeID == null ? null : TempAssetBoxForm.OldGurdianshipDepID,
                FormRefrenceNo = TempAssetBoxForm.RefrenceNo,

                FormSigns = string.Join(",", TempAssetBoxForm.SignsIDs),
                FormReportURL = Url,
                FormProcessedByUserID = _FormProcessState == FormProcessState.New ||
                                        _FormProcessState == FormProcessState.Temp ? Context.UserAccounts.
                                        Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null
            };


            newAssetForm.AddTransactionID = Operation.
                AddSystemTransaction(Context, " تم إضافة نموذج جديد إلي عمليات على الحاويات ",
                UserName, TransactionType.Add).Value;

            return newAssetForm;
        }

        public static AssetForm CreateAssetForm(AssetInspectorEntities Context, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType, AssetEditFormViewModel _AssetEditFormViewModel, string Title, string URL, int? TempProcessID)
        {
            int intFormCode = 1;
            if (Context.AssetForms.Count() > 0)
            {
                intFormCode = Context.AssetForms.Max(e => e.FormID) + 1;
            }

            AssetForm newAssetForm = new AssetForm()
            {
                FormCode = intFormCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormRefrenceNo = _AssetEditFormViewModel.RefrenceNo,
                FormTitle = _AssetEditFormViewModel.FormTitle == "" || _AssetEditFormViewModel.FormTitle == null ? Title : _AssetEditFormViewModel.FormTitle,
                FormDate = _AssetEditFormViewModel.FormDate,
                FormAssetCount = _AssetEditFormViewModel.AssetCount,
                OldEmployeeID = _AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID,
                OldEmployeeDepartmentID = _AssetEditFormViewModel.OldGurdianshipDepID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID,
                NewEmployeeID = _AssetEditFormViewModel.NewGurdianshipID == null ? (_AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID) : _AssetEditFormViewModel.NewGurdianshipID,
                NewEmployeeDepartmentID = _AssetEditFormViewModel.NewGurdianshipDepID == null ? (_AssetEditFormViewModel.OldGurdianshipDepID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID) : _AssetEditFormViewModel.NewGurdianshipDepID,
                RequestProcessLocationID = _AssetEditFormViewModel.LocationID == 0 ? (int?)null : _AssetEditFormViewModel.LocationID,

                FormSigns = _AssetEditFormViewModel.SignsIDs != null ? string.Join(",", _AssetEditFormViewModel.SignsIDs) : "",
                TempProcessID = TempProcessID,
                FormReportURL = URL,
                Notes = _AssetEditFormViewModel.Notes,
                FormProcessedByUserID = _FormProcessState == FormProcessState.New || _FormProcessState == FormProcessState.Temp ? Context.UserAccounts.
                    Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null,
            };

            // The audit text uses the Title argument even when the user supplied a custom form
            // title.
            newAssetForm.AddTransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + Title, UserName, TransactionType.Add).Value;

            var form = newAssetForm;
            form = Context.AssetForms.Add(form);
            Context.SaveChanges();
            // The log entry is built from the saved form, so the first SaveChanges must run before
            // it so that FormID and other store-generated values are set in the log.
            Context.AssetFormLogs.Add(form.ToAssetLog());
            Context.SaveChanges();
            return form;
        }

        public async static Task<AssetForm> CreateAssetForm(AssetInspectorEntities Context, int UserID, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType, AssetEditFormViewModel _AssetEditFormViewModel, string Title, string URL, int? TempProcessID)
        {
            // The count runs synchronously and only the maximum is awaited; the code follows the
            // same rule as the other variants.
            int intFormCode = 1;
            if (Context.AssetForms.Count() > 0)
            {
                intFormCode = (await Context.AssetForms.MaxAsync(e => e.FormID)) + 1;
            }

            AssetForm newAssetForm = new AssetForm()
            {
                FormCode = intFormCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormRefrenceNo = _AssetEditFormViewModel.RefrenceNo,
                FormTitle = _AssetEditFormViewModel.FormTitle == "" || _AssetEditFormViewModel.FormTitle == null ? Title : _AssetEditFormViewModel.FormTitle,
                FormDate = _AssetEditFormViewModel.FormDate,
                FormAssetCount = _AssetEditFormViewModel.AssetCount,
                OldEmployeeID = _AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID,
                OldEmployeeDepartmentID = _AssetEditFormViewModel.OldGurdianshipDepID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID,
                NewEmployeeID = _AssetEditFormViewModel.NewGurdianshipID == null ? (_AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID) : _AssetEditFormViewModel.NewGurdianshipID,
                NewEmployeeDepartmentID = _AssetEditFormViewModel.NewGurdianshipDepID == null ? (_AssetEditFormViewModel.OldGurdianshipDepID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID) : _AssetEditFormViewModel.NewGurdianshipDepID,
                RequestProcessLocationID = _AssetEditFormViewModel.LocationID == 0 ? (int?)null : _AssetEditFormViewModel.LocationID,

                FormSigns = _AssetEditFormViewModel.SignsIDs != null ? string.Join(",", _AssetEditFormViewModel.SignsIDs) : "",
                TempProcessID = TempProcessID,
                FormReportURL = URL,
                Notes = _AssetEditFormViewModel.Notes,
                FormProcessedByUserID = _FormProcessState == FormProcessState.New || _FormProcessState == FormProcessState.Temp ? UserID : (int?)null,
            };

            // Unlike the other variants, the system transaction is attached as a navigation
            // property and not saved here; it is inserted only when the caller adds this form to
            // the context and calls SaveChanges. This method saves neither the form nor a log
            // entry.
            newAssetForm.AddSystemTransaction = Context.SystemTransactions.Add(Operation.AddSystemTransactionInFly("تم إضافة " + Title, UserID, UserName, TransactionType.Add));

            return newAssetForm;
        }

        public static AssetForm CreateAssetForm(System.Transactions.DependentTransaction dependentTransaction, AssetInspectorEntities Context, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType, AssetAlarmRoleViewModel _AssetAlarmRoleViewModel, string Title, string URL, int? TempProcessID)
        {
            // The scope joins the caller's dependent transaction, so both saves below commit or
            // roll back with it; without Complete the dependent transaction is not finished and
            // the whole transaction aborts. Async flow is enabled so the ambient transaction
            // follows awaits.
            using (System.Transactions.TransactionScope ts1 = new System.Transactions.TransactionScope(dependentTransaction, TimeSpan.FromMinutes(10), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            {
                int intFormCode = 1;
                if (Context.AssetForms.Count() > 0)
                {
                    intFormCode = Context.AssetForms.Max(e => e.FormID) + 1;
                }

                var newAssetForm_ = new AssetForm()
                {
                    FormCode = intFormCode.ToString().PadLeft(8, '0'),
                    FormProcessReasonID = _AssetProcessedReason,
                    FormProcessStateID = (int)_FormProcessState,
                    FormProcessTypeID = (int)_FormProcessType,
                    FormTitle = _AssetAlarmRoleViewModel.FormTitle == "" || _AssetAlarmRoleViewModel.FormTitle == null ? Title : _AssetAlarmRoleViewModel.FormTitle,
                    FormDate = _AssetAlarmRoleViewModel.FormDate,
                    FormAssetCount = _AssetAlarmRoleViewModel.AssetCount,
                    OldEmployeeID = _AssetAlarmRoleViewModel.OldEmployeeID == null ? null : _AssetAlarmRoleViewModel.OldEmployeeID,
                    OldEmployeeDepartmentID = _AssetAlarmRoleViewModel.OldGurdianshipDepID == null ? null : _AssetAlarmRoleViewModel.OldGurdianshipDepID,
                    FormRefrenceNo = _AssetAlarmRoleViewModel.FormCode,
                    FormSigns = _AssetAlarmRoleViewModel.SignsIDs != null ? string.Join(",", _AssetAlarmRoleViewModel.SignsIDs) : "",
                    TempProcessID = TempProcessID,
                    FormReportURL = URL,
                    Notes = "",
                    FormProcessedByUserID = _FormProcessState == FormProcessState.New ||
                                            _FormProcessState == FormProcessState.Temp ? Context.UserAccounts.
                                            Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null
                };

                newAssetForm_.AddTransactionID = Operation.
                    AddSystemTransaction(Context, "تم إضافة " + Title,
                    UserName, TransactionType.Add).Value;

                var form = newAssetForm_;
                form = Context.AssetForms.Add(form);
                Context.SaveChanges();
                // The first save must come first so the log is built from a form whose FormID is
                // already filled in by the store.
                Context.AssetFormLogs.Add(form.ToAssetLog());
                Context.SaveChanges();

                ts1.Complete();

                // The return happens after Complete, so disposing the scope on the way out commits
                // this part of the work.
                return form;
            }
        }
        public static AssetForm CreateAssetForm(AssetInspectorEntities Context, string UserName, int _AssetProcessedReason, FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType, AssetAlarmRoleViewModel _AssetAlarmRoleViewModel, string Title, string URL, int? TempProcessID)
        {
            int intFormCode = 1;
            if (Context.AssetForms.Count() > 0)
            {
                intFormCode = Context.AssetForms.Max(e => e.FormID) + 1;
            }
            AssetForm newAssetForm = new AssetForm()
            {
                FormCode = intFormCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormTitle = _AssetAlarmRoleViewModel.FormTitle == "" || _AssetAlarmRoleViewModel.FormTitle == null ? Title : _AssetAlarmRoleViewModel.FormTitle,
                FormDate = _AssetAlarmRoleViewModel.FormDate,
                FormAssetCount = _AssetAlarmRoleViewModel.AssetCount,

                OldEmployeeID = _AssetAlarmRoleViewModel.OldEmployeeID == null ? null : _AssetAlarmRoleViewModel.OldEmployeeID,
                OldEmployeeDepartmentID = _AssetAlarmRoleViewModel.OldGurdianshipDepID == null ? null : _AssetAlarmRoleViewModel.OldGurdianshipDepID,
                FormRefrenceNo = _AssetAlarmRoleViewModel.FormCode,

                FormSigns = _AssetAlarmRoleViewModel.SignsIDs != null ? string.Join(",", _AssetAlarmRoleViewModel.SignsIDs) : "",
                TempProcessID = TempProcessID,
                FormReportURL = URL,
                Notes = "",
                FormProcessedByUserID = _FormProcessState == FormProcessState.New ||
                                        _FormProcessState == FormProcessState.Temp ? Context.UserAccounts.
                                        Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null
            };

            newAssetForm.AddTransactionID = Operation.
                AddSystemTransaction(Context, "تم إضافة " + Title,
                UserName, TransactionType.Add).Value;

            var form = newAssetForm;
            form = Context.AssetForms.Add(form);
            Context.SaveChanges();
            // The form is saved before the log is built so the log copies the store-generated
            // FormID.
            Context.AssetFormLogs.Add(form.ToAssetLog());
            Context.SaveChanges();

            return form;
        }
    }
}
