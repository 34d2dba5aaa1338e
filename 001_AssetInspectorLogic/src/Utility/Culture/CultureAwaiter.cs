/*
 * Awaits a task while carrying the thread culture across the await: OnCompleted records the
 * suspending thread's culture, and GetResult restores it on the resuming thread before rethrowing
 * any task exception. GetAwaiter returns the instance itself, so it can be awaited directly.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Utility.Culture
{
    public class CultureAwaiter : INotifyCompletion
    {
        private readonly TaskAwaiter m_awaiter;
        /// <summary>
        /// Stays null if the task had already completed, because OnCompleted is then skipped and
        /// GetResult leaves the culture unchanged.
        /// </summary>
        private CultureInfo m_culture;

        public CultureAwaiter(Task task)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            this.m_awaiter = task.GetAwaiter();
        }

        public CultureAwaiter GetAwaiter()
        {
            return this;
        }

        public bool IsCompleted
        {
            get
            {
                return this.m_awaiter.IsCompleted;
            }
        }

        public void OnCompleted(Action continuation)
        {
            this.m_culture = Thread.CurrentThread.CurrentCulture;
            this.m_awaiter.OnCompleted(continuation);
        }

        public void GetResult()
        {
            if (this.m_culture != null)
                Thread.CurrentThread.CurrentCulture = this.m_culture;
            this.m_awaiter.GetResult();
        }
    }
}
