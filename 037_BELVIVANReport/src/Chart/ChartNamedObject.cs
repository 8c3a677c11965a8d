using BELVIVAN.Document.Serialization;
using BELVIVAN.Document;
using System.ComponentModel;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// Serves as the base class of folder items.
    /// </summary>
    public abstract class ChartNamedObject : ChartObject, INamedObject
    {
        private string _name;

        /// <summary>
        /// Renames the object.
        /// </summary>
        /// <remarks>
        /// The name is checked according to the following rules:
        /// <list type = "number">
        /// <item>The name must be valid. The C# language is used to evaluate validity.</item>
        /// <item>The name cannot be a reserved word of the C# language.</item>
        /// <item>The name must be unique in the parent book.</item>
        /// </list>
        /// Statements of form "using System;" ... etc. are not allowed in this context.
        /// </remarks>
        /// <param name="value">The name being assigned to the object.</param>
        protected virtual void SetName(string value)
        {
            // Without an owner that checks names, any value is accepted, including null or a
            // duplicate.
            var owner = Owner as INamedObjectOwner;
            if (owner != null)
                owner.CheckName(this, _name, value);
            _name = value;
        }

        #region Clone

        /// <summary>
        /// Creates a copy of this object and all borrowed contents.
        /// </summary>
        /// <returns>A clone object.</returns>
        public ChartNamedObject Clone()
        {
            // CreateSame returns an empty object of the same type, and AssignFrom then copies the
            // values.
            var clone = (ChartNamedObject)(object)CreateSame();
            clone.AssignFrom(this);
            return clone;
        }
        #endregion

        #region Name

        /// <summary>
        /// Gets or sets the name of this object.
        /// </summary>
        /// <remarks>
        /// The object name affects the script name used after calculation.
        /// For example, if a dataset is named ds0, then the script name is
        /// DataSources.ds0. Calculation errors may occur after name changes.
        /// </remarks>
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // An unchanged name skips SetName, so the owner's check does not flag the object
                // as a duplicate of itself.
                if (_name == value)
                    return;
                SetName(value);
            }
        }
        #endregion

        #region Serialization
        private static readonly PropsTable<ChartNamedObject> s_PropsTable = new PropsTable<ChartNamedObject>();
        internal class PropsTable<T> : C1PropsTable<T> where T : ChartNamedObject
        {
            public const string c_Name = "Name";

            public PropsTable()
            {
                // Reading assigns the field directly and skips the name checks; writing skips a
                // null or empty name.
                RegisterProp(ChartNamedObject.PropsTable<T>.c_Name, (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name), (r, o) => o._name = r.ReadString());
            }
        }
        #endregion
    }
}
