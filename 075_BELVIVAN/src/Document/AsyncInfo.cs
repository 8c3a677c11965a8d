/*
 * Declares the contracts for asynchronous work. IAsyncInfo carries cancel, close, status, error
 * and id. Two generic interfaces extend it with GetResults and settable progress and completion
 * handlers: the action form returns nothing, and the operation form returns a TResult.
 */
using System;

namespace BELVIVAN.Document
{
    public interface IAsyncInfo
    {
        void Cancel();
        void Close();
        AsyncStatus Status { get; }
        Exception ErrorCode { get; }
        uint Id { get; }
    }

    public interface IAsyncActionWithProgress<TProgress> : IAsyncInfo
    {
        void GetResults();
        AsyncActionProgressHandler<TProgress> Progress { get; set; }
        AsyncActionWithProgressCompletedHandler<TProgress> Completed { get; set; }
    }

    public interface IAsyncOperationWithProgress<TResult, TProgress> : IAsyncInfo
    {
        TResult GetResults();
        AsyncOperationProgressHandler<TResult, TProgress> Progress { get; set; }
        AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed { get; set; }
    }
}
