// Stand-in for the IAsyncResult objects that XNA 4.0's Guide (Microsoft.Xna.Framework.GamerServices) and StorageDevice
// (Microsoft.Xna.Framework.Storage) hand out; MonoGame has neither namespace. It carries what the matching End... call returns.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal class StandInAsyncResult : IAsyncResult
    {
        private AsyncCallback callback_Completed;
        private ManualResetEvent event_Done = new ManualResetEvent(false);

        public StandInAsyncResult(AsyncCallback callback, object state)
        {
            callback_Completed = callback;
            AsyncState = state;
        }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return event_Done; } }
        public bool CompletedSynchronously { get; private set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        ///   What the End... call answers
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        ///   Finishes the operation with its value, then calls the caller's callback (if it gave one)
        /// </summary>
        public void Complete(object value, bool synchronously)
        {
            Value = value;
            CompletedSynchronously = synchronously;
            IsCompleted = true;
            event_Done.Set();

            if (callback_Completed != null)
                callback_Completed(this);
        }
    }
}
