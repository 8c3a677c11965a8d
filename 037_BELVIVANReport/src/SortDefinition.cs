using System.ComponentModel;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    public class SortDefinition : BELVIVAN.Document.IOwnedObject, BELVIVAN.Document.ICloneableObject, BELVIVAN.Document.Serialization.IC1Serializable, IScriptContextProvider
    {
        #region ** fields

        /// <summary>
        /// Default used to skip writing Direction when it equals Ascending.
        /// </summary>
        internal const SortDirection c_DefDirection = SortDirection.Ascending;

        SortDefinitionCollection _owner;
        ScriptStringValue _expression;
        ScriptEnumValue<SortDirection> _direction;

        #endregion ** fields

        #region ** ctor
        /// <summary>
        /// Initializes an instance of SortDefinition.
        /// </summary>
        public SortDefinition()
        {
            // Both values get this object as owner so changes are reported back through
            // IScriptContextProvider.OnChanged.
            _expression = new ScriptStringValue() { Owner = this };
            _direction = new ScriptEnumValue<SortDirection>() { Owner = this, Value = SortDirection.Ascending };
        }

        /// <summary>
        /// Initializes an instance of the SortDefinition with the specified
        /// <paramref name="expression"/> and <paramref name="direction"/> parameters.
        /// </summary>
        /// <param name="expression">The expression to sort.</param>
        /// <param name="direction"><see cref="SortDirection"/> enumeration constant.</param>
        public SortDefinition(string expression, SortDirection direction)
            : this()
        {
            _expression.Value = expression;
            _direction.Value = direction;
        }

        #endregion ** ctor

        #region ** implementation

        /// <summary>
        /// Called when expression or direction properties are changed.
        /// </summary>
        void OnPropertyChanged()
        {
            // A definition not yet in a collection attached to a report raises no change
            // notification.
            FlexReport rep = ParentReport;
            if (rep != null)
                rep.OnReportDefinitionChanged();
        }

        internal void AfterRender()
        {
            _expression.Deinit();
            _direction.Deinit();
        }

        internal void BeforeRender()
        {
            // Values are reset and their cached state dropped before a render so each run
            // evaluates expressions afresh.
            _expression.ResetValue();
            _direction.ResetValue();

            _expression.Deinit();
            _direction.Deinit();
        }

        /// <summary>
        /// Assigns properties of this object from the passed <paramref name="source"/> one.
        /// </summary>
        /// <param name="source">Source <see cref="SortDefinition"/> object to copy attributes from.</param>
        public void AssignFrom(SortDefinition source)
        {
            // Copies values only; the owner is not copied, so the target keeps its own collection.
            _expression.AssignFrom(source._expression);
            _direction.AssignFrom(source._direction);
        }

        #endregion ** implementation

        #region ** props
        /// <summary>
        /// Gets <see cref="FlexReport"/> control to which this object belongs.
        /// </summary>
        [Browsable(false)]
        public FlexReport ParentReport
        {
            get { return (Owner != null) ? Owner.Report : null; }
        }

        /// <summary>
        /// Gets <see cref="SortDefinitionCollection"/> collection to which this object belongs.
        /// </summary>
        [Browsable(false)]
        public SortDefinitionCollection Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets or sets expression for sorting by string.
        /// </summary>
        public ScriptStringValue Expression
        {
            get { return _expression; }
            set
            {
                // SetProp returns true only on an actual change, which avoids needless
                // report-changed notifications.
                if (_expression.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets sorting direction. <see cref="SortDirection"/> enumeration constant.
        /// </summary>
        public ScriptEnumValue<SortDirection> Direction
        {
            get { return _direction; }
            set
            {
                if (_direction.SetProp(value))
                    OnPropertyChanged();
            }
        }        

        #endregion ** props

        #region IOwnedObject interface
        /// <summary>
        /// Set by the owning collection when the definition is added; not exposed for public
        /// assignment.
        /// </summary>
        object BELVIVAN.Document.IOwnedObject.Owner
        {
            get { return _owner; }
            set
            {
                _owner = (SortDefinitionCollection)value;
            }
        }
        #endregion IOwnedObject interface

        #region ICloneableObject interface

        /// <summary>
        /// Creates a copy of a SortDefinition object with the same set of properties.
        /// </summary>
        /// <returns>A copy of the SortDefinition object.</returns>
        object BELVIVAN.Document.ICloneableObject.CreateSame()
        {
            // Returns a blank instance; ICloneableObject.AssignFrom fills it in afterwards.
            return new SortDefinition();
        }

        /// <summary>
        /// Assigns one SortDefinition object to another.
        /// </summary>
        /// <param name="source">Source <see cref="SortDefinition"/> object to copy attributes from.</param>
        void BELVIVAN.Document.ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((SortDefinition)source);
        }

        #endregion ICloneableObject interface


        #region Serialization & Localization

        #region IC1Serializable Members

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // Properties are written and read through one shared table, keyed by name.
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        private class PropsTable : C1PropsTable<SortDefinition>
        {
            #region ** prop IDs

            const string c_Expression = "Expression";
            const string c_Direction = "Direction";

            #endregion ** prop IDs

            public PropsTable()
            {
                #region ** register serializable props

                // Expression is written only when ShouldSerialize says it differs from the default
                // given here as null.
                RegisterProp(c_Expression,
                    (C1WriterBase w, SortDefinition o) => { if (o._expression.ShouldSerialize(null)) w.WriteObject(c_Expression, o._expression); },
                    (C1ReaderBase r, SortDefinition o) => { r.ReadObject(o._expression); });

                // Direction is omitted from output when it equals c_DefDirection, so readers must
                // start from Ascending.
                RegisterProp(c_Direction,
                    (C1WriterBase w, SortDefinition o) => { if (o._direction.ShouldSerialize(SortDefinition.c_DefDirection)) w.WriteObject(c_Direction, o._direction); },
                    (C1ReaderBase r, SortDefinition o) => { r.ReadObject(o._direction); });

                #endregion props serialization
            }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();

        #endregion IC1Serializable Members
        #endregion Serialization & Localization

        BELVIVAN.Report.ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // Requires the definition to be attached to a report; without one ParentReport is
                // null and this throws.
                return ParentReport.ScriptContext;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Implements a collection of <see cref="SortDefinition"/> objects.
    /// </summary>
    public class SortDefinitionCollection : ReportOwnedCollection<SortDefinition>
    {
        internal SortDefinitionCollection(DataSource owner)
        {
            ((BELVIVAN.Document.IOwnedObject)this).Owner = owner;
        }

        /// <summary>
        /// True when at least one definition has a non-empty expression; definitions with empty
        /// expressions are ignored.
        /// </summary>
        internal bool IsSortingSpecified()
        {
            foreach (SortDefinition sd in this)
            {
                string exp = sd.Expression;
                if (!string.IsNullOrEmpty(exp))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets <see cref="DataSource"/> object which is an owner for this collection.
        /// </summary>
        public DataSource Owner
        {
            get { return (DataSource)base.Owner; }
        }

        /// <summary>
        /// Gets <see cref="FlexReport"/> control to which this object belongs.
        /// </summary>
        public override FlexReport Report
        {
            get { return (Owner != null) ? Owner.ParentReport : null; }
        }        
    }
}
