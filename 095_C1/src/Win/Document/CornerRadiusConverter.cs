/*
 * Converts a corner radius to and from text, and lets a property grid expand it into its shared
 * and per-corner radii. Text output picks the shortest form that fits. Parsing accepts only the
 * one-number and two-number forms. CreateInstance rebuilds a radius from the grid's edited
 * sub-property values. It uses the owning border's current radius to tell which shared values were
 * really changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class CornerRadiusConverter : ExpandableObjectConverter
	{
        /// <exclude/>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

        /// <exclude/>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The cast throws if value is some other type.
				CornerRadius cr = (CornerRadius)value;
				// All takes precedence, then the AllX/AllY pair, then the per-corner values. For
				// example, All = 4 prints "4", and AllX = 4 with AllY = 2 prints "4, 2".
				if (cr.All != null)
                    return cr.All.Value.ToString(culture);
				if (cr.AllX != null && cr.AllY != null)
					return string.Format(culture, "{0}, {1}", cr.AllX.Value, cr.AllY.Value);
                // Corner pairs are written as top-left, top-right, bottom-left, bottom-right, each
                // in X,Y order.
                return string.Format(culture, "({0},{1}), ({2},{3}), ({4},{5}), ({6},{7})", 
                    cr.TopLeftX, cr.TopLeftY, cr.TopRightX, cr.TopRightY, cr.BottomLeftX, cr.BottomLeftY, cr.BottomRightX, cr.BottomRightY);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

        /// <exclude/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <exclude/>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string str = value as string;
            if (str == null)
                return base.ConvertFrom(context, culture, value);
            if (culture == null)
                culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberStyles styles = System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands;
            // Where the decimal separator is a comma, only a comma followed by a space separates
            // the numbers, so "1,5, 2" gives 1.5 and 2. Elsewhere any comma splits, so "1.5,2"
            // gives 1.5 and 2.
            string[] arr = culture.NumberFormat.NumberDecimalSeparator == ","
                ? str.Split(new string[] { ", " }, StringSplitOptions.None)
                : str.Split(',');
            // A single number gives a uniform radius. An unparseable single value falls through to
            // the default below.
            if (arr.Length == 1)
            {
                double val;
                if (double.TryParse(arr[0], styles, culture, out val))
                {
                    return new CornerRadius(val);
                }
            }
            if (arr.Length == 2)
            {
                double vx, vy;
                if (double.TryParse(arr[0], styles, culture, out vx) && double.TryParse(arr[1], styles, culture, out vy))
                {
                    return new CornerRadius(vx, vy);
                }
            }
            // Text with more than two parts yields a default radius instead of an error. This
            // includes the four-pair form that ConvertTo writes.
            return default(CornerRadius);
        }

        /// <exclude/>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

        /// <exclude/>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
            // A null dictionary is rejected before anything else is read.
            if (propertyValues == null)
                throw new ArgumentNullException("propertyValues");
            // Rebuilding happens only when the grid is editing through a Border. Other owners get
            // the base converter's behavior.
            Border border = context.Instance as Border;
            if (border == null)
                return base.CreateInstance(context, propertyValues);
            // func reads a per-corner value. A missing entry or the value -1 counts as unset and
            // returns null.
            Func<string, double?> func = (name_) =>
                {
                    if (propertyValues.Contains(name_))
                    {
                        double dbl = (double)propertyValues[name_];
                        if (dbl != -1)
                            return dbl;
                    }
                    return null;
                };
            // func2 reads a shared value only when it is non-null and differs from the border's
            // current value, so only shared values the user changed are applied. For example, if
            // the border's All is 5, a dictionary All of 5 is ignored, while 8 is applied.
            Func<string, double?, double?> func2 = (name_, oldValue_) =>
            {
                if (propertyValues.Contains(name_))
                {
                    var dbl = (double?)propertyValues[name_];
                    if (dbl != null && ((oldValue_ == null) || (dbl.Value != oldValue_.Value)))
                        return dbl;
                }
                return null;
            };
            // Starting from the default means any corner left unset keeps the default value.
            CornerRadius cr = default(CornerRadius);
            double? val = func("TopLeftX");
            if (val != null) cr.TopLeftX = val.Value;
            val = func("TopRightX");
            if (val != null) cr.TopRightX = val.Value;
            val = func("BottomRightX");
            if (val != null) cr.BottomRightX = val.Value;
            val = func("BottomLeftX");
            if (val != null) cr.BottomLeftX = val.Value;

            val = func("TopLeftY");
            if (val != null) cr.TopLeftY = val.Value;
            val = func("TopRightY");
            if (val != null) cr.TopRightY = val.Value;
            val = func("BottomRightY");
            if (val != null) cr.BottomRightY = val.Value;
            val = func("BottomLeftY");
            if (val != null) cr.BottomLeftY = val.Value;

            // Shared values are assigned after the corners, with All last. When several shared
            // values changed, All is therefore the final assignment.
            val = func2("AllX", border.CornerRadius.AllX);
            if (val != null) cr.AllX = val.Value;
            val = func2("AllY", border.CornerRadius.AllY);
            if (val != null) cr.AllY = val.Value;
            val = func2("All", border.CornerRadius.All);
            if (val != null) cr.All = val.Value;

            return cr;
        }

        /// <exclude/>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <exclude/>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // The shared radii are listed first, then each corner's X and Y. The non-sorting
            // collection keeps this order in the grid.
            NonSortingPropertyDescriptorCollection c = new NonSortingPropertyDescriptorCollection(
                new PropertyDescriptor[]{
                base.GetProperties(context, value, attributes).Find("All", false),
                base.GetProperties(context, value, attributes).Find("AllX", false),
                base.GetProperties(context, value, attributes).Find("AllY", false),

            base.GetProperties(context, value, attributes).Find("TopLeftX", false),
            base.GetProperties(context, value, attributes).Find("TopLeftY", false),
            base.GetProperties(context, value, attributes).Find("TopRightX", false),
            base.GetProperties(context, value, attributes).Find("TopRightY", false),
            base.GetProperties(context, value, attributes).Find("BottomLeftX", false),
            base.GetProperties(context, value, attributes).Find("BottomLeftY", false),
            base.GetProperties(context, value, attributes).Find("BottomRightX", false),
            base.GetProperties(context, value, attributes).Find("BottomRightY", false)});
            return c;
        }
    }
}
