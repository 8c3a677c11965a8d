/*
 * Base for chart parts that belong to a FlexChart field. Each subclass supplies its props table
 * through GetPropsTable, and the IC1Serializable Serialize and Deserialize methods just run that
 * table against this object. Property-change notification and ParentReport both go through Field.
 * When there is no field, they do nothing or return null.
 */
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;


namespace C1.Win.FlexReport.FlexChart
{
    public abstract class ChartObject : OwnedObject, IC1Serializable
    {
        #region serialize
        internal abstract IC1PropsTable GetPropsTable();
        #endregion serialize

        #region object model
        public abstract FlexChartFieldBase Field
        {
            get;
        }

        protected virtual void OnPropertyChanged()
        {
            var field = Field;
            if(field != null)
                field.OnPropertyChanged();
        }

        public C1FlexReport ParentReport
        {
            get
            {
                var field = Field;
                return field != null ? field.ParentReport : null;
            }
        }
        #region IC1Serializable interface

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }


        /// <summary>
        /// Empty: reading is done as a whole by Deserialize and the props table.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        #endregion

        #endregion
    }
}
