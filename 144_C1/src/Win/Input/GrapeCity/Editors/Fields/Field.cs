using System;
using System.ComponentModel;

namespace C1.Win.Input.GrapeCity.Editors.Fields
{
    /// <summary>
    /// <para>Represents a Field.</para>
    /// </summary>
    public abstract class Field
    {
        private string _name = string.Empty;

        public Field()
        {
        }

        /// <summary>
        /// <para>Gets or sets the name of the field.</para>
        /// </summary>
        [DefaultValue("")]
        public string Name
        {
            get
            { 
                return _name;
            }
            // Null throws ArgumentNullException; an empty string is allowed and is the default.
            set
            { 
                if (value == null)
                    throw new ArgumentNullException("value");

                _name = value;
            }
        }
    }
}
