namespace AssetInspector.DB
{
    /// <summary>
    /// v_Statistic.StatisticType.
    /// </summary>
    public enum StatisticType
    {
        Asset = 1,
        AssetCount = 2,
        AssetCounted = 3,
        AssetAudit = 4,
        AssetAuditPending = 5
    }

    /// <summary>
    /// State of a tag sent by the mobile sync.
    /// </summary>
    public enum SyncState
    {
        Added,
        Deleted,
        Modified
    }

    /// <summary>
    /// Task status (TempProcess.ProcessStatus, LTProcessState.ProcessStatusValue). The code
    /// also writes 2 when all items of a task are done and 3 when a task is handed back to the
    /// shared list; the task lists leave Pending tasks out.
    /// </summary>
    public static class ProcessStatusEnum
    {
        public const int Pending = 2;
        public const int Holding = 4;
    }

    /// <summary>
    /// Hardware type (LTReaderFunction.HardwareTypeID).
    /// </summary>
    public enum Hardwares
    {
        PassiveReader = 1,
        ActiveReader = 2
    }

    /// <summary>
    /// Decisions on a user task, listed by LookUpModel.GetUserTasksActions. The chosen id goes to
    /// UserTaskViewModel.CurrentAction, which UserTaskModel.TakeDecision compares with
    /// AuthorizeAction.View/Receive/Modify/Tranfare, so the values are the same.
    /// </summary>
    public enum UserTaskActions
    {
        View = 8,
        Receive = 9,
        Modify = 10,
        Tranfare = 11
    }
}
