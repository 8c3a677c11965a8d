// Core theme types of C1.Win.C1Themes that no part holds, written from their callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>Describes how a theme item treats its children.</summary>
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ThemeItemAttrs
    {
        None = 0,
        /// <summary>The item creates its children itself (InitChildren); reading only fills them.</summary>
        InitChildren = 1,
        /// <summary>The item's list of children cannot be changed.</summary>
        FixedChildren = 2,
        /// <summary>The item's whole subtree cannot be changed.</summary>
        FixedTree = 4,
    }

    /// <summary>Kinds of background; the two-colour and multi-colour kinds combine a colour bit with a mode bit.</summary>
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ThemeBackgroundType
    {
        Solid = 1,
        LinearGradient = 2,
        RadialGradient = 4,
        TwoColorGradient = 8,
        MultiColorGradient = 16,
        Leniar = LinearGradient,
        Radial = RadialGradient,
        Multi = MultiColorGradient,
        GradientMode = LinearGradient | RadialGradient,
        GradientColor = TwoColorGradient | MultiColorGradient,
        Gradient = GradientMode | GradientColor,
        TwoColorLinear = TwoColorGradient | LinearGradient,
        TwoColorRadial = TwoColorGradient | RadialGradient,
        MultiColorLinear = MultiColorGradient | LinearGradient,
        MultiColorRadial = MultiColorGradient | RadialGradient,
        All = Solid | Gradient,
    }

    /// <summary>Options of a background property.</summary>
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BackgroundFlags
    {
        None = 0,
        AllowTransparent = 1,
    }

    /// <summary>How a property is linked to the property it takes its value from.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum RefType
    {
        None,
        /// <summary>Linked explicitly by its Ref.</summary>
        Ref,
        /// <summary>Linked to the property of the same name in a parent item.</summary>
        ParentRef,
    }

    /// <summary>Where a property's value comes from.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ValueSource
    {
        None,
        Value,
        Reference,
        Default,
    }

    /// <summary>A default value of a property: either none, or a value.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct DefaultValue
    {
        public static readonly DefaultValue NoValue = new DefaultValue();

        public DefaultValue(object value)
        {
            Value = value;
            HasValue = true;
        }

        public object Value { get; }
        public bool HasValue { get; }
    }

    /// <summary>A saved state of a theme item, compared to find out whether the item changed.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ItemState
    {
        /// <summary>The item the property was linked to; compared by identity.</summary>
        public ThemeItem Ref;
        public abstract bool Compare(ItemState value);
    }

    /// <summary>A composite value (background, gradient) that holds links to theme items.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IThemeItemRefOwner
    {
        bool IsStateEqual(object obj);
        bool ContainsReference(ThemeItem r);
        void GetReferences(List<ThemeItem> references);
        object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);
    }

    /// <summary>Called for each item by ThemeItemCollection.IterateItems; false stops the iteration.</summary>
    public delegate bool ThemeItemIterate<T>(ThemeItem item, T callbackData);

    public delegate void ThemeEventHandler(object sender, ThemeEventArgs e);
    public delegate void ObjectThemeEventHandler(object sender, ObjectThemeEventArgs e);
    public delegate void ApplicationThemeEventHandler(ThemeEventArgs e);
}

namespace C1.Win.C1Themes
{
    /// <summary>Format of a saved theme: plain XML, or XML in a zip archive.</summary>
    public enum C1ThemeFormat
    {
        Xml,
        Compressed,
    }

    /// <summary>Family of the built-in themes that a theme's settings derive from.</summary>
    public enum ThemeFamily
    {
        None,
        Office2016,
        Material,
    }

    /// <summary>Direction of a linear gradient; the values match the shared GradientMode.</summary>
    public enum LinearGradientMode
    {
        Horizontal = 1,
        Vertical = 2,
        DiagonalDown = 3,
        DiagonalUp = 4,
    }

    /// <summary>An object that takes part in theming and may refuse a theme change.</summary>
    public interface IC1Themeable
    {
        bool AllowThemeChange { get; }
        void OnThemeChanging(string themeName);
        void OnThemeChanged(string themeName);
    }

    /// <summary>Layout of a grid's background image, set when the serializer converts the older format.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum Flex_ImageAlignEnum
    {
        LeftTop, LeftCenter, LeftBottom,
        CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom,
        Stretch, Tile, TileStretch, Hide,
    }

    /// <summary>Alignment of a background image in the older theme format that the serializer converts.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ImageAlignment
    {
        LeftTop, LeftCenter, LeftBottom,
        CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom,
    }
}
