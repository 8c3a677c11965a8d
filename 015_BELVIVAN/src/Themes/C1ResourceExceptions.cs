using System;

namespace BELVIVAN.Themes
{
    /// <summary>
    /// An exception raised when a resources cannot be read.
    /// </summary>
    public class InvalidResourceException : Exception
    {
        /// <summary>
        /// Gets the URI of the resource that cannot be read.
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidResourceException"/> class.
        /// </summary>
        public InvalidResourceException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidResourceException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public InvalidResourceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidResourceException"/> class
        /// with a specified error message and a reference to the inner exception that is the
        /// cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference
        /// if no inner exception is specified.
        /// </param>
        public InvalidResourceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidResourceException"/> class
        /// with a specified error message and URI.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="uri">The URI of the resource that cannot be read.</param>
        public InvalidResourceException(string message, Uri uri)
            : base(message)
        {
            // Uri is set only by the constructors that take one; the others leave it null, so
            // handlers must check it before use. The private setter keeps it fixed after
            // construction.
            Uri = uri;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidResourceException"/> class
        /// with a specified URI and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="uri">The URI of the resource that cannot be read.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference
        /// if no inner exception is specified.
        /// </param>
        public InvalidResourceException(string message, Uri uri, Exception innerException)
            : base(message, innerException)
        {
            // The inner exception is passed to the base, so the underlying cause stays available
            // through InnerException.
            Uri = uri;
        }
    }

    /// <summary>
    /// An exception raised when a resources cannot be found.
    /// </summary>
    public class C1ResourceNotFoundException : Exception
    {
        /// <summary>
        /// Gets the URI of the resource that isn't found.
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ResourceNotFoundException"/> class.
        /// </summary>
        public C1ResourceNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ResourceNotFoundException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public C1ResourceNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ResourceNotFoundException"/> class
        /// with a specified error message and a reference to the inner exception that is the
        /// cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference
        /// if no inner exception is specified.
        /// </param>
        public C1ResourceNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ResourceNotFoundException"/> class
        /// with a specified error message and URI.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="uri">The URI of the resource that cannot be found.</param>
        public C1ResourceNotFoundException(string message, Uri uri)
            : base(message)
        {
            // C1Theme.GetDocument throws this type with a relative Uri made from the manifest
            // resource name, e.g. "BELVIVAN.Themes.Generic.BELVIVAN.Grid.Generic.xaml". When thrown
            // from the C1Theme static constructor, it reaches callers wrapped in a
            // TypeInitializationException, and the type stays unusable for the rest of the
            // process.
            Uri = uri;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ResourceNotFoundException"/> class
        /// with a specified URI and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="uri">The URI of the resource that cannot be found.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference
        /// if no inner exception is specified.
        /// </param>
        public C1ResourceNotFoundException(string message, Uri uri, Exception innerException)
            : base(message, innerException)
        {
            // This type and InvalidResourceException both derive directly from Exception, so a
            // handler for one does not catch the other.
            Uri = uri;
        }
    }
}
