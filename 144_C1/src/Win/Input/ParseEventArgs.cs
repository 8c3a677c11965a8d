using System;
using C1.Win.Input.Validation;
using C1.Win.Input.Utils;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="InputBase.Parse"/> event.
    /// </summary>
    public class ParseEventArgs : EventArgs
    {
        private object _value;
        private readonly IParseInfoHolder _holder;

        /// <summary>
        /// Overrides succeeded info of parsing.
        /// </summary>
        public bool Succeeded { get; set; } = true;

        /// <summary>
        /// value is stored without the conversion done by the setter; holder supplies the culture
        /// for later conversions.
        /// </summary>
        internal ParseEventArgs(string text, Type destinationType, object value, ErrorInfo errorInfo, ParseInfo parseInfo, IParseInfoHolder holder)
        {
            Text = text;
            DestinationType = destinationType;
            _value = value;
            ErrorInfo = errorInfo;
            ParseInfo = parseInfo;
            _holder = holder;
        }

        /// <summary>
        /// Gets the text to parse.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the destination type of parsing.
        /// </summary>
        public Type DestinationType { get; }

        /// <summary>
        /// Gets the value of parsing operation.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                // A reference-equal value is ignored. Null and DBNull are stored as DBNull. A
                // value of any other type is converted to DestinationType in the holder's culture,
                // and a failed conversion yields DBNull from ChangeType.
                if (value != _value)
                {
                    if (!Utils.Util.IsObjectDbNull(value))
                    {
                        if (value.GetType().Equals(DestinationType) || DestinationType.Equals(typeof(object)))
                        {
                            _value = value;
                        }
                        else
                        {
                            _value = value.ChangeType(DestinationType, _holder.CultureInfo);
                        }
                    }
                    else
                    {
                        _value = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the error information holder of parsing operation.
        /// </summary>
        public ErrorInfo ErrorInfo { get; }

        /// <summary>
        /// Gets the parsing information holder of parsing.
        /// </summary>
        public ParseInfo ParseInfo { get; }
    }
}
