using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Drop-down editor for choosing the data type of a chart data array.
    /// </summary>
    public class DataTypeEditor : BaseEnumEditor
    {
        /// <summary>
        /// Builds the list of names of the allowed data types.
        /// </summary>
        private string[] getStrTypeList()
        {
            string[] sfa = (string[])Array.CreateInstance(typeof(string), typelist.Length);
            for (int i = 0; i < typelist.Length; i++)
            {
                sfa[i] = typelist[i].Name;
            }
            return sfa;
        }

        /// <summary>
        /// The data types offered in the drop-down; these are System types, so objectFromString can
        /// resolve them by adding "System.".
        /// </summary>
        internal static System.Type[] typelist = new System.Type[] { 
						typeof(float), 
						typeof(double), 
						typeof(DateTime), 
						typeof(Int16), 
			typeof(Int32), 
			typeof(Int64),
            typeof(Decimal)};

        /// <summary>
        /// The derived type editor must construct the string from the item being edited.
        /// </summary>
        protected override string stringFromObject(Object o)
        {
            Type mt = (Type)o;
            return mt.Name;
        }

        /// <summary>
        /// The derived type editor must construct the object from the string (on return).
        /// </summary>
        protected override Object objectFromString(string s)
        {
            // The list shows short names like "Int32"; Type.GetType needs the namespace-qualified
            // name to resolve it.
            if (!s.StartsWith("System."))
            {
                s = "System." + s;
            }
            return Type.GetType(s);
        }

        /// <summary>
        /// The derived type editor must fill the list.
        /// </summary>
        protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
        {
            object[] itemList = getStrTypeList();
            box.Items.AddRange(itemList);
        }

        public DataTypeEditor()
        {
        }

        /// <summary>
        /// PointData arrays get no editor, so their type cannot be changed; other chart arrays get
        /// the drop-down.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                if (context.Instance is ChartDataArray)
                {
                    if (((ChartDataArray)context.Instance).m_arrayIndex == ChartPointData._arrayIndexEnum.PointData)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                }
                else if (context.Instance is ChartCoordArray)
                {
                    if (((ChartCoordArray)context.Instance).m_arrayIndex == ChartCoordData._arrayIndexEnum.PointData)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                }
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
}
