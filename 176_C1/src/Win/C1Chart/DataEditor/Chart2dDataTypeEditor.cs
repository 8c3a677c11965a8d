/*
 * Design-time UITypeEditor for ChartDataArray values. It reports a modal edit style whenever a
 * component instance is present, and it holds helpers that wrap a ChartDataArray's data in an
 * editorColumn.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.C1Chart.DataEditor
{
    /// <summary>
    /// Class to display editors for ChartDataArray
    /// </summary>
    public class Chart2dDataTypeEditor : System.Drawing.Design.UITypeEditor
    {
        public Chart2dDataTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Builds an empty column of the requested element type, then replaces its array with the
        /// data copied out as that type. A null copy becomes a zero-length array, so DataArray is
        /// never null. The column's hole checker is bound to cda.IsHole.
        /// </summary>
        private static editorColumn newEditorColumnFromType(string name, Type type, ChartDataArray cda)
        {
            editorColumn.holeChecker chkr = null;
            chkr = new editorColumn.holeChecker(cda.IsHole);

            editorColumn tec = new editorColumn(name, type, cda.Hole, chkr);
            object newData = cda.CopyDataOut(type);
            if (newData == null) newData = Array.CreateInstance(type, 0);
            tec.DataArray = (Array)newData;
            return tec;
        }

        /// <summary>
        /// Copies the data in its native type. The editorColumn constructor throws if the copy is
        /// not an array.
        /// </summary>
        private static editorColumn newEditorColumnFromArray(string name, ChartDataArray cda)
        {
            editorColumn.holeChecker chkr = null;
            chkr = new editorColumn.holeChecker(cda.IsHole);
            object newData = cda.CopyDataOut();
            if (newData == null) newData = Array.CreateInstance(cda.DataType, 0);
            return new editorColumn(name, newData, cda.Hole, chkr);
        }

        /// <summary>
        /// Uses reflection to refresh a property-grid entry. It invokes Refresh, and if the entry
        /// is expanded it collapses it, refreshes again and re-expands it. Entries without an
        /// Expanded property are left alone, and any reflection failure is swallowed.
        /// </summary>
        private void RefreshGridEntry(System.Object ge)
        {
			try
			{
				Type geType = ge.GetType();

				PropertyInfo pi = geType.GetProperty("Expanded");
				if (pi != null)
				{
					bool Expanded = (bool)pi.GetValue(ge, null);
					MethodInfo miRefresh = geType.GetMethod("Refresh");
					if (miRefresh != null)
						miRefresh.Invoke(ge, null);

					if (Expanded)
					{
						pi.SetValue(ge, false, null);

						if (miRefresh != null)
							miRefresh.Invoke(ge, null);

						pi.SetValue(ge, true, null);
					}
				}
			}
			catch
			{}
        }       
    }
}
