/*
 * Lists, opens, claims and acts on temporary processes (tasks) for one user, with each call
 * opening its own entity context. Every query limits tasks to the user's authorized process types
 * and services and excludes the Pending state, and all but the own-task list also admit unclaimed
 * tasks. AuthorizationModel supplies these lists, and ToUserTaskViewModel projects rows using the
 * user's authorized locations. Claiming sets TakenBy and a Holding status and writes a
 * TempProcessLog, while handing over clears TakenBy. Every method catches any exception, records
 * it through Operation and returns null.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static class UserTaskModel
    {
        public static async Task<List<UserTaskViewModel>> GetUserTaskList(int MaxRecord, int UserID, string UserName)
        {
            // A null result means the load failed, which differs from an empty list when nothing
            // matches.
            try { 
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            { 
                // The three authorization lists are fetched first and used inside the query, where
                // Contains checks membership. An empty list excludes every task.
                var AccessUserProcess = AuthorizationModel.GetAuthrizeProcessList(UserID);
                var AccessService = AuthorizationModel.GetAuthrizeServiceList(UserID,AuthorizeAction.Add);
                var AuthrizeLocation = AuthorizationModel.GetAuthrizeLocationList(UserID);
                    string Title = ResCommon.TaskDefualtTitle;

                // Unclaimed tasks and tasks claimed by this user qualify, ordered by newest
                // ProcessDate first and cut to MaxRecord. The await inside the using keeps the
                // context alive until the query completes.
                return await Context.TempProcesses.Where(e =>
                    (!e.TakenBy.HasValue ||  (e.TakenBy.HasValue && e.TakenBy == UserID )) && 
                    AccessUserProcess.Contains(e.ProcessType)
                    && AccessService.Contains(e.LTProcessType.ServiceID.Value)
                    && e.LTProcessState.ProcessStatusValue != ProcessStatusEnum.Pending
                    ).ToUserTaskViewModel(UserID, AuthrizeLocation).OrderByDescending(e => e.ProcessDate)
                   

                    .Take(MaxRecord).ToListAsync();
            }

            }
            catch (Exception ex)
            {
                // Each failure is recorded as a system bug tagged with the class and method name,
                // plus an error transaction for UserName.
                Operation.AddSystemBug(ex, $"{nameof(UserTaskModel)}.{MethodBase.GetCurrentMethod().Name}", "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction($"لم يتم تحميل البيانات بنجاح", UserName, TransactionType.ErrorTyp);
                return null;
            }
        }

        public static async Task<List<UserTaskViewModel>> GetMyTaskList(int MaxRecord, int UserID, string UserName)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    var AccessUserProcess = AuthorizationModel.GetAuthrizeProcessList(UserID);
                    var AccessService = AuthorizationModel.GetAuthrizeServiceList(UserID, AuthorizeAction.Add);
                    var AuthrizeLocation = AuthorizationModel.GetAuthrizeLocationList(UserID);
                    string Title = ResCommon.TaskDefualtTitle;

                    // Unlike the general list, this returns only tasks this user already holds.
                    return await  Context.TempProcesses.Where(e =>
                        e.TakenBy.HasValue && e.TakenBy == UserID &&
                        AccessUserProcess.Contains(e.ProcessType)
                        && AccessService.Contains(e.LTProcessType.ServiceID.Value)
                        && e.LTProcessState.ProcessStatusValue != ProcessStatusEnum.Pending
                        ).ToUserTaskViewModel(UserID, AuthrizeLocation).OrderByDescending(e => e.ProcessDate)
                  

                        .Take(MaxRecord).ToListAsync();
                }

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, $"{nameof(UserTaskModel)}.{MethodBase.GetCurrentMethod().Name}", "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction($"لم يتم تحميل البيانات بنجاح", UserName, TransactionType.ErrorTyp);
                return null;
            }
        }


        public static async Task<UserTaskViewModel> TakeTask(int TaskID, int UserID, string UserName)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    var AccessUserProcess = AuthorizationModel.GetAuthrizeProcessList(UserID);
                    var AccessService = AuthorizationModel.GetAuthrizeServiceList(UserID, AuthorizeAction.Add);
                    var AuthrizeLocation = AuthorizationModel.GetAuthrizeLocationList(UserID);
                    // This lookup has no TakenBy condition, so a task held by someone else is
                    // found here and then rejected below.
                    var Task = await Context.TempProcesses.Where(
                            e =>
                            e.LTProcessState.ProcessStatusValue != ProcessStatusEnum.Pending 
                            && AccessUserProcess.Contains(e.ProcessType)
                            && AccessService.Contains(e.LTProcessType.ServiceID.Value) && 
                            e.TempProcessID == TaskID
                            ).ToUserTaskViewModel(UserID, AuthrizeLocation).SingleOrDefaultAsync();

                    // Null covers three cases: no visible task with this ID, a task held by
                    // another user, or a caught exception. A task this user already holds is
                    // returned unchanged with no new log.
                    if (Task == null || (Task.TakenByID != null && Task.TakenByID != UserID))
                        return null;



                    // The view model cannot be saved, so the entity is loaded again to record the
                    // claim. The returned model was projected before this update and still shows
                    // the unclaimed values.
                    if (Task.TakenByID == null)
                    {
                        var TempProcess = await Context.TempProcesses.Where(e => e.TempProcessID == TaskID).SingleOrDefaultAsync();

                        TempProcess.ProcessStatus = ProcessStatusEnum.Holding;

                        TempProcess.TakenBy = UserID;

                        TempProcessLog TaskLog = new TempProcessLog();


                        TaskLog.ProcessID = Task.ProcessID;
                        TaskLog.ProcessLogDate = DateTime.Now;
                        TaskLog.ProcessStatus = TempProcess.ProcessStatus;
                        TaskLog.ProcessType = Task.ProcessType;
                        // Action 2 is the same code TakeDecision writes for a Receive claim.
                        TaskLog.ProcessUserActionID = 2;
                        TaskLog.UserID = UserID;
                        TaskLog.ForUserID = TempProcess.TakenBy;
                        TaskLog.FinshedQuantity = Task.FinshedItems;

                        Context.TempProcessLogs.Add(TaskLog);

                        // One synchronous save commits the status, the holder and the log entry
                        // together.
                        Context.SaveChanges();
                    }


                    return Task;
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, $"{nameof(UserTaskModel)}.{MethodBase.GetCurrentMethod().Name}", "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction($"لم يتم تحميل البيانات بنجاح", UserName, TransactionType.ErrorTyp);
                return null;
            }
        }


        /// <summary>
        /// Applies Model.CurrentAction to the task with Model.ProcessID, then reloads the task and
        /// returns it as a fresh view model. Returns null when the task is not visible to the user
        /// or an exception occurs.
        /// </summary>
        public static async Task<UserTaskViewModel> TakeDecision(UserTaskViewModel Model, int UserID, string UserName)
        {

            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    var AccessUserProcess = AuthorizationModel.GetAuthrizeProcessList(UserID);
                    var AccessService = AuthorizationModel.GetAuthrizeServiceList(UserID, AuthorizeAction.Add);
                    var AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);

                    // Loads the tracked entity rather than a projection, because its fields are
                    // changed and saved. A task held by another user or in the Pending state is
                    // not found.
                    var Task = await Context.TempProcesses.Where(
                            e => (!e.TakenBy.HasValue || (e.TakenBy.HasValue && e.TakenBy == UserID))
                            && e.LTProcessState.ProcessStatusValue != ProcessStatusEnum.Pending 
                            && AccessUserProcess.Contains(e.ProcessType)
                            && AccessService.Contains(e.LTProcessType.ServiceID.Value)
                            && e.TempProcessID == Model.ProcessID
                            ).SingleOrDefaultAsync();



                    if (Task != null)
                    {
                        // A View action changes nothing and falls through to the reload.
                        if (Model.CurrentAction != AuthorizeAction.View )
                        {
                            // An unclaimed task accepts Receive, which claims it with status
                            // Holding and a log entry, or Modify, which only updates the title.
                            // Any other action saves nothing.
                            if (!(Task.TakenBy.HasValue))
                            {

                                if (Model.CurrentAction == AuthorizeAction.Receive)
                                {
                                    Task.ProcessStatus = ProcessStatusEnum.Holding;
                                    Task.Title = Model.ProcessTitle;

                                    Task.TakenBy = UserID;

                                    TempProcessLog TaskLog = new TempProcessLog();

                                    TaskLog.ProcessID = Task.TempProcessID;
                                    TaskLog.ProcessLogDate = DateTime.Now;
                                    TaskLog.ProcessStatus = Task.ProcessStatus;
                                    TaskLog.ProcessType = Task.ProcessType;
                                    TaskLog.ProcessUserActionID = 2;
                                    TaskLog.UserID = UserID;
                                    TaskLog.ForUserID = Task.TakenBy.Value;
                                    TaskLog.FinshedQuantity = Task.FinshedQuantity;

                                    Context.TempProcessLogs.Add(TaskLog);
                                }
                                else if (Model.CurrentAction == AuthorizeAction.Modify)
                                {
                                    Task.Title = Model.ProcessTitle;
                                }


                                // The success transaction is recorded only when the save wrote at
                                // least one row.
                                if (Context.SaveChanges() > 0)
                                {
                                    Operation.AddSystemTransaction($"تم استلام المعاملة بنجاح", UserName, TransactionType.AddingSucess);
                                }

                            }
                            else
                            {

                                // On a held task only a handover is handled: Tranfare with
                                // Model.TakenByID equal to the user. TakenByID comes from the
                                // caller's model, while the query has already ensured that the
                                // stored holder is this user.
                                if (Model.CurrentAction == AuthorizeAction.Tranfare && (Model.TakenByID == UserID))
                                {
                                    // The log is filled before TakenBy is cleared, since ForUserID
                                    // reads the current holder.
                                    TempProcessLog TaskLog = new TempProcessLog();

                                    TaskLog.ProcessID = Task.TempProcessID;
                                    TaskLog.ProcessLogDate = DateTime.Now;
                                    TaskLog.ProcessStatus = Task.ProcessStatus;
                                    TaskLog.ProcessType = Task.ProcessType;
                                    TaskLog.ProcessUserActionID = 3;
                                    TaskLog.UserID = UserID;
                                    TaskLog.ForUserID = Task.TakenBy.Value;
                                    TaskLog.FinshedQuantity = Task.FinshedQuantity;

                                    Context.TempProcessLogs.Add(TaskLog);




                                    // Clearing TakenBy releases the holder, and the status, log
                                    // and release are saved in one call.
                                    Task.ProcessStatus = 3;
                                    Task.TakenBy = null;

                                    if (Context.SaveChanges() > 0)
                                    {
                                        Operation.AddSystemTransaction($"تم تسليم المعاملة بنجاح", UserName, TransactionType.AddingSucess);
                                    }

                                }
                            }
                        }

                    }
                    else
                    {
                        // Reached when the filter found no task: it is missing, held by another
                        // user, Pending, or outside the user's authorizations.
                        Operation.AddSystemTransaction($"تم سحب المعاملة او لا تملك صلاحية لإستلامها", UserName, TransactionType.NotHaveAuthorize);
                        return null;
                    }


                    // Reloaded without the authorization filters, so the caller gets the saved
                    // state, including a released or unchanged task. The incoming Model is
                    // replaced.
                    var UserTask = await Context.TempProcesses.Where(e => e.TempProcessID == Model.ProcessID)
                        .ToUserTaskViewModel(UserID, AuthrizeLocationList).FirstOrDefaultAsync();

                    Model = UserTask;

                    return Model;

                }


            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, $"{nameof(UserTaskModel)}.{MethodBase.GetCurrentMethod().Name}", "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction($"لم يتم تحميل البيانات بنجاح", UserName, TransactionType.ErrorTyp);
                return null;
            }
        }


        public static async Task<UserTaskViewModel> GetTask(int TaskID, int UserID, string UserName)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    var AccessUserProcess = AuthorizationModel.GetAuthrizeProcessList(UserID);
                    var AccessService = AuthorizationModel.GetAuthrizeServiceList(UserID, AuthorizeAction.Add);
                    var AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);


                    // Uses the same visibility rules as TakeDecision but only reads, so the query
                    // is projected straight to the view model.
                    var task = Context.TempProcesses.Where(
                        e =>
                        (!e.TakenBy.HasValue || (e.TakenBy.HasValue && e.TakenBy == UserID ))
                         && e.LTProcessState.ProcessStatusValue != ProcessStatusEnum.Pending 
                         && AccessUserProcess.Contains(e.ProcessType)
                            && AccessService.Contains(e.LTProcessType.ServiceID.Value)
                            && e.TempProcessID == TaskID
                            ).ToUserTaskViewModel(UserID, AuthrizeLocationList);



                    // SingleOrDefault yields null when no task qualifies. It throws if the ID
                    // matches more than one row, and the catch turns that into null.
                    return await task.SingleOrDefaultAsync();
                }

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, $"{nameof(UserTaskModel)}.{MethodBase.GetCurrentMethod().Name}", "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction($"لم يتم تحميل البيانات بنجاح", UserName, TransactionType.ErrorTyp);
                return null;
            }
        }
    }
}
