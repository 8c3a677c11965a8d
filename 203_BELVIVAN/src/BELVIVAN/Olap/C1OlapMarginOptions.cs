using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents control that provides UI to configure page margins.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = TopMarginEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = LeftMarginEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = BottomMarginEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = RightMarginEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = TopPaddingEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = LeftPaddingEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = BottomPaddingEditorElementName, Type = typeof(C1NumericBox))]
    [TemplatePart(Name = RightPaddingEditorElementName, Type = typeof(C1NumericBox))]
    public class C1OlapMarginOptions : Control
    {
        #region Fields

        /// <summary>
        /// These fields are filled only in OnApplyTemplate. Before that, or after a failed apply in
        /// the designer, they may be null.
        /// </summary>
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";

        internal C1NumericBox _elementTopMarginEditor;
        internal const string TopMarginEditorElementName = "TopMarginEditor";

        internal C1NumericBox _elementLeftMarginEditor;
        internal const string LeftMarginEditorElementName = "LeftMarginEditor";

        internal C1NumericBox _elementBottomMarginEditor;
        internal const string BottomMarginEditorElementName = "BottomMarginEditor";

        internal C1NumericBox _elementRightMarginEditor;
        internal const string RightMarginEditorElementName = "RightMarginEditor";

        internal C1NumericBox _elementTopPaddingEditor;
        internal const string TopPaddingEditorElementName = "TopPaddingEditor";

        internal C1NumericBox _elementLeftPaddingEditor;
        internal const string LeftPaddingEditorElementName = "LeftPaddingEditor";

        internal C1NumericBox _elementBottomPaddingEditor;
        internal const string BottomPaddingEditorElementName = "BottomPaddingEditor";

        internal C1NumericBox _elementRightPaddingEditor;
        internal const string RightPaddingEditorElementName = "RightPaddingEditor";
        #endregion

        #region Dependency properties
        /// <summary>
        /// Identifies TopMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty TopMarginProperty = DependencyProperty.Register(
            "TopMargin",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies LeftMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftMarginProperty = DependencyProperty.Register(
            "LeftMargin",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies BottomMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty BottomMarginProperty = DependencyProperty.Register(
            "BottomMargin",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies RightMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty RightMarginProperty = DependencyProperty.Register(
            "RightMargin",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies TopPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty TopPaddingProperty = DependencyProperty.Register(
            "TopPadding",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies LeftPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftPaddingProperty = DependencyProperty.Register(
            "LeftPadding",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies BottomPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty BottomPaddingProperty = DependencyProperty.Register(
            "BottomPadding",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);

        /// <summary>
        /// Identifies RightPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty RightPaddingProperty = DependencyProperty.Register(
            "RightPadding",
            typeof(Double),
            typeof(C1OlapMarginOptions),
            null);
        #endregion

        #region ctor
        /// <summary>
        /// Points the default style key at this type, so the theme's style supplies the template
        /// with the eight numeric editors.
        /// </summary>
        static C1OlapMarginOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapMarginOptions), new FrameworkPropertyMetadata(typeof(C1OlapMarginOptions)));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the top margin of the page.
        /// </summary>
        public Double TopMargin
        {
            get
            {
                return (Double)GetValue(TopMarginProperty);
            }
            set
            {
                SetValue(TopMarginProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the left margin of the page.
        /// </summary>
        public Double LeftMargin
        {
            get
            {
                return (Double)GetValue(LeftMarginProperty);
            }
            set
            {
                SetValue(LeftMarginProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bottom margin of the page.
        /// </summary>
        public Double BottomMargin
        {
            get
            {
                return (Double)GetValue(BottomMarginProperty);
            }
            set
            {
                SetValue(BottomMarginProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the right margin of the page.
        /// </summary>
        public Double RightMargin
        {
            get
            {
                return (Double)GetValue(RightMarginProperty);
            }
            set
            {
                SetValue(RightMarginProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the top padding of the page.
        /// </summary>
        public Double TopPadding
        {
            get
            {
                return (Double)GetValue(TopPaddingProperty);
            }
            set
            {
                SetValue(TopPaddingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the left padding of the page.
        /// </summary>
        public Double LeftPadding
        {
            get
            {
                return (Double)GetValue(LeftPaddingProperty);
            }
            set
            {
                SetValue(LeftPaddingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bottom padding of the page.
        /// </summary>
        public Double BottomPadding
        {
            get
            {
                return (Double)GetValue(BottomPaddingProperty);
            }
            set
            {
                SetValue(BottomPaddingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the right padding of the page.
        /// </summary>
        public Double RightPadding
        {
            get
            {
                return (Double)GetValue(RightPaddingProperty);
            }
            set
            {
                SetValue(RightPaddingProperty, value);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each missing or wrongly typed part adds a message here, so every problem with the
            // template is reported together.
            string errors = string.Empty;
            // The base call runs before the lookups, so the named parts exist when
            // GetTemplateChild is called.
            base.OnApplyTemplate();
            // Every part is marked required. Without any one of them, applying the template fails
            // outside the designer.
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            // The editors are only looked up here and never wired in this code. Any link between
            // an editor and a property has to come from the template.
            _elementTopMarginEditor = GetTemplateChild<C1NumericBox>(TopMarginEditorElementName, true, ref errors);
            _elementLeftMarginEditor = GetTemplateChild<C1NumericBox>(LeftMarginEditorElementName, true, ref errors);
            _elementBottomMarginEditor = GetTemplateChild<C1NumericBox>(BottomMarginEditorElementName, true, ref errors);
            _elementRightMarginEditor = GetTemplateChild<C1NumericBox>(RightMarginEditorElementName, true, ref errors);
            _elementTopPaddingEditor = GetTemplateChild<C1NumericBox>(TopPaddingEditorElementName, true, ref errors);
            _elementLeftPaddingEditor = GetTemplateChild<C1NumericBox>(LeftPaddingEditorElementName, true, ref errors);
            _elementBottomPaddingEditor = GetTemplateChild<C1NumericBox>(BottomPaddingEditorElementName, true, ref errors);
            _elementRightPaddingEditor = GetTemplateChild<C1NumericBox>(RightPaddingEditorElementName, true, ref errors);

            // Unlike the header options, there is no follow-up step on success. The method simply
            // ends once all the parts are found.
            if (!String.IsNullOrEmpty(errors))
            {
                // With no template there are no parts to complain about, so the errors are
                // ignored.
                if (Template == null)
                {
                    return;
                }
                // In the designer, a template with missing parts is allowed through, so the
                // designer can still show it. At run time it throws.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // Built with the invariant culture, so the message does not change with the
                    // user's locale.
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapMarginOptions.\nDetails: {0}", errors));
                }
            }
        }
        #endregion

        #region Template parts

        /// <summary>
        /// Gets a template child with specified name.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // If the part is missing or of another type, the as cast returns null. The verifier
            // records the problem in errors.
            var element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        /// <summary>
        /// Gets a template resource with specified key.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Only the given root's own Resources dictionary is searched. A missing key gives
            // null, which is then reported through errors.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shortcut that fixes the resource type to Storyboard.
        /// </summary>
        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
