/*
 * Base for chart parts owned by a chart field. Each part reaches its field through the abstract
 * Field property, forwards change notices to it, and gets its report from it. Reading and writing
 * both go through the property table that each subclass returns from GetPropsTable, so both
 * directions use the same registered names and accessors.
 */
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report.Chart
{
    /// <summary>Serves as the base class of style objects.</summary>
    public abstract class ChartObject : OwnedObject, IC1Serializable
    {
        #region Serialization
        /// <summary>
        /// Serialize and Deserialize call this without a null check, so each subclass must return a
        /// table.
        /// </summary>
        internal abstract IC1PropsTable GetPropsTable();
        #endregion

        #region Field
        /// <summary>
        /// Gets the owner chart FlexChartField.
        /// </summary>
        public abstract FlexChartFieldBase Field { get; }
        #endregion

        #region OnPropertyChanged
        /// <summary>Called when a property of the object is changed.</summary>
        protected virtual void OnPropertyChanged()
        {
            // When Field is null, the change notice is dropped instead of throwing.
            var field = Field;
            if (field != null)
                field.OnPropertyChanged();
        }
        #endregion

        /// <summary>Gets the parent report.</summary>
        public FlexReport ParentReport
        {
            get
            {
                // A part with no field has no report, so this returns null.
                var @field = Field;
                return @field != null
                    ? @field.ParentReport
                    : null;
            }
        }

        #region IC1Serializable
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }
        #endregion
    }
}
