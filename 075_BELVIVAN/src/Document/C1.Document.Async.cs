namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents a method that handles progress events of an asynchronous action.
    /// </summary>
    /// <typeparam name="TProgress">The type of the progress information.</typeparam>
    /// <param name="asyncInfo">The asynchronous action.</param>
    /// <param name="progressInfo">The progress information.</param>
    public delegate void AsyncActionProgressHandler<TProgress>(IAsyncActionWithProgress<TProgress> asyncInfo, TProgress progressInfo);

    /// <summary>
    /// Represents a method that handles the completion of an asynchronous action.
    /// </summary>
    /// <typeparam name="TProgress">The type of the progress information.</typeparam>
    /// <param name="asyncInfo">The asynchronous action.</param>
    /// <param name="asyncStatus">The status of the action.</param>
    public delegate void AsyncActionWithProgressCompletedHandler<TProgress>(IAsyncActionWithProgress<TProgress> asyncInfo, AsyncStatus asyncStatus);

    /// <summary>
    /// Represents a method that handles progress events of an asynchronous operation.
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    /// <typeparam name="TProgress">The type of the progress information.</typeparam>
    /// <param name="asyncInfo">The asynchronous operation.</param>
    /// <param name="progressInfo">The progress information.</param>
    public delegate void AsyncOperationProgressHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, TProgress progressInfo);

    /// <summary>
    /// Represents a method that handles the completion of an asynchronous operation.
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    /// <typeparam name="TProgress">The type of the progress information.</typeparam>
    /// <param name="asyncInfo">The asynchronous operation.</param>
    /// <param name="asyncStatus">The status of the operation.</param>
    public delegate void AsyncOperationWithProgressCompletedHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, AsyncStatus asyncStatus);

    /// <summary>
    /// Specifies the status of an asynchronous action or operation.
    /// </summary>
    public enum AsyncStatus
    {
        /// <summary>
        /// The operation has started.
        /// </summary>
        Started,
        /// <summary>
        /// The operation has completed.
        /// </summary>
        Completed,
        /// <summary>
        /// The operation was canceled.
        /// </summary>
        Canceled,
        /// <summary>
        /// The operation has failed.
        /// </summary>
        Error
    }
}
