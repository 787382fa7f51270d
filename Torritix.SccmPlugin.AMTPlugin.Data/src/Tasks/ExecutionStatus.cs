namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Client result codes set when a task is created or re-run (stored as TaskResultCode values).
    /// </summary>
    public static class ExecutionStatus
    {
        public enum ReturnStatus
        {
            PENDING = TaskResultCode.NotRun,
            PASSED = TaskResultCode.Successful
        }
    }
}
