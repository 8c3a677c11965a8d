// ThemeItemEditor's factory: the row editor for the item's kind. It names the *PropEditor classes, so it is
// compiled with them (GardeRel.csproj).
using System;
using System.Collections.Generic;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree
{
    public partial class ThemeItemEditor
    {
        /// <summary>
        /// The editor for items (the same one in each root, so of one kind): a property's by its value type,
        /// the plain one for items that hold no value.
        /// </summary>
        public static ThemeItemEditor Create(List<ThemeItem> themeItems)
        {
            ThemeItem item = themeItems[0];
            if (!(item is ThemePropBase))
                return new ThemeItemEditor();
            if (item is ColorProp)
                return new ColorPropEditor();
            if (item is BoolProp)
                return new BoolPropEditor();
            if (item is ImageProp)
                return new ImagePropEditor();
            if (item is FontNameProp)
                return new FontNamePropEditor();
            if (item is StringProp)
                return new StringPropEditor();
            if (item is FontSizeProp)
                return new FontSizePropEditor();
            if (item is DoubleProp)
                return new DoublePropEditor();
            if (item is FontProp)
                return new FontPropEditor();
            if (item is ThicknessProp)
                return new ThicknessPropEditor();
            if (item is BackgroundProp)
                return new BackgroundPropEditor();
            if (item is GradientCenterProp)
                return new GradientCenterPropEditor();
            if (item is ColorBlendProp)
                return new ColorBlendPropEditor();
            if (item is BlendProp)
                return new BlendPropEditor();
            for (Type t = item.GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(EnumProp<>))
                    return new EnumPropEditor();
            return new ThemePropEditor();
        }
    }
}
