/*
 * Holds one named value expression for a chart and keeps it in step with its owner and with report
 * files. Each setter raises OnPropertyChanged only when the new string differs from the stored
 * one. IsDefault and the nested PropsTable use the same two fields to decide what is worth saving.
 * ChartDataValuesCollection sets Parent when the item is inserted and clears it when the item is
 * removed or the collection is cleared.
 */
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a ChartDataValue.
    /// </summary>
    public class ChartDataValue : ChartObject
    {
        #region fields
        private const string c_Name = "Name";
        private const string c_ValueExpression = "ValueExpression";

        // Defaults
        private const string c_DefName = "";
        private const string c_DefValueExpression = "";

        private string _name = c_DefName;
        private string _valueExpression = c_DefValueExpression;
        #endregion

        #region object model

        /// <summary>
        /// Set by ChartDataValuesCollection. While it is non-null, inserting the same item into
        /// another collection throws ArgumentException, so an item belongs to at most one
        /// collection.
        /// </summary>
        internal ChartDataValuesCollection Parent { get; set; }

        /// <summary>
        /// Gets or sets the name of the data value.
        /// </summary>
        [DefaultValue(c_DefName)]
        [C1Description("ChartDataValue.Name", "The name of the data value.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public string Name
        {
            get { return _name; }
            set
            {
                // String equality compares by value, so assigning an equal string raises no change
                // notification.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(c_Name);
            }
        }

        /// <summary>
        /// Gets or sets the expression of the data value.
        /// </summary>
        [DefaultValue(c_DefValueExpression)]
        [C1Description("ChartDataValue.ValueExpression", "The expression of the data value.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public string ValueExpression
        {
            get { return _valueExpression; }
            set
            {
                if (_valueExpression == value) return;
                _valueExpression = value;
                OnPropertyChanged(c_ValueExpression);
            }
        }

        /// <summary>
        /// A null Name or ValueExpression does not equal the empty default, so it makes the object
        /// count as non-default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && _name == c_DefName
                    && _valueExpression == c_DefValueExpression;
            }
        }

        /// <summary>
        /// Fields are written directly, bypassing the setters, so no change notifications fire. If
        /// the source is not a ChartDataValue, only base state is copied. Parent is never copied.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source); // Base

            var other = source as ChartDataValue;
            if (other == null) return;
            _name = other._name;
            _valueExpression = other._valueExpression;
        }
        #endregion

        #region serialization
        /// <summary>
        /// Provides a collection of properties (<see cref="C1.Win.C1Document.Serialization.C1PropsTable{T}"/> instance) 
        /// that can be assigned to a specific type.
        /// </summary>
        private class PropsTable : C1.Win.C1Document.Serialization.C1PropsTable<ChartDataValue>
        {
            public PropsTable()
            {
                // The writer skips null or empty strings, so such values are absent from the
                // output and the reader is never invoked for them.
                RegisterProp(c_Name,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name),
                    (r, o) => o._name = r.ReadString());

                RegisterProp(c_ValueExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_ValueExpression, o._valueExpression),
                    (r, o) => o._valueExpression = r.ReadString());
            }
        }

        /// <summary>
        /// One table instance is shared by every ChartDataValue and is returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion
    }
}
