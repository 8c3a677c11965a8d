namespace C1.Win.RulesManager.Localization {
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Reflection;
    using System.Resources;
    
    using C1.Win.Localization;
    
    
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings {
        
        private static global::System.Resources.ResourceManager s_ResourceManager;
        
        /// <summary>
        ///   Gets a resource manager that provides access to the strings used in this
        ///   class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                return s_ResourceManager;
            }
            set {
                s_ResourceManager = value;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo UICulture {
            get {
                return global::System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conditional formatting rules.
        /// </summary>
        public static string Rules {
            get {
                // The current property getter works as the lookup key, and the English text is the
                // fallback. Renaming a property changes its key.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Conditional formatting rules");
            }
        }        
        
        /// <summary>
        ///   Looks up a localized string similar to + Add rule.
        /// </summary>
        public static string AddRule {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "+ Add rule");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applies to range.
        /// </summary>
        public static string AppliesTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Applies to range");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatting rules.
        /// </summary>
        public static string FormattingRules {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Formatting rules");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatting condition.
        /// </summary>
        public static string FormattingCondition {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Formatting condition");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string Format {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Format");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Other");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new range.
        /// </summary>
        public static string AddRange {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add new range");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid color.
        /// </summary>
        public static string SolidColor {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Solid color");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient.
        /// </summary>
        public static string Gradient {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Gradient");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min. Point.
        /// </summary>
        public static string MinPoint {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Min. Point");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Point.
        /// </summary>
        public static string MaxPoint {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max. Point");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center Point.
        /// </summary>
        public static string CenterPoint {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Center Point");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule name.
        /// </summary>
        public static string RuleName {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Rule name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text contains {0}.
        /// </summary>
        public static string TextContains {
            get {
                // The text is a format pattern. {0} is filled in by the caller.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text contains {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text doesn&apos;t contains {0}.
        /// </summary>
        public static string TextNotContains {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text doesn\'t contains {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text starts with {0}.
        /// </summary>
        public static string TextStartsWith {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text starts with {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text ends with {0}.
        /// </summary>
        public static string TextEndsWith {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text ends with {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Greater than {0}.
        /// </summary>
        public static string GreaterThan {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Greater than {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Greater than or equal to {0}.
        /// </summary>
        public static string GreaterThanOrEqualTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Greater than or equal to {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less than {0}.
        /// </summary>
        public static string LessThan {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Less than {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less than or equal to {0}.
        /// </summary>
        public static string LessThanOrEqualTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Less than or equal to {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Equal to {0}.
        /// </summary>
        public static string EqualTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Equal to {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not equal to {0}.
        /// </summary>
        public static string NotEqualTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not equal to {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Between {0} and {1}.
        /// </summary>
        public static string Between {
            get {
                // {0} and {1} are the two bounds, so translations must keep both placeholders.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Between {0} and {1}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is not in Range from {0} to {1}.
        /// </summary>
        public static string NotInRangeFromTo {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is not in Range from {0} to {1}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Formula: {0}.
        /// </summary>
        public static string CustomFormula {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Custom Formula: {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Directional.
        /// </summary>
        public static string Directional {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Directional");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shapes.
        /// </summary>
        public static string Shapes {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Shapes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicators.
        /// </summary>
        public static string Indicators {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ratings.
        /// </summary>
        public static string Ratings {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Ratings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression editor.
        /// </summary>
        public static string ExpressionEditorForm {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expression editor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop if true.
        /// </summary>
        public static string StopIfTrue {
            get {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Stop if true");
            }
        }
        
        /// <summary>
        ///   Contains string like resources.
        /// </summary>
        public static class ExpressionType {
            
            /// <summary>
            ///   Looks up a localized string similar to Contains Data.
            /// </summary>
            public static string HasData {
                get {
                    // Nested classes form separate key groups, so names that repeat outer ones,
                    // such as TextContains, can hold different texts.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Contains Data");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Doesn&apos;t contains Data.
            /// </summary>
            public static string NoData {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Doesn\'t contains Data");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Text contains....
            /// </summary>
            public static string TextContains {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text contains...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Text doesn&apos;t contains....
            /// </summary>
            public static string TextNotContains {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text doesn\'t contains...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Text starts with....
            /// </summary>
            public static string TextStartsWith {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text starts with...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Text ends with....
            /// </summary>
            public static string TextEndsWith {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text ends with...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Exact text.
            /// </summary>
            public static string TextExact {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Exact text");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Greater than....
            /// </summary>
            public static string GreaterThan {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Greater than...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Greater than or equal.
            /// </summary>
            public static string GreaterThanOrEqual {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Greater than or equal");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Less than....
            /// </summary>
            public static string LessThan {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Less than...");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Less than or equal.
            /// </summary>
            public static string LessThanOrEqual {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Less than or equal");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Equal.
            /// </summary>
            public static string Equal {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Equal");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Not equal.
            /// </summary>
            public static string NotEqual {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not equal");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is in Range.
            /// </summary>
            public static string InRange {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is in Range");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is not in Range.
            /// </summary>
            public static string NotInRange {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Is not in Range");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Custom Formula.
            /// </summary>
            public static string Formula {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Custom Formula");
                }
            }
        }

        /// <summary>
        ///   Contains string like resources.
        /// </summary>
        public static class GradientPointType {
            
            /// <summary>
            ///   Looks up a localized string similar to Min. Value.
            /// </summary>
            public static string MinValue {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Min. Value");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Max. Value.
            /// </summary>
            public static string MaxValue {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max. Value");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Numeric.
            /// </summary>
            public static string Numeric {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Numeric");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Percent.
            /// </summary>
            public static string Percent {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Percent");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Not Selected.
            /// </summary>
            public static string NotSelected {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not Selected");
                }
            }
        }
        
        /// <summary>
        ///   Contains string like resources.
        /// </summary>
        public static class ToolTip {
            
            /// <summary>
            ///   Looks up a localized string similar to Text alignment.
            /// </summary>
            public static string AlignmentButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text alignment");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bold.
            /// </summary>
            public static string BoldFontStyleButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bold");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Italic.
            /// </summary>
            public static string ItalicFontStyleButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Italic");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Underline.
            /// </summary>
            public static string UnderlineFontStyleButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Underline");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Strikeout.
            /// </summary>
            public static string StrikeoutFontStyleButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Strikeout");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Foreground color.
            /// </summary>
            public static string ForeColorButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Foreground color");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Background color.
            /// </summary>
            public static string BackColorButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Background color");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Border color.
            /// </summary>
            public static string BorderColorButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Border color");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Histogram.
            /// </summary>
            public static string HistogramButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Histogram");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Gradient histogram.
            /// </summary>
            public static string GradientHistogramButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Gradient histogram");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Icons.
            /// </summary>
            public static string IconsButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Icons");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Color at min. point.
            /// </summary>
            public static string MinPointButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Color at min. point");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Color at mid. point.
            /// </summary>
            public static string MidPointButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Color at mid. point");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Color at max. point.
            /// </summary>
            public static string MaxPointButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Color at max. point");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Enabled/Disabled.
            /// </summary>
            public static string EnabledDisabledButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enabled/Disabled");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Edit expression.
            /// </summary>
            public static string ExpressionButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit expression");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Delete.
            /// </summary>
            public static string DeleteButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Increase priority.
            /// </summary>
            public static string UpButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Increase priority");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Lower priority.
            /// </summary>
            public static string DownButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Lower priority");
                }
            }
        }
    }
}
namespace C1.Win.RulesManager.View {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Diagnostics;
    using System.Windows.Forms;
    using C1.Win.RulesManager.Accessibility;
    using C1.Win.Themes;

    using C1.Win.RulesManager.Styles;
    using C1.Framework;
    // No element below names Font; the alias named a Styles.Font of another edition (in no part).
    
    internal static class ElementExt
    {
        /// <summary>
        /// The element is marked hot and the hand cursor is shown over the host control, when there
        /// is one. The element is marked dirty only if it is not dirty already.
        /// </summary>
        internal static void Hot(this Element element)
        {
            if (element.HostControl != null)
                element.HostControl.Cursor = Cursors.Hand;
            element.IsHot = true;

            if (!element.IsDirty)
                element.SetDirty(true);
        }

        /// <summary>
        /// Hot state and the hand cursor are cleared only when the element does not have focus. A
        /// focused element stays highlighted after the mouse leaves.
        /// </summary>
        internal static void CheckHot(this Element element)
        {
            if (!element.Focused)
            {
                if (element.HostControl != null)
                    element.HostControl.Cursor = Cursors.Default;
                element.IsHot = false;

                if (!element.IsDirty)
                    element.SetDirty(true);
            }
        }

        /// <summary>
        /// Only the left button presses the element.
        /// </summary>
        internal static void HoldPress(this Element element, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                element.IsPressed = true;

                if (!element.IsDirty)
                    element.SetDirty(true);
            }
        }

        /// <summary>
        /// Only a left button release clears the pressed state.
        /// </summary>
        internal static void Release(this Element element, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                element.IsPressed = false;

                if (!element.IsDirty)
                    element.SetDirty(true);
            }
        }

        /// <summary>
        /// Returns the width left over after the element's margins, padding, border, visible
        /// children and the gaps between them are taken out. The result can be negative when the
        /// children overflow. Hidden children take no space and add no gap.
        /// </summary>
        internal static int GetFreeWidth(this Element element)
        {
            var childSpace = 0;
            var freeSpace = element.Width;

            if (element.Style != null)
            {
                childSpace = element.Style.ChildSpacing.Width;
                // One spacing is added back here because the loop below subtracts a spacing for
                // every visible child, while n children have only n - 1 gaps between them. For
                // example, a width of 200 with margins, padding and border totalling 20, a spacing
                // of 4, and two visible children 50 wide gives 200 - (20 - 4) - (50 + 4) - (50 +
                // 4) = 76.
                freeSpace -= element.Style.Margins.Width + element.Style.Padding.Width + element.Style.Border.Width - childSpace;
            }

            foreach (Element child in element.Children)
            {
                if (child.Visible)
                    freeSpace -= child.Width + childSpace;
            }

            return freeSpace;
        }

        /// <summary>
        /// The width left after margins, padding and border. It can be negative when the element is
        /// smaller than its style insets.
        /// </summary>
        internal static int GetInnerWidth(this Element element)
        {
            var innerWidth = element.Width;

            if (element.Style != null)
                innerWidth -= element.Style.Padding.Width + element.Style.Margins.Width + element.Style.Border.Width;

            return innerWidth;
        }

        /// <summary>
        /// The height left after margins, padding and border. It can be negative.
        /// </summary>
        internal static int GetInnerHeight(this Element element)
        {
            var innerHeight = element.Height;

            if (element.Style != null)
                innerHeight -= element.Style.Padding.Height + element.Style.Margins.Height + element.Style.Border.Height;

            return innerHeight;
        }
    }

    internal class BaseButtonElement : ButtonElement, IStyledButtonElement, IStyledElement, IAccessibleElement
    {
        public BaseButtonElement(ButtonType type = ButtonType.Default, string text = null) 
            : base(text)
        {
            this.Type = type;
            this.HitTestable = true;

            // Each state style starts as a copy of the base style. This lets themes change the
            // hot, pressed and hot pressed looks one at a time, without any shared instance.
            this.Style = new Style
            {
                WordWrap = false,
                FontPadding = true,
                HorizontalAlignment = C1.Framework.Alignment.Center,
                VerticalAlignment = C1.Framework.Alignment.Center
            };
            this.Style.Hot = this.Style.Clone();
            this.Style.Pressed = this.Style.Clone();
            this.Style.HotPressed = this.Style.Clone();
            // The text child gets its own style without alignment, so it does not wrap and keeps
            // font padding no matter how the button is aligned.
            GetTextElement(true).Style = new Style { WordWrap = false, FontPadding = true };
        }

        public ButtonType Type { get; private set; }

        /// <summary>
        /// A null theme leaves the button as it is. Children are restyled before the button's own
        /// style. The button is marked dirty only when a subclass supplies a base style.
        /// </summary>
        public virtual void ApplyStyle(RulesManagerStyles theme)
        {
            if (theme == null)
                return;

            foreach (object child in this.Children)
            {
                IStyledElement styledElement = child as IStyledElement;

                if (styledElement != null)
                    ApplyStyleToChild(styledElement, theme);                
            }

            BaseC1FrameworkStyle baseStyle = GetBaseStyle(theme);

            if (baseStyle != null)
            {
                if (baseStyle != null)
                    baseStyle.ApplyToStyle(this.Style);

                SetDirty(true);
            }
        }

        protected virtual void ApplyStyleToChild(IStyledElement child, RulesManagerStyles theme)
        {
            child.ApplyStyle(theme);
        }

        /// <summary>
        /// The base button has no themed style of its own. Subclasses return one to take part in
        /// theming.
        /// </summary>
        protected virtual BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return null;
        }

        public override void OnMouseEnter(EventArgs e)
        {
            this.Hot();
        }

        public override void OnMouseLeave(EventArgs e)
        {
            this.CheckHot();
        }

        /// <summary>
        /// Hover handling from the base class applies only to Default buttons. Toggle and radio
        /// buttons ignore it, so hover cannot change the state they show.
        /// </summary>
        public override void OnMouseEnterHover(EventArgs e)
        {
            if( this.Type == ButtonType.Default)
            {
                base.OnMouseEnterHover(e);

                if (!IsDirty)
                    SetDirty(true);
            }
        }

        public override void OnMouseLeaveHover(EventArgs e)
        {
            if (this.Type == ButtonType.Default)
            {
                base.OnMouseLeaveHover(e);

                if (!IsDirty)
                    SetDirty(true);
            }
        }

        /// <summary>
        /// Lost capture is passed to the base class only for Default buttons. Toggle and radio
        /// buttons keep their pressed state when capture is lost.
        /// </summary>
        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            if (this.Type == ButtonType.Default)
            {
                base.OnMouseLostCapture(e);

                if (!IsDirty)
                    SetDirty(true);
            }            
        }
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A toggle button flips its pressed state on each left press, while other button
                // types are always set to pressed. The click itself is raised later, on mouse up.
                this.IsPressed = this.Type == ButtonType.Toggle ? !this.IsPressed : true;

                if (!IsDirty)
                    SetDirty(true);
            }
        }

        /// <summary>
        /// Only a Default button returns to unpressed on release, so toggle and radio buttons keep
        /// the state that the mouse down set. Toggle and radio buttons raise Click whether they end
        /// up pressed or unpressed. A Default button raises Click only when a press began on it.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.IsPressed)
                {
                    if (this.Type == ButtonType.Default)
                    {
                        this.IsPressed = false;

                        if (!IsDirty)
                            SetDirty(true);
                    }

                    this.OnClick();        
                }
                else if(this.Type != ButtonType.Default)
                    this.OnClick();
            }
        }

        protected string DefaultToolTip { get; set; }

        /// <summary>
        /// When the button sits inside a RulesView, the view may replace the tooltip or cancel it.
        /// A cancelled tooltip comes back as an empty string, and the pressed state is passed on so
        /// toggle buttons can show a different text. Outside a RulesView the stored default text is
        /// returned unchanged.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                RulesView owner = (RulesView)this.GetParentOfType(typeof(RulesView));

                if (owner != null)
                {
                    var e = new BeforeTooltipShowEventArgs(Name, DefaultToolTip, IsPressed);
                    owner.RaiseBeforeTooltipShow(e);

                    if (e.Cancel)
                        return string.Empty;
                    
                    return e.ToolTip;
                }
                
                return DefaultToolTip;
            }
            set
            {
                // Only the default text is stored, and the getter may still swap it out through
                // the owning view.
                DefaultToolTip = value;
            }
        }

        #region IAccessibleElement

        Element IAccessibleElement.Element
        {
            get { return this; }
        }

        ArrayList IAccessibleElement.Children
        {
            // A button offers no children to accessibility clients.
            get { return null; }
        }

        string IAccessibleElement.DefaultAction
        {
            get { return "Click"; }
        }

        void IAccessibleElement.Focus()
        {
            // The call is ignored when the button cannot take focus.
            if (this.IsFocusable)
                this.Focus();
        }

        AccessibleRole IAccessibleElement.Role
        {
            get
            {
                return AccRole;
            }
        }

        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                // The accessible object is created on first use and cached, so clients always get
                // the same instance.
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }
        private string _name;
        private AccessibleObject _accObject;
        /// <summary>
        /// Element name
        /// </summary> 
        public string Name
        {
            // An assigned name always wins. Otherwise the name comes from the button type, and any
            // other type falls back to "Button".
            get 
            {
                if (_name != null)
                    return _name;
                switch (this.Type)
                {
                    case ButtonType.Default:
                        return "PushButton";
                    case ButtonType.Toggle:
                        return "ToggleButton";
                    case ButtonType.Radio:
                        return "RadioButton";
                    default:
                        return "Button";
                }
            }
            set
            {
                _name = value;
            }
        }

        string IAccessibleElement.Value
        {
            get
            {
                return AccValue;
            }
            set
            {
                // Assistive tools cannot change the value of a disabled or hidden button. Such
                // writes are ignored without an error.
                if (this.IsEnabled && this.IsVisible)
                    AccValue = value;
            }
        }

        /// <summary>
        /// By default a button has no value and ignores writes. Subclasses override this to expose
        /// one.
        /// </summary>
        protected virtual string AccValue
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Toggle buttons report the PushButton role, because only radio buttons have a role of
        /// their own. Subclasses can override this.
        /// </summary>
        protected virtual AccessibleRole AccRole
        {
            get 
            {
                if(this.Type != ButtonType.Radio)
                    return AccessibleRole.PushButton;
                return AccessibleRole.RadioButton;
            }
        }

        /// <summary>
        /// Hidden buttons are reported as unavailable, the same as disabled ones.
        /// </summary>
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates state = 0;

                if (!this.IsEnabled || !this.IsVisible)
                    state |= AccessibleStates.Unavailable;                

                if (this.IsPressed)
                    state |= AccessibleStates.Pressed;
                
                if (this.IsFocusable)
                    state |= AccessibleStates.Focusable;
                
                if (this.Focused)
                    state |= AccessibleStates.Focused;

                return state;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            if (this.Enabled && this.IsVisible)
            {                
                // This mirrors a mouse down followed by a mouse up, so assistive tools see the
                // same pressed state and Click as a real click. A Default button is pressed only
                // for the length of the click and is released afterwards.
                this.IsPressed = this.Type == ButtonType.Toggle ? !this.IsPressed : true;
                
                // For a Default button IsPressed is always true at this point, so Click is always
                // raised. The condition only matters to keep toggle buttons raising Click when the
                // flip left them unpressed.
                if( (this.IsPressed || this.Type != ButtonType.Default) )
                    this.OnClick();

                if (this.Type == ButtonType.Default)
                    this.IsPressed = false;
                
                SetDirty(true);
            }
        }
        #endregion

        #region IStyledButtonElement

        bool IStyledButtonElement.IsPressed
        {
            get { return this.IsPressed; }
            set { this.IsPressed = value; }
        }

        /// <summary>
        /// The Click handlers are passed straight to the base class event.
        /// </summary>
        event EventHandler IStyledButtonElement.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        Style IStyledElement.Style
        {
            get { return this.Style; }
        }

        bool IStyledElement.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion
    }

    internal class BaseColumnPanel : ColumnPanel, IStyledElement
    {
        /// <summary>
        /// True once the panel has been sized to its content since the last style reset.
        /// </summary>
        private bool _resized;
        
        protected RulesManagerStyles Theme { get; private set; }

        /// <summary>
        /// The first pass lays children out at their own widths. On the first layout after a style
        /// reset the panel is sized to its content. Every child is then stretched to the inner
        /// width, and a second pass runs only if some width actually changed, so a stable layout
        /// costs one pass.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);

            // _resized keeps SizeToContent from running on every layout. ResetWidth clears it when
            // a new theme can change the content size.
            if (!_resized)
            {
                SizeToContent(g, false);
                _resized = true;
            }

            // Hidden children are stretched too, so their width is already correct when they are
            // shown again.
            bool unified = false; 
            var width = this.GetInnerWidth();

            foreach (Element element in this.Children)
            {
                if (element.Width != width)
                {
                    element.Width = width;
                    unified = true;
                }                   
            }

            if (unified)
            {
                base.LayoutChildren(g);
            }
        }

        #region IStyledElement

        /// <summary>
        /// The theme is stored even when it is null. After that, a null theme changes nothing else.
        /// </summary>
        public virtual void ApplyStyle(RulesManagerStyles theme)
        {
            Theme = theme;
            
            if (theme == null)
                return;

            // Child widths are reset to -1 before the children are restyled, so that sizes from
            // the old theme do not pin the new layout, and the panel sizes to content again on its
            // next layout.
            ResetWidth();

            foreach (object child in this.Children)
            {
                IStyledElement styledElement = child as IStyledElement;

                if (styledElement != null)
                    ApplyStyleToChild(styledElement, theme);
            }

            BaseC1FrameworkStyle baseStyle = GetBaseStyle(theme);

            if (baseStyle != null && this.Style != null)
            {
                baseStyle.ApplyToStyle(this.Style);
                // Spacing from the theme is scaled for high DPI. It is then copied into every
                // state style, so the gaps do not change when the panel becomes hot or pressed.
                Size childSpace = new Size(Util.HighDpi.Scale(theme.Common.ChildSpacingHorz), Util.HighDpi.Scale(theme.Common.ChildSpacingVert));
                this.Style.ChildSpacing = childSpace;

                if (this.Style.Hot != null)
                    this.Style.Hot.ChildSpacing = childSpace;

                if (this.Style.Pressed != null)
                    this.Style.Pressed.ChildSpacing = childSpace;

                if (this.Style.HotPressed != null)
                    this.Style.HotPressed.ChildSpacing = childSpace;

                SetDirty(true);
            }
        }

        protected virtual void ApplyStyleToChild(IStyledElement child, RulesManagerStyles theme)
        {
            child.ApplyStyle(theme);
        }

        /// <summary>
        /// With the null returned here the panel keeps its own style. Subclasses return a style to
        /// apply one.
        /// </summary>
        protected virtual BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return null;
        }
        #endregion

        private void ResetWidth()
        {
            foreach(Element element in this.Children)
                element.Width = -1;

            _resized = false;
        }

        #region IStyledElement

        Style IStyledElement.Style
        {
            get { return this.Style; }
        }

        bool IStyledElement.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion
    }

    internal class BaseFlowPanel : FlowPanel, IStyledElement
    {
        /// <summary>
        /// True once child heights have been unified since the last style reset.
        /// </summary>
        private bool _unified;

        /// <summary>
        /// When false, children keep their own heights and no unification pass is made.
        /// </summary>
        public bool IsHeightUnified { get; set; }

        protected RulesManagerStyles Theme { get; private set; }

        /// <summary>
        /// The base flow panel is created with true passed to its constructor.
        /// </summary>
        public BaseFlowPanel() : base(true) { }

        /// <summary>
        /// Heights are unified only once after each style reset. A second layout pass runs only
        /// when some child height really changed.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);

            if (this.IsHeightUnified && !_unified)
            {
                if (this.UnifyHeight())
                    base.LayoutChildren(g);
            }
        }
        #region IStyledElement

        /// <summary>
        /// The theme is stored even when it is null, so Theme always holds the last theme given.
        /// With a null theme, heights, children and style are left as they were.
        /// </summary>
        public virtual void ApplyStyle(RulesManagerStyles theme)
        {
            Theme = theme;

            if (theme == null)
                return;

            // The old unified heights are cleared first, so the restyled children are measured at
            // their natural size.
            ResetHeight();

            foreach (object child in this.Children)
            {
                IStyledElement styledElement = child as IStyledElement;

                if (styledElement != null)
                    ApplyStyleToChild(styledElement, theme);
            }

            BaseC1FrameworkStyle baseStyle = GetBaseStyle(theme);

            if (baseStyle != null)
            {
                baseStyle.ApplyToStyle(this.Style);
                SetDirty(true);
            }
        }

        protected virtual void ApplyStyleToChild(IStyledElement child, RulesManagerStyles theme)
        {
            child.ApplyStyle(theme);
        }

        /// <summary>
        /// With the null returned here the panel keeps its own style. Subclasses return a style to
        /// apply one.
        /// </summary>
        protected virtual BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// This does nothing unless unification is on and has already happened. Setting -1 gives
        /// each child back its natural height, so the next layout can measure the heights again
        /// under the new theme.
        /// </summary>
        private void ResetHeight()
        {
            if (this.IsHeightUnified && _unified)
            {
                foreach (Element element in this.Children)
                    element.Height = -1;

                _unified = false;
            }
        }

        /// <summary>
        /// Every child, hidden ones included, takes the height of the tallest child. For example,
        /// heights 20, 28 and 24 all become 28. Returns true only if some height changed, which
        /// tells the caller whether another layout pass is needed. With no children nothing
        /// changes, but the panel is still marked as unified.
        /// </summary>
        private bool UnifyHeight()
        {
            var unified = false;
            var maxHeight = 0;

            foreach (Element element in this.Children)
            {
                if (element.Height > maxHeight)
                    maxHeight = element.Height;
            }

            foreach (Element element in this.Children)
            {
                if (element.Height != maxHeight)
                {
                    element.Height = maxHeight;
                    unified = true;
                }
            }

            // The flag is set even when nothing changed, so later layouts skip this work until
            // ResetHeight clears it.
            _unified = true;
            return unified;
        }
        #region IStyledElement

        Style IStyledElement.Style
        {
            get { return this.Style; }
        }

        bool IStyledElement.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion
    }
}
