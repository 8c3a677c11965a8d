/*
 * Provides the editor for page header and footer text: six text boxes, one for each of the left,
 * center and right slots of the header and footer, two separator check boxes, and a presets menu
 * that inserts placeholder tokens. OnApplyTemplate looks up every named template part and collects
 * a description of each lookup problem in one error string. Only when that string stays empty does
 * it attach focus handlers to the six text boxes and a click handler to the menu. The focus
 * handler records the last focused box in a shared field, and a menu click appends the token for
 * the clicked item to that box's text. The public properties are plain dependency-property
 * wrappers, and nothing in this class copies their values to or from the parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents control that provides UI for the options of page header and footer.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderLeftElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = HeaderCenterElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = HeaderRightElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = FooterLeftElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = FooterCenterElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = FooterRightElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = HeaderSeparatorElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = FooterSeparatorElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = PresetsMenuElementName, Type = typeof(C1Menu))]
    [TemplatePart(Name = PageNumberElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = PageCountElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = CurrentDateElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = CurrentTimeElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = TitleElementName, Type = typeof(C1MenuItem))]
    public class C1OlapHeaderOptions : Control
    {
        #region Fields

        /// <summary>
        /// Text box that most recently received focus, or null until one does. It is not cleared
        /// when focus moves away, so a later menu click still targets the box the user last edited.
        /// </summary>
        TextBox _activeTextBox;

        /// <summary>
        /// Each _element field pairs with the constant naming its template part. OnApplyTemplate
        /// fills the fields, and they stay null for any part the template lacks.
        /// </summary>
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";

        internal TextBox _elementHeaderLeft;
        /// <summary>
        /// The six text-slot constants also serve as the names of the dependency properties
        /// registered below, so renaming a part constant also renames the public dependency
        /// property.
        /// </summary>
        internal const string HeaderLeftElementName = "HeaderLeft";

        internal TextBox _elementHeaderCenter;
        internal const string HeaderCenterElementName = "HeaderCenter";

        internal TextBox _elementHeaderRight;
        internal const string HeaderRightElementName = "HeaderRight";

        internal TextBox _elementFooterLeft;
        internal const string FooterLeftElementName = "FooterLeft";

        internal TextBox _elementFooterCenter;
        internal const string FooterCenterElementName = "FooterCenter";

        internal TextBox _elementFooterRight;
        internal const string FooterRightElementName = "FooterRight";

        internal CheckBox _elementHeaderSeparator;
        internal const string HeaderSeparatorElementName = "HeaderSeparator";

        internal CheckBox _elementFooterSeparator;
        internal const string FooterSeparatorElementName = "FooterSeparator";

        internal C1Menu _elementPresetsMenu;
        internal const string PresetsMenuElementName = "PresetsMenu";

        /// <summary>
        /// The five preset items are compared by reference in the menu click handler to choose
        /// which token to insert.
        /// </summary>
        internal C1MenuItem _elementPageNumber;
        internal const string PageNumberElementName = "PageNumber";

        internal C1MenuItem _elementPageCount;
        internal const string PageCountElementName = "PageCount";

        internal C1MenuItem _elementCurrentDate;
        internal const string CurrentDateElementName = "CurrentDate";

        internal C1MenuItem _elementCurrentTime;
        internal const string CurrentTimeElementName = "CurrentTime";

        internal C1MenuItem _elementTitle;
        internal const string TitleElementName = "Title";

        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies HeaderLeft dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderLeftProperty = DependencyProperty.Register(
            HeaderLeftElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies HeaderCenter dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderCenterProperty = DependencyProperty.Register(
            HeaderCenterElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies HeaderRight dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderRightProperty = DependencyProperty.Register(
            HeaderRightElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies FooterLeft dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterLeftProperty = DependencyProperty.Register(
            FooterLeftElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies FooterCenter dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterCenterProperty = DependencyProperty.Register(
            FooterCenterElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies FooterRight dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterRightProperty = DependencyProperty.Register(
            FooterRightElementName,
            typeof(string),
            typeof(C1OlapHeaderOptions),
            null);

        /// <summary>
        /// Identifies ShowHeaderSeparator dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderSeparatorProperty = DependencyProperty.Register(
            "ShowHeaderSeparator",
            typeof(bool),
            typeof(C1OlapHeaderOptions),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies ShowFooterSeparator dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowFooterSeparatorProperty = DependencyProperty.Register(
            "ShowFooterSeparator",
            typeof(bool),
            typeof(C1OlapHeaderOptions),
            new PropertyMetadata(true));

        #endregion

        #region ctor

        /// <summary>
        /// Overrides the default style key so that the theme style keyed by this type supplies the
        /// control template. Without it the control would look up the base Control style.
        /// </summary>
        static C1OlapHeaderOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapHeaderOptions), new FrameworkPropertyMetadata(typeof(C1OlapHeaderOptions)));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs only after every required part was found, so the fields it dereferences here are
        /// non-null. Each template application subscribes the handlers on the newly fetched parts.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            _elementHeaderLeft.GotFocus += _element_GotFocus;
            _elementHeaderCenter.GotFocus += _element_GotFocus;
            _elementHeaderRight.GotFocus += _element_GotFocus;
            _elementFooterLeft.GotFocus += _element_GotFocus;
            _elementFooterCenter.GotFocus += _element_GotFocus;
            _elementFooterRight.GotFocus += _element_GotFocus;
            // ItemClick on the menu is the only event this control handles for preset insertion.
            // Individual menu items are not subscribed.
            _elementPresetsMenu.ItemClick += _elementPresetsMenu_ItemClick;
        }

        /// <summary>
        /// Inserts a placeholder token into the text box that last had focus, based on which preset
        /// item raised the click.
        /// </summary>
        private void _elementPresetsMenu_ItemClick(object sender, SourcedEventArgs e)
        {
            // If no text box has received focus yet, the click is ignored.
            if (_activeTextBox != null)
            {
                // If the source is not a menu item, or not one of the five presets, mi matches no
                // branch. The format then stays empty and the append below leaves the text
                // unchanged.
                var mi = e.Source as C1MenuItem;
                var format = string.Empty;
                if (mi == _elementPageCount)
                {
                    format = "&[PageCount]";
                }
                else if (mi == _elementPageNumber)
                {
                    format = "&[Page]";
                }
                else if (mi == _elementCurrentDate)
                {
                    format = "&[Date]";
                }
                else if (mi == _elementCurrentTime)
                {
                    format = "&[Time]";
                }
                else if (mi == _elementTitle)
                {
                    format = "&[ViewTitle]";
                }
                // Appends at the end of the text regardless of caret position or selection. For
                // example, with FooterCenter holding "Page " and PageNumber clicked, the text
                // becomes "Page &[Page]".
                _activeTextBox.Text += format;
            }
        }

        /// <summary>
        /// Subscribed only on the six header and footer text boxes, so sender is one of them.
        /// </summary>
        private void _element_GotFocus(object sender, RoutedEventArgs e)
        {
            _activeTextBox = sender as TextBox;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the text in the left header.
        /// </summary>
        public string HeaderLeft
        {
            // These wrappers only forward to GetValue and SetValue. Bindings and styles set the
            // dependency property directly and never run this code, so the setter must stay free
            // of extra logic.
            get
            {
                // HeaderLeft was registered without metadata, so its default is null and the cast
                // yields null until a value is set.
                return (string)GetValue(HeaderLeftProperty);
            }
            set
            {
                SetValue(HeaderLeftProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text in the central header.
        /// </summary>
        public string HeaderCenter
        {
            get
            {
                return (string)GetValue(HeaderCenterProperty);
            }
            set
            {
                SetValue(HeaderCenterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text in the right header.
        /// </summary>
        public string HeaderRight
        {
            get
            {
                return (string)GetValue(HeaderRightProperty);
            }
            set
            {
                SetValue(HeaderRightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text in the left footer.
        /// </summary>
        public string FooterLeft
        {
            get
            {
                return (string)GetValue(FooterLeftProperty);
            }
            set
            {
                SetValue(FooterLeftProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text in the central footer.
        /// </summary>
        public string FooterCenter
        {
            get
            {
                return (string)GetValue(FooterCenterProperty);
            }
            set
            {
                SetValue(FooterCenterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text in the right footer.
        /// </summary>
        public string FooterRight
        {
            get
            {
                return (string)GetValue(FooterRightProperty);
            }
            set
            {
                SetValue(FooterRightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the header should show a separator.
        /// </summary>
        public bool ShowHeaderSeparator
        {
            get
            {
                // ShowHeaderSeparator is registered with default metadata of true, so the unboxing
                // cast always receives a bool.
                return (bool)GetValue(ShowHeaderSeparatorProperty);
            }
            set
            {
                SetValue(ShowHeaderSeparatorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the footer should show a separator.
        /// </summary>
        public bool ShowFooterSeparator
        {
            get
            {
                return (bool)GetValue(ShowFooterSeparatorProperty);
            }
            set
            {
                SetValue(ShowFooterSeparatorProperty, value);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Accumulates lookup messages across all the part fetches below. A non-empty value
            // afterwards is treated as template failure.
            string errors = string.Empty;
            // The base implementation runs first, and the parts are then fetched by name from the
            // newly applied template.
            base.OnApplyTemplate();
            // Every part is fetched with required set to true, so each one missing or of the wrong
            // type adds to errors rather than stopping the sequence. A single exception can then
            // report all problems at once.
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementHeaderLeft = GetTemplateChild<TextBox>(HeaderLeftElementName, true, ref errors);
            _elementHeaderCenter = GetTemplateChild<TextBox>(HeaderCenterElementName, true, ref errors);
            _elementHeaderRight = GetTemplateChild<TextBox>(HeaderRightElementName, true, ref errors);
            _elementFooterLeft = GetTemplateChild<TextBox>(FooterLeftElementName, true, ref errors);
            _elementFooterCenter = GetTemplateChild<TextBox>(FooterCenterElementName, true, ref errors);
            _elementFooterRight = GetTemplateChild<TextBox>(FooterRightElementName, true, ref errors);
            _elementHeaderSeparator = GetTemplateChild<CheckBox>(HeaderSeparatorElementName, true, ref errors);
            _elementFooterSeparator = GetTemplateChild<CheckBox>(FooterSeparatorElementName, true, ref errors);
            _elementPresetsMenu = GetTemplateChild<C1Menu>(PresetsMenuElementName, true, ref errors);
            _elementPageNumber = GetTemplateChild<C1MenuItem>(PageNumberElementName, true, ref errors);
            _elementPageCount = GetTemplateChild<C1MenuItem>(PageCountElementName, true, ref errors);
            _elementCurrentDate = GetTemplateChild<C1MenuItem>(CurrentDateElementName, true, ref errors);
            _elementCurrentTime = GetTemplateChild<C1MenuItem>(CurrentTimeElementName, true, ref errors);
            _elementTitle = GetTemplateChild<C1MenuItem>(TitleElementName, true, ref errors);

            if (!String.IsNullOrEmpty(errors))
            {
                // When no template is set at all, the method returns quietly, without throwing and
                // without hooking any handlers.
                if (Template == null)
                {
                    return;
                }
                // In design mode a broken template is tolerated so the designer can still render.
                // At run time it raises an exception listing every collected problem, formatted
                // with the invariant culture.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapHeaderOptions.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Handlers are attached only on a fully successful lookup, so a partially applied
                // template never gets focus or menu wiring.
                OnAfterApplyTemplate();
            }
        }
        #endregion

        #region Template parts

        /// <summary>
        /// Gets a template child with specified name.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // The base GetTemplateChild lookup returns null if the name is absent. The as T cast
            // also yields null for an element of another type, so callers rely on errors instead
            // of the return value to detect problems.
            var element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        /// <summary>
        /// Gets a template resource with specified key.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Reads a resource by key from the given root element's dictionary. The indexer result
            // is verified and cast the same way as template children, with "resource" as the kind
            // reported in errors.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shortcut that fetches a Storyboard resource through the generic overload with the same
        /// verification and error accumulation.
        /// </summary>
        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors) 
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
