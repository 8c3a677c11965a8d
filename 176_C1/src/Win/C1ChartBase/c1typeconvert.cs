/*
 * Type converters for showing chart objects in a property grid. c1ChartTypeConverter expands an
 * object into its properties but refuses string conversion in both directions.
 * HiddenPropsTypeConverter also drops properties named by the object's own GetHiddenProperties
 * method, which it finds by reflection. c1ChartToStringTypeConverter does support strings: it
 * writes "name=value,name=value" from the writable, browsable, non-default properties in invariant
 * culture, and parses such text back by setting each named property.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Summary description for c1ChartTypeConverter.
	/// Used to suppress one-way conversion from string to other class.
	/// </summary>
    public class c1ChartTypeConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Refusing strings here and in CanConvertTo leaves the grid without an editable text
            // form for the object, while the expandable sub-properties stay editable.
            if (sourceType.Equals(typeof(string))) return false;
            return base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string))) return false;
            return base.CanConvertTo(context, type);
        }
        /// <summary>
        /// True only when there is a context and the attribute filter contains a BrowsableAttribute
        /// set to true; a null context or null filter gives false.
        /// </summary>
        protected virtual internal bool isBrowsable(ITypeDescriptorContext context, Attribute[] attrs)
        {
            bool br = false;
            if (context != null && attrs != null)
            {
                foreach (Attribute attr in attrs)
                {
                    if (attr is BrowsableAttribute && ((BrowsableAttribute)attr).Browsable)
                    {
                        br = true;
                        break;
                    }
                }
            }
            return br;
        }
    }

	/// <summary>
	/// Summary description for HiddenPropsTypeConverter.
	/// provide PropertyDescriptors so that unwanted properties can be removed from the display
	/// </summary>
    public class HiddenPropsTypeConverter : c1ChartTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attrs)
        {
            if (isBrowsable(context, attrs) && value != null)
            {
                BindingFlags flags = BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance;
                // The method is found by name among public and non-public instance methods. It is
                // used only when it returns string[], and it is called with no arguments.
                MethodInfo mi = value.GetType().GetMethod("GetHiddenProperties", flags);
                if (mi != null && mi.ReturnType == typeof(string[]))
                {
                    string[] hidden = (string[])mi.Invoke(value, null);
                    // A null or empty list falls back to the base property set.
                    if (hidden != null && hidden.Length > 0)
                    {
                        PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
                        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value, attrs))
                        {
                            // Names are matched exactly against each descriptor's Name.
                            int i = Array.IndexOf(hidden, pd.Name);
                            if (i >= 0) continue;
                            pdc.Add(pd);
                        }
                        return pdc;
                    }
                }
            }
            return base.GetProperties(context, value, attrs);
        }

        /// <summary>
        /// Always true, so the grid always asks GetProperties for the expanded view.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
	}

    /// <summary>
    /// Summary description for c1ChartToStringTypeConverter.
    /// </summary>
    public abstract class c1ChartToStringTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// The internal constructor allows derived converters only within this assembly.
        /// </summary>
        internal c1ChartToStringTypeConverter() { }

        // utilities to convert back and fort between a string and an object
        // override these in a derived class to accomodate special objects
        protected virtual object ObjFromString(object o, string str)
        {
            // A null target comes back as null without parsing the string.
            if (o != null)
            {
                PropertyDescriptorCollection pds = GetProperties(o);
                // The text is split on commas, and any piece without '=' is joined back onto the
                // last piece that had one, so a value containing commas stays whole. For example,
                // "Font=Arial, 8pt,Color=Red" becomes "Font=Arial, 8pt" and "Color=Red".
                string[] parts = str.Split(',');// strings are [0]="name=value, name=value", [1]="name=value", etc
                if (parts != null)
                {
                    int ii = -1;
                    // Pieces before the first '=' are left as they are and are skipped later,
                    // because splitting them on '=' yields a single part.
                    for (int i = 0; i < parts.Length; i++)
                    {
                        string s = parts[i];
                        if(s.IndexOf('=')>=0)
                            ii = i;
                        else if (ii >= 0)
                        {
                            s = parts[ii] + "," + s;
                            parts[ii] = s; // joins to the last part holding a name
                            parts[i] = null; // ignore this part
                        }
                    }
                    foreach (string s in parts)
                    {
                        if (s != null)
                        {
                            string[] pair = s.Split('=');
                            // Only pieces with exactly one '=' are applied. Names are not trimmed,
                            // so a name with a leading space finds no property and is skipped.
                            if (pair != null && pair.Length == 2)
                            {
                                PropertyDescriptor pd = pds[pair[0]];
                                if (pd != null)
                                {
                                    // Values are parsed in invariant culture to match
                                    // StringFromObj, and converter exceptions reach the caller.
                                    object val = pd.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, pair[1]);
                                    pd.SetValue(o, val);
                                }
                            }
                        }
                    }
                }
            }
            return o;
        }
        /// <summary>
        /// GetSortOrder and GetIComparer are hooks for derived classes; when both are null,
        /// properties are sorted by name.
        /// </summary>
        protected virtual string[] GetSortOrder()
        {
            return null;
        }
        protected virtual IComparer GetIComparer()
        {
            return null;
        }
        protected virtual string StringFromObj(object o)
        {
            PropertyDescriptorCollection pds = GetProperties(o);
            string s = "";
            IComparer icomp = GetIComparer();
            string[] sortOrder = GetSortOrder();
            // The sort honors whichever hooks are supplied, and an explicit order comes first with
            // the comparer used for the rest.
            if (sortOrder != null && icomp != null)
                pds = pds.Sort(sortOrder, icomp);
            else if (sortOrder != null)
                pds = pds.Sort(sortOrder);
            else if (icomp != null)
                pds = pds.Sort(icomp);
            else
                pds = pds.Sort();
            foreach (PropertyDescriptor pd in pds)
            {
                // Read-only, hidden and default-valued properties are left out, so an object with
                // only defaults gives an empty string.
                if (!pd.IsReadOnly && pd.IsBrowsable && pd.ShouldSerializeValue(o))
                {
                    if (s.Length > 0)
                        s += ",";
                    s += pd.Name + "=" + pd.Converter.ConvertToString(null, CultureInfo.InvariantCulture, pd.GetValue(o));
                }
            }
            return s;
        }

        #region Type Converters
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Unlike c1ChartTypeConverter, strings are accepted in both directions.
            if (sourceType.Equals(typeof(string))) return true;
            return base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string))) return true;
            return base.CanConvertTo(context, type);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The context itself is passed as the target, so the base ObjFromString reads and
                // sets properties on the context object.
                return ObjFromString(context, (string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
        {
            if (type.Equals(typeof(string)))
            {
                // The culture argument is ignored, because StringFromObj always writes in
                // invariant culture.
                return StringFromObj(value);
            }
            return base.ConvertTo(context, culture, value, type);
        }
        #endregion

        // to create the object for the ObjFromString method
        public object CreateContextObject(object obj, Type type)
        {
            // With a context, the object comes from the context's GetService for the requested
            // type and may be null.
            object o = null;
            if (obj != null && obj is ITypeDescriptorContext)
            {
                o = ((ITypeDescriptorContext)obj).GetService(type);
            }
            else
            {
                BindingFlags flgs = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance;
                // Without a context, a new instance is created with a parameterless constructor,
                // which may be non-public.
                o = Activator.CreateInstance(type, flgs, null, (object[])null, null, (object[])null);
            }
            return o;
        }
    }
}
