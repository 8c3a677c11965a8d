using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
    /// <summary>
    /// Event argument for <see cref="EnhancedXmlTextReader.ResolveReferenceEvent"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ResolveReferenceEventArgs
    {
        string _refPath;
        object _dest;
        object _ref;
        /// <summary>
        /// Starts as false and only becomes true when Ref is assigned or RefResolved is set.
        /// </summary>
        bool _refResolved;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="refPath"></param>
        public ResolveReferenceEventArgs(object dest, string refPath)
        {
            _dest = dest;
            // Ref is left null here; a handler supplies it later.
            _refPath = refPath;
        }
        
        /// <summary>
        /// Ultimate destination object (the object encountered at the end of the reference path.
        /// </summary>
        public object Dest
        {
            get { return _dest; }
        }

        /// <summary>
        /// Full path to destination object.
        /// </summary>
        public string RefPath
        {
            get { return _refPath; }
        }

        /// <summary>
        /// The referencing object.
        /// </summary>
        public object Ref
        {
            get { return _ref; }
            set
            {
                // Assigning Ref marks the reference as resolved, even when the assigned value is
                // null.
                _ref = value;
                _refResolved = true;
            }
        }

        /// <summary>
        /// Are we able to resolve a reference given the Dest and RefPath?
        /// Default is false.
        /// </summary>
        public bool RefResolved
        {
            get { return _refResolved; }
            // Can be set on its own, so a handler may clear the flag after assigning Ref, or set
            // it without ever assigning Ref.
            set { _refResolved = value; }
        }
    }
}
