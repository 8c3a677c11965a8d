/*
 * Defines argument exceptions with fixed messages for an id that already exists or cannot be
 * found, plus an empty exception type for a non-child container.
 */
using System;

namespace C1.Win.Layout
{
	#region Exceptions

	internal class DuplicateIdException : ArgumentException
	{
		public override string Message
		{
			get
			{
				return "The specified id already exists in the collection.";
			}
		}
	}

	internal class IdNotFoundException : ArgumentException
	{
		public override string Message
		{
			get
			{
				return "The specified id is not found in the collection.";
			}
		}
	}


	internal class NotChildContainerException : Exception
	{
	}

	#endregion
}
