// Stand-in for the Windows Runtime's Windows.Foundation asynchronous operations, which do not
// exist under Mono: only what PackageHelper uses.
using System;

namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3,
    }

    public delegate void AsyncOperationWithProgressCompletedHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, AsyncStatus asyncStatus);

    public interface IAsyncOperationWithProgress<TResult, TProgress>
    {
        /// <summary>
        /// Called when the operation ends; set after it ended, it is called at once.
        /// </summary>
        AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed { get; set; }

        AsyncStatus Status { get; }

        Exception ErrorCode { get; }

        /// <summary>
        /// Throws the error when the operation ended in Error.
        /// </summary>
        TResult GetResults();
    }
}

namespace Windows.Foundation.Collections
{
    // PackageHelper imports this namespace; the real one holds the Windows Runtime collections,
    // which the stand-in projects as IEnumerable.
    internal static class NamespaceMarker
    {
    }
}
