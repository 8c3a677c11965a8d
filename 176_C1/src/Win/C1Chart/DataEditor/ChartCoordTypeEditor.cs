/*
 * Design-time editor for chart coordinate values, together with editorColumn, the column model the
 * data editors share. EditValue gets a modal form from the edited value itself by calling its
 * non-public CreateEditorForm method through reflection, and shows the form through
 * IWindowsFormsEditorService. On OK, it passes the form to the value's non-public EditorModify
 * method and notifies the designer of the change. editorColumn pairs a title and element type with
 * a backing array, a hole value and a delegate that decides whether a value is a hole.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Chart.DataEditor
{
    /// <summary>
    /// Class to display editors for ChartCoordArray
    /// </summary>
    public class ChartCoordTypeEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Fetched again from the provider on each EditValue call.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;

        public ChartCoordTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Same scheme as the ChartDataArray version: an empty typed column whose array is replaced
        /// by the copied data, or by a zero-length array when the copy is null.
        /// </summary>
        private static editorColumn newEditorColumnFromType(string name, Type type, ChartCoordArray cca)
        {
            editorColumn.holeChecker chkr = null;
            chkr = new editorColumn.holeChecker(cca.IsHole);

            editorColumn tec = new editorColumn(name, type, cca.Hole, chkr);
            object newData = cca.CopyDataOut(type);
            if (newData == null) newData = Array.CreateInstance(type, 0);
            tec.DataArray = (Array)newData;
            return tec;
        }

        /// <summary>
        /// Copies the data in its native type. A non-array copy makes the editorColumn constructor
        /// throw.
        /// </summary>
        private static editorColumn newEditorColumnFromArray(string name, ChartCoordArray cca)
        {
            editorColumn.holeChecker chkr = null;
            chkr = new editorColumn.holeChecker(cca.IsHole);
            object newData = cca.CopyDataOut();
            if (newData == null) newData = Array.CreateInstance(cca.DataType, 0);
            return new editorColumn(name, newData, cca.Hole, chkr);
        }
        
        /// <summary>
        /// The same value object is always returned, because edits are applied to it in place
        /// through EditorModify.
        /// </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Values that are ChartCoordArray or ChartCoordHolder, and values without the
                // reflected methods, are returned without showing a dialog.
                if (edSvc != null && value != null && !(value is ChartCoordArray) && !(value is ChartCoordHolder)) 
                {
					MethodInfo m = value.GetType().GetMethod("CreateEditorForm", BindingFlags.Instance | BindingFlags.NonPublic);
					if (m != null)
                    {
                        // CreateEditorForm takes no arguments. A null form means no dialog is
                        // shown.
                        Form f = (Form) m.Invoke((object)value, null);

                        if (f != null)
                        {
                            DialogResult result = edSvc.ShowDialog(f);

                            if (result == DialogResult.OK)
                            {
								// EditorModify receives the closed form so the value can read the
								// edited data back. OnComponentChanged runs only when the dialog
								// returned OK.
								m = value.GetType().GetMethod("EditorModify", BindingFlags.Instance | BindingFlags.NonPublic);
								if (m != null)
									m.Invoke((object)value, new object[] {f});

                                context.OnComponentChanged();
                            }
                        }
                    }
                }
            }

            return value;
        }
    }

    /// <summary>
    /// class to provide ability to edit/copy-in data of ChartCoordArray
    /// </summary>
    internal class editorColumn
    {
        /// <summary>
        /// Takes an existing array and derives DataType from its element type. A non-array object
        /// is rejected with a localized exception.
        /// </summary>
        internal editorColumn(string title, object dataArray, object hole, holeChecker isHole)
        {
            m_title = title;
            m_dataArray = dataArray;
            m_type = m_dataArray.GetType();
            if (m_type.IsArray)
            {
                m_type = m_type.GetElementType();
            }
            else
            {
                throw new System.Exception(Util.Localization.C1Localizer.GetString("DataEditor:  dataArray is not an array"));
            }
            m_isHole = isHole;
            m_hole = hole;
        }

        /// <summary>
        /// Takes an element type, reducing array types to their element type, and starts with a
        /// zero-length array of it. Example: typeof(double[]) gives DataType double and an empty
        /// double[].
        /// </summary>
        internal editorColumn(string title, Type type, object hole, holeChecker isHole)
        {
            m_title = title;
            m_type = type;
            if (m_type.IsArray)
            {
                m_type = m_type.GetElementType();
            }
            m_dataArray = Array.CreateInstance(m_type, 0);
            m_isHole = isHole;
            m_hole = hole;
        }

        internal string Title
        { get { return m_title; } }
        internal Type DataType
        { get { return m_type; } }
        internal object Hole
        { get { return m_hole; } set { m_hole = value; } }

        /// <summary>
        /// Delegates to the checker supplied at construction.
        /// </summary>
        internal bool IsHole(object value)
        {
            return m_isHole(value);
        }

        /// <summary>
        /// The setter stores the array as given, while DataType keeps the type fixed at
        /// construction.
        /// </summary>
        internal Array DataArray
        {
            get
            {
                return (Array)m_dataArray;
            }
            set
            {
                m_dataArray = value;
            }
        }

        //
        // data
        private string m_title = "";
        private object m_dataArray;
        private object m_hole;
        private Type m_type;
        internal delegate bool holeChecker(object o);
        private holeChecker m_isHole;
    }
}
