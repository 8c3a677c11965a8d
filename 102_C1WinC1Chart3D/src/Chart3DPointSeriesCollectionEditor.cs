/*
 * Edits the point series of a 3D data set. Before editing, m_chart is set from the data set's
 * parent control. Whenever the edited collection changes, its data set rebuilds from the series
 * and raises change notification. Removed series have their m_label blanked.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart3DPointSeriesCollectionEditor : c1CollectionEditor
    {
        public Chart3DPointSeriesCollectionEditor(System.Type type)
            : base(type)
        {
        }

        /// <summary>
        /// The base OnEditObjectChanged is not called here; only the rebuild and notify run, and
        /// only when the collection has a data set.
        /// </summary>
        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is Chart3DPointSeriesCollection)
            {
                Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
                if (coll.m_set != null)
                {
                    coll.m_set.rebuildFromSeries();
                    coll.m_set.NotifyChanges();
                }
            }
        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (value is Chart3DPointSeriesCollection)
            {
                Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
                m_chart = coll.m_set.m_parent.mCtrl;
            }
            return base.EditValue(context, provider, value);
        }
        protected override void DestroyInstance(object inst)
        {
            base.DestroyInstance(inst);
            if (inst is Chart3DPointSeries)
            {
                ((Chart3DPointSeries)inst).m_label = "";
            }
        }
    }
}
