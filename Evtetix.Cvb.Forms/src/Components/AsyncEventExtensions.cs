using System;
using System.Linq;
using System.Threading.Tasks;

namespace Evtetix.Cvb.Forms.Components
{
    static class AsyncEventExtensions
    {
        /// <summary>
        /// Select is lazy, so each handler is started only after the previous handler's task has
        /// completed. The tasks are awaited, not waited on, so a handler that resumes on the
        /// calling thread's context can do so.
        /// </summary>
        public static async void InvokeAsync<T>(this Func<object, T, Task> handler, object source, T args) where T : EventArgs
        {
            if (handler == null) return;
            var t = handler.GetInvocationList().Cast<Func<object, T, Task>>().Select(invoker => invoker(source, args));
            foreach (var task in t)
                await task;
        }
    }
}
