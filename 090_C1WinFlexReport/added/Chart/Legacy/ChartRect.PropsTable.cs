// The plot area's props table (Chart2DPlotArea) registers its properties with a value getter beside the writer and
// reader, the registration of another edition's props table; this build's table (095's C1PropsTable) writes and reads
// through the two delegates only, so the getter is not kept.
using System;

namespace C1.Win.FlexReport.Chart
{
    public partial class ChartRect
    {
        internal partial class PropsTable<T>
        {
            public void RegisterProp(string propName, Func<T, object> getValue, WriteDelegate writeMethod, ReadDelegate readMethod)
            {
                RegisterProp(propName, writeMethod, readMethod);
            }
        }
    }
}
