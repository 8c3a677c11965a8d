/*
 * Describes one sort key of a data source: a script expression and a direction, each held in a
 * script value object owned by this definition. The owning SortDefinitionCollection is set through
 * IOwnedObject and leads to the parent report. The report is told of each change through
 * OnPropertyChanged, whether the change comes from the property setters or from the value objects
 * through IScriptContextProvider.OnChanged. A static property table serializes both values,
 * writing each one only when its ShouldSerialize check passes. BeforeRender and AfterRender reset
 * and deinitialize the values around a render, and cloning pairs CreateSame with AssignFrom.
 */
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Contains sorting information.
    /// </summary>
    public class SortDefinition : IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
    {
        //---------------------------------------------------------------------------
        #region ** fields

        internal const SortDirection c_DefDirection = SortDirection.Ascending;
        /// <summary>
        /// Null while unowned; ParentReport is then null and changes reach no report.
        /// </summary>
        private SortDefinitionCollection _owner;

        private ScriptStringValue _expression;
        private ScriptEnumValue<SortDirection> _direction;

        #endregion

        //---------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Creates a <see cref="SortDefinition"/> object with default values.
        /// </summary>
        public SortDefinition()
        {
            // Both value objects get this definition as owner; this class implements
            // IScriptContextProvider for them.
            _expression = new ScriptStringValue() { Owner = this };
            // Ascending matches c_DefDirection and the default passed to ShouldSerialize, so a new
            // definition writes no Direction.
            _direction = new ScriptEnumValue<SortDirection>() { Owner = this, Value = SortDirection.Ascending };
        }

        /// <summary>
        /// Creates a <see cref="SortDefinition"/> object with specified expression and direction.
        /// </summary>
        /// <param name="expression">A script expression used for sorting.</param>
        /// <param name="direction">A sort direction.</param>
        public SortDefinition(string expression, SortDirection direction)
            : this()
        {
            // Sets the values directly rather than through the property setters, so building a
            // definition raises no report change.
            _expression.Value = expression;
            _direction.Value = direction;
        }

        #endregion

        //---------------------------------------------------------------------------
        #region ** object model

        void OnPropertyChanged()
        {
            // With no owner, or an owner without a report, the change goes nowhere.
            C1FlexReport rpt = ParentReport;
            if (rpt != null)
                rpt.OnReportDefinitionChanged();
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : C1PropsTable<SortDefinition>
        {
            const string c_Expression = "Expression";
            const string c_Direction = "Direction";

            public PropsTable()
            {
                RegisterProp(c_Expression, (w, o) =>
                {
                    if (o._expression.ShouldSerialize())
                        w.WriteObject(c_Expression, o._expression);
                },
                (r, o) =>
                {
                    r.ReadObject(o._expression);
                });

                RegisterProp(c_Direction, (w, o) =>
                {
                    // Ascending is given as the default, so an ascending definition stores no
                    // Direction entry and reads back as Ascending from the constructor.
                    if (o._direction.ShouldSerialize(SortDirection.Ascending))
                        w.WriteObject(c_Direction, o._direction);
                },
                (r, o) =>
                {
                    r.ReadObject(o._direction);
                });
            }
        }

        internal void AfterRender()
        {
            _expression.Deinit();
            _direction.Deinit();
        }

        internal void BeforeRender()
        {
            // Resets the values and then deinitializes them before a render starts; AfterRender
            // only deinitializes.
            _expression.ResetValue();
            _direction.ResetValue();
            _expression.Deinit();
            _direction.Deinit();
        }

        /// <summary>
        /// Copies the properties from the specified source.
        /// </summary>
        public void AssignFrom(SortDefinition source)
        {
            // Copies only the two values; the owner stays as it is, so a copy placed in another
            // collection keeps its own owner.
            _expression.AssignFrom(source._expression);
            _direction.AssignFrom(source._direction);
        }
        #endregion

        //---------------------------------------------------------------------------
        #region ** public interface

        /// <summary>
        /// Gets a <see cref="Owner"/> <see cref="C1FlexReport"/>.
        /// </summary>
        [Browsable(false)]
        public C1FlexReport ParentReport
        {
            get { return Owner != null ? Owner.Report : null; }
        }

        /// <summary>
        /// Gets a <see cref="SortDefinitionCollection"/> that contents this sort definition.
        /// </summary>
        [Browsable(false)]
        public SortDefinitionCollection Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets or sets a script expression.
        /// </summary>
        public ScriptStringValue Expression
        {
            get { return _expression; }
            set
            {
                // OnPropertyChanged runs only when SetProp returns true.
                if (_expression.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a sort direction.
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
        #endregion

        #region ** IOwnedObject

        object IOwnedObject.Owner
        {
            get { return _owner; }
            // The cast throws if the value is neither null nor a SortDefinitionCollection.
            set { _owner = (SortDefinitionCollection)value; }
        }

        #endregion

        #region ** ICloneableObject

        object ICloneableObject.CreateSame()
        {
            // Gives a blank definition, which AssignFrom then fills to form a copy.
            return new SortDefinition();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((SortDefinition)source);
        }

        #endregion

        #region ** IC1Serializable

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Left empty; Deserialize reads both properties through the props table.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // Needs a parent report; on an unowned definition ParentReport is null and this access
            // throws.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // Changes made inside the value objects reach the report by the same path as the
            // setters.
            OnPropertyChanged();
        }
    }
}
