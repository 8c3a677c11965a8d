/*
 * Holds what a hyperlink in a document needs: the target it leads to, the text shown while it is
 * pointed at, a free-form tag and an internal state that starts as Normal. The constructors fill
 * in as many of the first three fields as they are given and leave the rest null. AssignFrom
 * copies all four fields, internal state included, and Clone builds an empty instance and runs
 * AssignFrom on it, so both routes produce the same field values.
 */
using Serialization = C1.Win.Document.Serialization;
using C1.Win.Document.Serialization;
using C1.Win.Document.UI;


namespace C1.Win.Document
{
    /// <summary>
    /// Represents a hyperlink in a document.
    /// </summary>
    public class C1Hyperlink
    {
        /// <summary>
        /// Initial value of the internal state for every new hyperlink; the constructors never
        /// change it, so only the State setter or AssignFrom moves it away from Normal.
        /// </summary>
        internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

        private string _statusText;
        private C1LinkTargetBase _linkTarget;
        private object _tag;
        private C1HyperlinkStateEnum _state = c_DefState;

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink"/> class.
        /// </summary>
        public C1Hyperlink()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink"/> class.
        /// </summary>
        /// <param name="linkTarget">The target of the specified hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink"/> class.
        /// </summary>
        /// <param name="linkTarget">The target of the specified hyperlink.</param>
        /// <param name="statusText">The status bar text corresponding to the specified hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink"/> class.
        /// </summary>
        /// <param name="linkTarget">The target of the specified hyperlink.</param>
        /// <param name="statusText">The status bar text corresponding to the specified hyperlink.</param>
        /// <param name="tag">An object that contains additional information about the specified hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
            _tag = tag;
        }

        /// <summary>
        /// Copies the state of the specified hyperlink to the current one.
        /// </summary>
        /// <param name="source">The hyperlink whose state is being copied.</param>
        public void AssignFrom(C1Hyperlink source)
        {
            // Each field is assigned directly, so the link target and tag objects end up shared by
            // both hyperlinks rather than duplicated; a null source throws NullReferenceException
            // on this first read.
            _statusText = source._statusText;
            _linkTarget = source._linkTarget;
            _tag = source._tag;
            _state = source._state;
        }

        /// <summary>
        /// Creates a new hyperlink object that is a deep copy of the current <see cref="C1Hyperlink"/> object.
        /// </summary>
        /// <returns>A clone of this <see cref="C1Hyperlink"/>.</returns>
        public C1Hyperlink Clone()
        {
            // The parameterless constructor is enough here because AssignFrom overwrites every
            // field, state included.
            C1Hyperlink clone = new C1Hyperlink();
            clone.AssignFrom(this);
            return clone;
        }

        /// <summary>
        /// Gets the status bar text corresponding to the specified hyperlink.
        /// </summary>
        public string StatusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }

        /// <summary>
        /// Gets or sets the link target associated with this hyperlink.
        /// </summary>
        public C1LinkTargetBase LinkTarget
        {
            // Null is accepted; nothing in this class requires a hyperlink to have a target.
            get { return _linkTarget; }
            set { _linkTarget = value; }
        }

        /// <summary>
        /// Gets or sets an object that contains additional information about the specified hyperlink.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Internal, so only code in this assembly changes the state; AssignFrom and Clone carry it
        /// along with the public fields.
        /// </summary>
        internal C1HyperlinkStateEnum State
        {
            get { return _state; }
            set { _state = value; }
        }
    }
}
