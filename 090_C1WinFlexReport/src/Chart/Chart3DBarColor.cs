/*
 * Holds per-bar color overrides for a 3D bar chart: each Chart3DBarColor pairs a color with a row
 * and a column, and Chart3DBarColorsCollection owns a list of them. The collection keeps each
 * item's Parent in step with membership. It sets Parent on insert, clears it on remove or clear,
 * and refuses an item that already has one. Setters raise a change notification only when the
 * value really changes, while AssignFrom and the shared PropsTable write the fields directly.
 * IsDefault and the serialization hooks compare against a transparent color, row 0 and column 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.Interop;
using C1.Win.Document.Serialization;
using System.Reflection;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Collection of bar colors.
    /// </summary>
    public class Chart3DBarColorsCollection : ChartObjectCollection<Chart3DBarColor>
    {
        /// <summary>
        /// Used while reading a saved report; the item goes through the same InternalAdd path as
        /// Add, so the ownership check and Parent assignment in OnInsertComplete apply to it too.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            Chart3DBarColor color = (Chart3DBarColor)obj;
            InternalAdd(color);
        }

        /// <summary>
        /// A non-null Parent means the item is already owned, so it is rejected; because OnRemove
        /// and OnClear reset Parent to null, a removed item can be added again, here or to another
        /// collection.
        /// </summary>
        internal override void OnInsertComplete(int index, Chart3DBarColor color)
        {
            if (color.Parent != null)
                throw new System.ArgumentException(
                    string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DBarColor"));

            base.OnInsertComplete(index, color);
            color.Parent        = this;
        }
        internal override void OnRemove(int index, Chart3DBarColor color)
        {
			base.OnRemove(index, color);
            color.Parent = null;
        }
        /// <summary>
        /// Each enumerated item is detached the same way OnRemove detaches a single one.
        /// </summary>
        internal override void OnClear()
        {
            base.OnClear();
            foreach (Chart3DBarColor color in this)
                color.Parent = null;
        }

        /// <summary>
        /// Appends object to the collection.
        /// </summary>
        public void Add(Chart3DBarColor color)
        {
            InternalAdd(color);
        }

        /// <summary>
        /// Adds new color to the collection and returns it.
        /// </summary>
        /// <returns>The new color object.</returns>
        public Chart3DBarColor AddNewColor()
        {
            // The new item starts with transparent color, row 0 and column 0, the values IsDefault
            // checks for.
            Chart3DBarColor color = new Chart3DBarColor();
            Add(color);
            return color;
        }

        /// <summary>
        /// Removes object at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified Chart3DBarColor object.
        /// </summary>
        public void Remove(Chart3DBarColor color)
        {
            // A negative index means the object is not in the collection; the call then does
            // nothing and raises no exception.
            int index = IndexOf(color);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
    }

    /// <summary>
    /// Class to discribe color of the bar.
    /// </summary>
    public class Chart3DBarColor : ChartObject
    {
        #region ** fields

        private const string    c_Color		= "Color";
        private const string    c_Column	= "Column";
        private const string    c_Row		= "Row";

        private const int       c_DefColumn	= 0;
        private const int       c_DefRow	= 0;
        
        /// <summary>
        /// Transparent is the unset value: ShouldSerializeColor and IsDefault compare against it,
        /// and ResetColor restores it.
        /// </summary>
        private static readonly Color c_DefColor    = C1Colors.Transparent;

        private Color      _color       = c_DefColor;
        private int        _column      = c_DefColumn;
        private int        _row         = c_DefRow;

        private Chart3DBarColorsCollection _parent;
        
        /// <summary>
        /// Set only by Chart3DBarColorsCollection; while it is non-null, inserting the item into
        /// any collection throws.
        /// </summary>
        internal Chart3DBarColorsCollection  Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets bar color.
        /// </summary>
        [C1Description("Chart3DBarColor.Color", "The bar color.")]
        [NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Compared with C1Colors.AreColorsEqual rather than ==, and an equal value returns
                // early, so a no-op assignment raises no change event.
                if (C1Colors.AreColorsEqual(_color, value))
                    return;
                _color         = value;
                OnPropertyChanged(c_Color);
            }
        }
        /// <summary>
        /// True when the color differs from transparent; the .NET designer finds
        /// ShouldSerializeColor and ResetColor by name to decide whether to persist Color and how
        /// to reset it.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColor()
        {
            return !C1Colors.AreColorsEqual(_color, c_DefColor);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetColor()
        {
            // Goes through the Color setter, so resetting from a non-transparent color raises the
            // usual change notification.
            Color = c_DefColor;
        }

        /// <summary>
        /// Gets or sets bar row.
        /// </summary>
        [C1Description("Chart3DBarColor.Row", "The bar row. -1 applies color to all rows.")]
        [NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(c_DefRow)]
        public int Row
        {
            get { return _row; }
            set
            {
                // No range check is made: any int, including negative values, is stored as given.
                if (_row == value)
                    return;
                _row = value;
                OnPropertyChanged(c_Row);
            }
        }

        /// <summary>
        /// Gets or sets bar column.
        /// </summary>
        [C1Description("Chart3DBarColor.Column", "The bar column. -1 applies color to all columns.")]
        [NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(c_DefColumn)]
        public int Column
        {
            get { return _column; }
            set
            {
                if (_column == value)
                    return;
                _column         = value;
                OnPropertyChanged(c_Column);
            }
        }

        /// <summary>
        /// True only when the base state is default, the color is transparent and both row and
        /// column are 0; for example, setting Row to 2 alone makes it false.
        /// </summary>
        internal override bool IsDefault
        {
            get { return base.IsDefault && !ShouldSerializeColor() && 
                    _row == c_DefRow && _column == c_DefColumn; }
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** Xml routines

        /// <summary>
        /// Assign object from another object.
        /// Color, row and column are copied; Parent is not.
        /// </summary>
        /// <param name="source">The object which is source.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DBarColor src = source as Chart3DBarColor;
            if (src == null)
                return;
            // Fields are assigned directly rather than through the setters, so copying raises no
            // property-change notifications.
            _color = src._color;
            _row = src._row;
            _column = src._column;
        }
        
        /// <summary>
        /// Each entry pairs a saved name with a writer that passes the default alongside the
        /// current value, and a reader that stores the parsed value straight into the field,
        /// bypassing the setters.
        /// </summary>
        class PropsTable : C1PropsTable<Chart3DBarColor>
        {
            public PropsTable()
            {
                RegisterProp(c_Color, (w, o) => w.WriteColor(c_Color, o._color, c_DefColor), (r, o) => o._color = r.ReadColor());
                RegisterProp(c_Row, (w, o) => w.WriteInt(c_Row, o._row, c_DefRow), (r, o) => o._row = r.ReadInt());
                RegisterProp(c_Column, (w, o) => w.WriteInt(c_Column, o._column, c_DefColumn), (r, o) => o._column = r.ReadInt());
            }
        }

        /// <summary>
        /// One table serves every instance, since its delegates receive the target object as a
        /// parameter.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }
}
