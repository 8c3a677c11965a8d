/*
 * Groups four string lists (functions, fields, constants and operators), each with its own on/off
 * flag, plus two flags for string and integer literals. The lists are created once and filled by
 * callers in place.
 */
using System.Collections.Generic;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// A string list with a flag; a new list starts empty and enabled.
    /// </summary>
    internal class SyntaxList
    {
        private List<string> _list;
        private bool _enabled;

        public SyntaxList()
        {
            _list = new List<string>();
            _enabled = true;
        }

        /// <summary>
        /// Returns the live list, so callers add and remove entries directly; there is no setter.
        /// </summary>
        public List<string> Items
        {
            get
            {
                return _list;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }
    }

    /// <summary>
    /// All four lists are created in the constructor and cannot be replaced, so they are never
    /// null.
    /// </summary>
    internal class SyntaxSettings
    {
        private SyntaxList _functions;
        private SyntaxList _fields;
        private SyntaxList _constants;
        private SyntaxList _operators;
        /// <summary>
        /// Unlike the lists, these two flags start false, since the constructor leaves them at
        /// their default.
        /// </summary>
        private bool _enableStrings;
        private bool _enableIntegers;

        public SyntaxSettings()
        {
            _functions = new SyntaxList();
            _fields = new SyntaxList();
            _constants = new SyntaxList();
            _operators = new SyntaxList();
        }

        public SyntaxList Functions
        {
            get
            {
                return _functions;
            }
        }

        public SyntaxList Fields
        {
            get
            {
                return _fields;
            }
        }

        public SyntaxList Constants
        {
            get
            {
                return _constants;
            }
        }

        public SyntaxList Operators
        {
            get
            {
                return _operators;
            }
        }

        public bool EnableIntegers
        {
            get
            {
                return _enableIntegers;
            }
            set
            {
                _enableIntegers = value;
            }
        }

        public bool EnableStrings
        {
            get
            {
                return _enableStrings;
            }
            set
            {
                _enableStrings = value;
            }
        }
    }
}
