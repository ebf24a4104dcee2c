// Stand-in helper for the XNA 4.0 asynchronous calls (StorageDevice.BeginShowSelector,
// BeginOpenContainer, Guide.BeginShowMessageBox): nothing here waits on a person or a device,
// so every such call hands back a result that is already complete.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal class CompletedResult : IAsyncResult
    {
        // What the matching End... call gives back (the container name for BeginOpenContainer).
        public readonly object Value;

        public CompletedResult(object state, object value)
        {
            AsyncState = state;
            Value = value;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
