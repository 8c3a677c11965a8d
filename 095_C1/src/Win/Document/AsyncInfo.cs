using System;

namespace C1.Win.Document
{
	/// <summary>
	/// Specifies the status of an asynchronous operation.
	/// </summary>
	public enum AsyncStatus
	{
		/// <summary>
		/// The operation has started.
		/// </summary>
		Started = 0,
		/// <summary>
		/// The operation has completed.
		/// </summary>
		Completed = 1,
		/// <summary>
		/// The operation was canceled.
		/// </summary>
		Canceled = 2,
		/// <summary>
		/// The operation has failed.
		/// </summary>
		Error = 3,
	}

	/// <summary>
	/// Represents the method that handles progress of an asynchronous action.
	/// </summary>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	/// <param name="asyncInfo">The asynchronous action.</param>
	/// <param name="progressInfo">The progress information.</param>
	public delegate void AsyncActionProgressHandler<TProgress>(IAsyncActionWithProgress<TProgress> asyncInfo, TProgress progressInfo);

	/// <summary>
	/// Represents the method that handles completion of an asynchronous action.
	/// </summary>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	/// <param name="asyncInfo">The asynchronous action.</param>
	/// <param name="asyncStatus">The status of the action.</param>
	public delegate void AsyncActionWithProgressCompletedHandler<TProgress>(IAsyncActionWithProgress<TProgress> asyncInfo, AsyncStatus asyncStatus);

	/// <summary>
	/// Represents the method that handles progress of an asynchronous operation.
	/// </summary>
	/// <typeparam name="TResult">The type of the result.</typeparam>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	/// <param name="asyncInfo">The asynchronous operation.</param>
	/// <param name="progressInfo">The progress information.</param>
	public delegate void AsyncOperationProgressHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, TProgress progressInfo);

	/// <summary>
	/// Represents the method that handles completion of an asynchronous operation.
	/// </summary>
	/// <typeparam name="TResult">The type of the result.</typeparam>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	/// <param name="asyncInfo">The asynchronous operation.</param>
	/// <param name="asyncStatus">The status of the operation.</param>
	public delegate void AsyncOperationWithProgressCompletedHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, AsyncStatus asyncStatus);

	/// <summary>
	/// Provides information about an asynchronous operation.
	/// </summary>
	public interface IAsyncInfo
	{
		/// <summary>
		/// Cancels the operation.
		/// </summary>
		void Cancel();

		/// <summary>
		/// Closes the operation.
		/// </summary>
		void Close();

		/// <summary>
		/// Gets the status of the operation.
		/// </summary>
		AsyncStatus Status { get; }

		/// <summary>
		/// Gets the error of the operation.
		/// </summary>
		Exception ErrorCode { get; }

		/// <summary>
		/// Gets the identifier of the operation.
		/// </summary>
		uint Id { get; }
	}

	/// <summary>
	/// Represents an asynchronous action that reports progress.
	/// </summary>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	public interface IAsyncActionWithProgress<TProgress> : IAsyncInfo
	{
		/// <summary>
		/// Gets the results of the action.
		/// </summary>
		void GetResults();

		/// <summary>
		/// Gets or sets the progress handler.
		/// </summary>
		AsyncActionProgressHandler<TProgress> Progress { get; set; }

		/// <summary>
		/// Gets or sets the completion handler.
		/// </summary>
		AsyncActionWithProgressCompletedHandler<TProgress> Completed { get; set; }
	}

	/// <summary>
	/// Represents an asynchronous operation that returns a result and reports progress.
	/// </summary>
	/// <typeparam name="TResult">The type of the result.</typeparam>
	/// <typeparam name="TProgress">The type of the progress information.</typeparam>
	public interface IAsyncOperationWithProgress<TResult, TProgress> : IAsyncInfo
	{
		/// <summary>
		/// Gets the results of the operation.
		/// </summary>
		/// <returns>The result.</returns>
		TResult GetResults();

		/// <summary>
		/// Gets or sets the progress handler.
		/// </summary>
		AsyncOperationProgressHandler<TResult, TProgress> Progress { get; set; }

		/// <summary>
		/// Gets or sets the completion handler.
		/// </summary>
		AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed { get; set; }
	}
}
