/*
 * Holds a logged error's message, stack trace, class, project and section together with its
 * BugDate; SystemBugID is the key by the naming convention.
 */
using System;

namespace AssetInspector.DB
{
    /// <summary>
    /// One logged error, written by Operation.AddSystemBug.
    /// </summary>
    public class SystemBug
    {
        public int SystemBugID { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string ClassName { get; set; }
        public string ProjectName { get; set; }
        public string Section { get; set; }
        public DateTime BugDate { get; set; }
    }
}
