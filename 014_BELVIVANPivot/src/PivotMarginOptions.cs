/*
 * A templated WPF control holding eight double dependency properties for the top, left, bottom and
 * right print margins and paddings, each defaulting to 0 with an empty change callback. Its static
 * constructor points the default-style lookup at this type, and OnApplyTemplate fetches the named
 * numeric editor parts from the template into fields. No event handlers are attached to those
 * parts in this class, so reapplying the template needs no cleanup. Dispose only clears the
 * initialization flag, sets IsDisposed and raises Disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using BELVIVAN.Core;
using BELVIVAN.Input;
using C1.Util.Licensing;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Control for the <see cref="C1PivotGrid"/> that enables setting print margins and padding.
    /// </summary>
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "TopMarginEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "LeftMarginEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "BottomMarginEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "RightMarginEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "TopPaddingEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "LeftPaddingEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "BottomPaddingEditor", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "RightPaddingEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "TopMarginEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "LeftMarginEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "BottomMarginEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "RightMarginEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "TopPaddingEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "LeftPaddingEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "BottomPaddingEditor", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "RightPaddingEditor", Type = typeof(C1NumericBox))]
    public class PivotMarginOptions : Control, System.ComponentModel.IComponent, IDisposable
    {
        #region Ctors

        /// <summary>
        /// Runs once per type. It makes WPF take the default style, and with it the template that
        /// holds the editor parts, from a style keyed by PivotMarginOptions instead of Control.
        /// </summary>
        static PivotMarginOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotMarginOptions), new FrameworkPropertyMetadata(typeof(PivotMarginOptions)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotMarginOptions"/> class.
        /// </summary>
        public PivotMarginOptions()
        {
            // The theme is resolved from this instance at construction, before any template is
            // applied; the type and instance are then passed to LicenseHelper.Validate.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(PivotMarginOptions), this);
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="TopMargin" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopMarginProperty =
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(TopMargin), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="LeftMargin" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftMarginProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(LeftMargin), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="BottomMargin" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BottomMarginProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(BottomMargin), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="RightMargin" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty RightMarginProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(RightMargin), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="TopPadding" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopPaddingProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(TopPadding), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="LeftPadding" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftPaddingProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(LeftPadding), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="BottomPadding" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BottomPaddingProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(BottomPadding), 0, 
                null, 
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="RightPadding" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty RightPaddingProperty = 
            DependencyPropertyEx.Register<PivotMarginOptions, double>(nameof(RightPadding), 0, 
                null, 
                (c, o, n) => { }, false);
        #endregion

        #region Object Model

        /// <summary>
        /// Set on each template application and cleared by Dispose. No handlers hang on the parts,
        /// so the flag guards no detaching in this class.
        /// </summary>
        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// All eight values default to 0 per their registrations. The empty change callbacks mean
        /// setting them runs no logic here, and this class adds no range check, so a value such as
        /// -5 is stored as given.
        /// </summary>
        public double TopMargin
        {
            get { return (double)GetValue(TopMarginProperty); }
            set { SetValue(TopMarginProperty, value); }
        }
        public double LeftMargin
        {
            get { return (double)GetValue(LeftMarginProperty); }
            set { SetValue(LeftMarginProperty, value); }
        }
        public double BottomMargin
        {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }
        public double RightMargin
        {
            get { return (double)GetValue(RightMarginProperty); }
            set { SetValue(RightMarginProperty, value); }
        }
        public double TopPadding
        {
            get { return (double)GetValue(TopPaddingProperty); }
            set { SetValue(TopPaddingProperty, value); }
        }
        public double LeftPadding
        {
            get { return (double)GetValue(LeftPaddingProperty); }
            set { SetValue(LeftPaddingProperty, value); }
        }
        public double BottomPadding
        {
            get { return (double)GetValue(BottomPaddingProperty); }
            set { SetValue(BottomPaddingProperty, value); }
        }
        public double RightPadding
        {
            get { return (double)GetValue(RightPaddingProperty); }
            set { SetValue(RightPaddingProperty, value); }
        }
        #endregion //Object Model

        #region Control Overrides
        public override void OnApplyTemplate()
        {
            // With no handlers attached to the parts, a repeated template application can
            // overwrite the fields directly without detaching anything first.
            base.OnApplyTemplate();
            IsUIInitialized = true;

			// Parts are fetched by name with as-casts. A missing or differently typed part leaves
			// its field null, and since nothing in this class dereferences these fields, such a
			// template causes no exception here.
			_elementRoot = GetTemplateChild("Root") as Grid;
			_elementTopMarginEditor = GetTemplateChild("TopMarginEditor") as C1NumericBox;
			_elementLeftMarginEditor = GetTemplateChild("LeftMarginEditor") as C1NumericBox;
			_elementBottomMarginEditor = GetTemplateChild("BottomMarginEditor") as C1NumericBox;
			_elementRightMarginEditor = GetTemplateChild("RightMarginEditor") as C1NumericBox;
			_elementTopPaddingEditor = GetTemplateChild("TopPaddingEditor") as C1NumericBox;
			_elementLeftPaddingEditor = GetTemplateChild("LeftPaddingEditor") as C1NumericBox;
			_elementBottomPaddingEditor = GetTemplateChild("BottomPaddingEditor") as C1NumericBox;
			_elementRightPaddingEditor = GetTemplateChild("RightPaddingEditor") as C1NumericBox;
        }

		#region Fields

		/// <summary>
		/// Template parts, null until the first OnApplyTemplate and replaced on each later one.
		/// </summary>
		Grid _elementRoot;
		C1NumericBox _elementTopMarginEditor;
		C1NumericBox _elementLeftMarginEditor;
		C1NumericBox _elementBottomMarginEditor;
		C1NumericBox _elementRightMarginEditor;
		C1NumericBox _elementTopPaddingEditor;
		C1NumericBox _elementLeftPaddingEditor;
		C1NumericBox _elementBottomPaddingEditor;
		C1NumericBox _elementRightPaddingEditor;

		#endregion

		#region IDisposable

		///<summary>
		/// Gets whether the component has been disposed.
		///</summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the <see cref="ISite"/> of the <see cref="T:System.ComponentModel.IComponent"/>.
		/// </summary>
		public System.ComponentModel.ISite Site { get; set; }

		/// <summary>
		/// Occurs when the component is disposed by a call to the
		///             <see cref="M:System.ComponentModel.IComponent.Dispose"/> method.
		/// </summary>
		public event EventHandler Disposed;

		///<summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		///</summary>
		///<filterpriority>2</filterpriority>
		public void Dispose()
		{
			// There are no handlers to detach, so the flag is simply cleared. A later
			// OnApplyTemplate sets it again, while IsDisposed stays true.
			if (this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}
			this.IsDisposed = true;
			// The delegate is copied to a local before the null check, so a handler removed
			// between the check and the call cannot lead to invoking null.
			var disposed = this.Disposed; if (disposed != null) disposed(this, new EventArgs());
		}
		#endregion
        #endregion //Control Overrides
    }
}
