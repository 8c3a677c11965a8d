/*
 * Element types for a tokenized RTF stream: ordinary and specific groups, control words with or
 * without a numeric parameter, plain text, semicolons and line breaks. Each subclass reports its
 * kind through the abstract Type property and gives its own text fragment from ToString. Every
 * element carries a Depth that starts at -1.
 */
using System;

namespace BELVIVAN.Word
{
    internal abstract class RtfElement
    {
        #region Fields
        /// <summary>
        /// Set to -1 by the constructor and kept until the Depth setter assigns a value.
        /// </summary>
        private int _depth;
        #endregion

        #region Constructor
        public RtfElement()
        {
            _depth = -1;
        }
        #endregion

        #region Public properties
        public abstract RtfElementType Type { get; }

        internal int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        #endregion
    }

    #region New line
    /// <summary>
    /// ToString returns Environment.NewLine, so the text depends on the platform it runs on.
    /// </summary>
    internal class RtfNewLineElement : RtfElement
    {
        #region Constructor
        public RtfNewLineElement()
        {
        }
        #endregion

        #region Public properties
        public override RtfElementType Type
        {
            get { return RtfElementType.NewLine; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return Environment.NewLine;
        }
        #endregion
    }
    #endregion

    #region Semicolon
    internal class RtfSemicolonElement : RtfElement
    {
        #region Constructor
        public RtfSemicolonElement()
        {
        }
        #endregion

        #region Public properties
        public override RtfElementType Type
        {
            get { return RtfElementType.Semicolon; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return ";";
        }
        #endregion
    }
    #endregion

    #region Group
    /// <summary>
    /// A brace in the stream. The same object prints { while open and } once Closed is set. It
    /// keeps the position given at construction, which has no setter.
    /// </summary>
    internal class RtfGroupElement : RtfElement
    {
        #region Fields
        private long _position;
        private bool _closed;
        #endregion

        #region Constructor
        public RtfGroupElement(long position)
        {
            _position = position;
            _closed = false;
        }
        #endregion

        #region Public properties
        internal long Position
        {
            get { return _position; }
        }

        internal bool Closed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.OrdinaryGroup; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            if (!_closed) return "{";
            return "}";
        }
        #endregion
    }
    #endregion

    #region Specific group
    /// <summary>
    /// A group opened with the RTF ignorable-destination marker. While open it prints {\*\ with a
    /// trailing backslash ahead of the destination name, and } once Closed is set.
    /// </summary>
    internal class RtfSpecificGroupElement : RtfGroupElement
    {
        #region Constructor
        public RtfSpecificGroupElement(long position)
            : base(position)
        {
        }
        #endregion

        #region Public properties
        public override RtfElementType Type
        {
            get { return RtfElementType.SpecificGroup; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            if (!Closed) return "{\\*\\";
            return "}";
        }
        #endregion
    }
    #endregion

    #region Attribure
    internal abstract class RtfAttributeElement : RtfElement
    {
        #region Constructor
        public RtfAttributeElement()
        {

        }
        #endregion

        #region Public properties
        /// <summary>
        /// Returns the boxed integer for RtfNumberElement and the string for RtfTextElement; a
        /// plain RtfNameElement, or any other subclass, gives null.
        /// </summary>
        public object Value
        {
            get
            {
                if (this is RtfNumberElement) return ((RtfNumberElement)this).Number;
                if (this is RtfTextElement) return ((RtfTextElement)this).Text;
                return null;
            }
        }
        #endregion
    }
    #endregion

    #region Attribure - Text
    /// <summary>
    /// Holds raw text that ToString returns unchanged.
    /// </summary>
    internal class RtfTextElement : RtfAttributeElement
    {
        #region Fields
        private string _value;
        #endregion

        #region Constructor
        public RtfTextElement(string value)
        {
            _value = value;
        }
        #endregion

        #region Public properties
        public string Text
        {
            get { return _value; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.TextAttribute; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return _value;
        }
        #endregion
    }
    #endregion

    #region Attribure - Name
    /// <summary>
    /// A control word with no numeric parameter. ToString returns the bare name with no backslash.
    /// </summary>
    internal class RtfNameElement : RtfAttributeElement
    {
        #region Fields
        private string _name;
        #endregion

        #region Constructor
        public RtfNameElement(string name)
        {
            _name = name;
        }
        #endregion

        #region Public properties
        public string Name
        {
            get { return _name; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.NameAttribure; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return _name;
        }
        #endregion
    }
    #endregion

    #region Attribure - Number
    /// <summary>
    /// A control word with an integer parameter. ToString appends the number directly to the name,
    /// so fs with 24 gives fs24 and li with -5 gives li-5.
    /// </summary>
    internal class RtfNumberElement : RtfNameElement
    {
        #region Fields
        private int _value;
        #endregion

        #region Constructor
        public RtfNumberElement(string name, int value)
            : base(name)
        {
            _value = value;
        }
        #endregion

        #region Public properties
        public int Number
        {
            get { return _value; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.NumberAttribure; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return Name.ToString() + _value.ToString();
        }
        #endregion
    }
    #endregion
}
