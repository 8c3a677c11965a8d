/*
 * Adds a name to chart objects. The Name setter ignores an unchanged value. Otherwise SetName lets
 * an owner that implements INamedObjectOwner check the change before the new name is stored. The
 * name is read and written through a props table under the key "Name", and Clone builds a copy
 * with CreateSame followed by AssignFrom.
 */
using C1.Win.C1Document;
using System.ComponentModel;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    public abstract class ChartNamedObject : ChartObject, INamedObject
    {
        #region Fields
        private static readonly PropsTable<ChartNamedObject> s_PropsTable = new PropsTable<ChartNamedObject>();

        private string _name;

        #endregion

        #region Serialization
        internal class PropsTable<T> : C1PropsTable<T> where T : ChartNamedObject
        {
            #region Literals
            public const string c_Name = "Name";
            #endregion Literals

            public PropsTable()
            {
                // Reading assigns _name directly, so a loaded name is never passed to the owner's
                // CheckName.
                RegisterProp(c_Name
                    , (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name)
                    , (r, o) => o._name = r.ReadString());
            }
        }

        #endregion

        #region object model
        protected virtual void SetName(string value)
        {
            var owner = Owner as INamedObjectOwner;
            if (owner != null)
            {
                // The check runs before the assignment, so if CheckName throws, the old name is
                // kept; an owner that is not an INamedObjectOwner gets no check at all.
                owner.CheckName(this, _name, value);
            }
            _name = value;
        }

        /// <summary>
        /// Gets the copy of this <see cref="ChartNamedObject"/> object.
        /// </summary>
        /// <returns>The copy of this object.</returns>
        new public ChartNamedObject Clone()
        {
            // Relies on the subclass's CreateSame returning a ChartNamedObject; any other type
            // makes this cast throw.
            var result = (ChartNamedObject)CreateSame();
            result.AssignFrom(this);
            return result;
        }

        [DefaultValue(null)]
        [C1Category("Design")]
        [C1Description("FlexChartNamedObject.Name", "Specifies the name of the object.")]
        [ParenthesizePropertyName(true)]
        [MergableProperty(false)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                SetName(value);
            }
        }
        #endregion
    }
}
