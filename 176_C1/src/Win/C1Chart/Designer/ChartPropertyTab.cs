/*
 * Provides a custom tab for the Windows Forms property grid that edits one part of a C1Chart at a
 * time instead of the chart's own properties. GetProperties builds a list of wrapping descriptors.
 * The first is a "SelectedElement" picker. The rest are the properties of the object that
 * SelectedObject currently resolves to, such as the header, the footer or an axis. The wrappers
 * ignore the component the grid hands them and read and write the resolved object instead.
 * Changing the picker updates the shared _selectedElement and asks the grid context to refresh, so
 * the grid calls GetProperties again and lists the newly chosen element's properties.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Resources;

namespace C1.Win.C1Chart.Designer
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartPropertyTab : PropertyTab
    {
        /// <summary>
        /// Last ITypeDescriptorContext passed to GetProperties; kept so a later selection change
        /// can ask that context to refresh.
        /// </summary>
        object _context;
        /// <summary>
        /// Starts as the enum's zero value, ChartElement.Header, so the tab shows header properties
        /// until another element is picked.
        /// </summary>
        ChartElement _selectedElement;

        public ChartPropertyTab() : base()
        {
        }

        public override System.Drawing.Bitmap Bitmap
        {
            get
            {
                // A new Bitmap is built from the embedded resource stream on every read of this
                // property.
                return new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("C1.Win.C1Chart.ChartPropertyTab.bmp"));
            }
        }

        public override string TabName
        {
            get
            {
                return "Chart Tab";
            }
        }

        public override bool CanExtend(object o)
        {
            // Limits the tab to C1Chart instances, which is what lets SelectedObject cast
            // Components[0] to C1Chart.
            return o is C1Chart;
        }

        public override PropertyDescriptorCollection GetProperties(object component)
        {
            // Both shorter overloads pass a null context, so _context is cleared and a later
            // selection change triggers no refresh.
            return GetProperties(null, component, null);
        }

        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attrs)
        {
            return GetProperties(null, component, attrs);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attrs)
        {
            C1Chart ctl = component as C1Chart;
            // Stored before the type check, so even a non-chart call replaces the remembered
            // context.
            _context = context;

            if (ctl != null)
            {
                ArrayList pds = new ArrayList();
                // The element picker goes first, so it comes before the selected element's own
                // properties.
                pds.Add(new ChartElementPropertyDescriptor(this));

                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(SelectedObject, attrs))
                {
                    // A Style property is not listed itself; its sub-properties are flattened into
                    // a "Style" category, with values read from the element's Style at access
                    // time.
                    if (pd.Name == "Style")
                    {
                        foreach (PropertyDescriptor pdx in TypeDescriptor.GetProperties(pd.GetValue(SelectedObject), attrs))
                            pds.Add(new MyStylePropertyDescriptor(this, pdx));
                        continue;
                    }

                    // ChartPropertyPageAttribute controls grouping and visibility: without it a
                    // property lands in "Misc" and is shown; with it, the attribute's Category is
                    // used and Browsable false hides the property.
                    ChartPropertyPageAttribute attr = (ChartPropertyPageAttribute)pd.Attributes[typeof(ChartPropertyPageAttribute)];
                    string category = (attr == null) ? "Misc" : attr.Category;
                    if (attr == null || attr.Browsable)
                        pds.Add(new MyPropertyDescriptor(this, pd, category));
                }
                return new PropertyDescriptorCollection(
                    (PropertyDescriptor[])pds.ToArray(typeof(PropertyDescriptor)));
            }

            // Components that are not charts get their ordinary property list, from their type
            // converter if one is found, otherwise from TypeDescriptor.
            TypeConverter converter = TypeDescriptor.GetConverter(component);
            if (converter != null)
                return converter.GetProperties(context, component, attrs);

            return TypeDescriptor.GetProperties(component, attrs);
        }

        private ChartElement SelectedElement
        {
            get
            {
                return _selectedElement;
            }
            set
            {
                // Assigning the current value again does nothing, so repeated picks of the same
                // element cause no refresh.
                if (_selectedElement != value)
                {
                    _selectedElement = value;
                    if (_context != null)
                    {
                        // The context's public Refresh method is found by reflection and called
                        // only if present; the grid then calls GetProperties again and the list
                        // follows the new element.
                        MethodInfo mi = _context.GetType().GetMethod("Refresh");
                        if (mi != null)
                            mi.Invoke(_context, null);
                    }
                }
            }
        }

        public object SelectedObject
        {
            get
            {
                // Components[0] is the first component the tab is showing; CanExtend is what makes
                // it a C1Chart here.
                C1Chart ctl = (C1Chart)Components[0];
                switch (SelectedElement)
                {
                    case ChartElement.Header:
                        return ctl.Header;
                    case ChartElement.Footer:
                        return ctl.Footer;
                    case ChartElement.PlotArea:
                        return ctl.ChartArea.PlotArea;
                    case ChartElement.ChartArea:
                        return ctl.ChartArea;
                    case ChartElement.AxisX:
                        return ctl.ChartArea.AxisX;
                    case ChartElement.AxisY:
                        return ctl.ChartArea.AxisY;
                    case ChartElement.AxisY2:
                        return ctl.ChartArea.AxisY2;
                    default:
                        // Reached only for a ChartElement value outside the seven listed cases.
                        return null;
                }
            }
        }

        /// <summary>
        /// Exposes SelectedElement as an editable enum property so the grid shows a drop-down of
        /// chart elements.
        /// </summary>
        private class ChartElementPropertyDescriptor : PropertyDescriptor
        {
            ChartPropertyTab owner;
            public ChartElementPropertyDescriptor(ChartPropertyTab owner) :
                base("SelectedElement", new Attribute[] { CategoryAttribute.Default, RefreshPropertiesAttribute.All })
            {
                this.owner = owner;
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(ChartElement);
                }
            }

            public override Type ComponentType
            {
                get
                {
                    // Reports the runtime type of whatever element is currently selected, e.g. the
                    // axis object's type when AxisY is chosen.
                    return owner.SelectedObject.GetType();
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override object GetValue(object o)
            {
                return owner.SelectedElement;
            }

            public override void SetValue(object o, object value)
            {
                // Goes through the SelectedElement setter, which performs the context refresh
                // described there.
                owner.SelectedElement = (ChartElement)value;
            }

            public override void ResetValue(object o)
            {
            }

            public override bool CanResetValue(object o)
            {
                return false;
            }

            public override bool ShouldSerializeValue(object o)
            {
                return false;
            }

            public override string Category
            {
                get
                {
                    // The leading space puts this category ahead of letter-named categories when
                    // the grid sorts them alphabetically.
                    return " Focus";
                }
            }
        }

        /// <summary>
        /// Read-only expandable view of the selected element, reporting C1Chart as its component
        /// type.
        /// </summary>
        private class ChartObjectPropertyDescriptor : PropertyDescriptor
        {
            ChartPropertyTab owner;
            public ChartObjectPropertyDescriptor(ChartPropertyTab owner) :
                base("SelectedObject", new Attribute[] { CategoryAttribute.Default, RefreshPropertiesAttribute.All })
            {
                this.owner = owner;
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(object);
                }
            }
            public override TypeConverter Converter
            {
                get
                {
                    // ExpandableObjectConverter lets the grid expand the returned object and show
                    // its own properties as children.
                    return new ExpandableObjectConverter();
                }
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(C1Chart);
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            public override object GetValue(object o)
            {
                
                C1Chart ctl = (C1Chart)owner.Components[0];
                // Maps the same selection as SelectedObject but covers only the header, footer,
                // plot area and chart area; any axis selection yields null.
                switch (owner.SelectedElement)
                {
                    case ChartElement.Header:
                        return ctl.Header;
                    case ChartElement.Footer:
                        return ctl.Footer;
                    case ChartElement.PlotArea:
                        return ctl.ChartArea.PlotArea;
                    case ChartElement.ChartArea:
                        return ctl.ChartArea;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Writes are ignored; IsReadOnly returns true, so the grid shows the value without
            /// allowing edits.
            /// </summary>
            public override void SetValue(object o, object value)
            {
            }

            public override void ResetValue(object o)
            {
            }

            public override bool CanResetValue(object o)
            {
                return false;
            }

            public override bool ShouldSerializeValue(object o)
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps a property of the selected element while reporting C1Chart as its component, so
        /// the grid accepts it for the chart being edited.
        /// </summary>
        private class MyPropertyDescriptor : PropertyDescriptor
        {
            protected ChartPropertyTab _owner;
            protected PropertyDescriptor _pd;
            protected string _category;

            public MyPropertyDescriptor(ChartPropertyTab owner, PropertyDescriptor pd, string category) : 
                base(pd.DisplayName, new Attribute[] { RefreshPropertiesAttribute.All })
            {
                _owner = owner;
                _pd = pd;
                _category = category;
            }

            // dispatch properties
            public override AttributeCollection Attributes
            {
                get
                {
                    // Returns the wrapped descriptor's attributes, not the ones given to the base
                    // constructor.
                    return _pd.Attributes;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return _pd.PropertyType;
                }
            }
            public override TypeConverter Converter
            {
                get
                {
                    return _pd.Converter;
                }
            }
            public override Type ComponentType
            {
                get
                {
                    return typeof(C1Chart);
                }
            }
            public override bool IsReadOnly
            {
                get
                {
                    return _pd.IsReadOnly;
                }
            }

            public override object GetValue(object o)
            {
                // The object o the grid passes in is ignored; each access goes to RealObject, so
                // values always come from the element selected at that moment.
                return _pd.GetValue(RealObject);
            }

            public override void SetValue(object o, object value)
            {
                _pd.SetValue(RealObject, value);
            }
            public override void ResetValue(object o)
            {
                _pd.ResetValue(RealObject);
            }

            public override bool CanResetValue(object o)
            {
                return _pd.CanResetValue(RealObject);
            }
            public override bool ShouldSerializeValue(object o)
            {
                return _pd.ShouldSerializeValue(RealObject);
            }

            /// <summary>
            /// Target of every read, write and reset; subclasses can redirect it to a sub-object of
            /// the selected element.
            /// </summary>
            protected virtual object RealObject
            {
                get
                {
                    return _owner.SelectedObject;
                }
            }

            public override string Category
            {
                get
                {
                    return _category;
                }
            }

        }

        /// <summary>
        /// Descriptor for one property of an element's Style, always placed in the "Style"
        /// category.
        /// </summary>
        private class MyStylePropertyDescriptor : MyPropertyDescriptor
        {
            protected override object RealObject
            {
                get
                {
                    // Resolved on each access, e.g. with Header selected and the header a Title, a
                    // Style sub-property reads from that header's Style.
                    object r = _owner.SelectedObject;
                    if (r is Title)
                        return ((Title)r).Style;
                    if (r is Area)
                        return ((Area)r).Style;
                    // Elements that are neither Title nor Area fall back to the element itself.
                    return base.RealObject;
                }
            }
            public MyStylePropertyDescriptor(ChartPropertyTab owner, PropertyDescriptor pd) : base(owner, pd, "Style")
            {
            }
        }
        /// <summary>
        /// The order matters only in that Header, as value zero, is the tab's initial selection;
        /// SelectedObject maps each member to a part of the chart.
        /// </summary>
        public enum ChartElement
        {
            Header,
            Footer,
            PlotArea,
            ChartArea,
            AxisX,
            AxisY,
            AxisY2
        }
    }

}
