/*
 * Implements a button that adds dependency properties for mouse-over, pressed and focus brushes, a
 * corner radius and a border alignment, each paired with a field marked C1DependencyProperty. The
 * change callbacks of these properties do nothing here, so they only store values for styles or
 * templates to read. On the first template application the license is validated. Later
 * applications finalize the previous UI before building the new one. Dispose finalizes the UI only
 * if a template was applied, and raises Disposed on every call.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.Util.Localization;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Windows.System;
using Control = Microsoft.UI.Xaml.Controls.Control;
using DependencyObject = Microsoft.UI.Xaml.DependencyObject;
using FocusState = Microsoft.UI.Xaml.FocusState;

namespace C1.WinUI.Core
{
    [C1Control]
    public class C1Button : Button, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Each field below carries the C1DependencyProperty attribute and has the same name as a
        /// registered property further down, with the underscore dropped.
        /// </summary>
        [C1DependencyProperty]
        Microsoft.UI.Xaml.Media.Brush _mouseOverBrush;

        [C1DependencyProperty]
        Microsoft.UI.Xaml.Media.Brush _pressedBrush;

        [C1DependencyProperty]
        Microsoft.UI.Xaml.Media.Brush _focusBrush;

        [C1DependencyProperty]
        CornerRadius _cornerRadius;

        [C1DependencyProperty]
        BorderAlignment _borderAlignment;

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #region ** initializing

        public C1Button()
        {
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1Button);
            InitializeModel();
        }

        /// <summary>
        /// Validation runs only on the first application, because IsUIInitialized stays true until
        /// Dispose clears it.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                LicenseHelper.Validate(typeof(C1Button), this);
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            InitializeUI();
        }

        #endregion

        #region ** Dispose

        public bool IsDisposed { get; private set; }

        public ISite Site { get; set; }
        public event EventHandler Disposed;

        /// <summary>
        /// After Dispose clears the flag, a new template application validates the license again.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region ** UI

        private void InitializeModel()
        {

        }

        private void InitializeUI()
        {

        }

        private void FinalizeUI()
        {

        }

        #endregion

        #region ** properties

        /// <summary>
        /// Defaults to null. The empty change callback means a new brush is only stored.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1Button, Microsoft.UI.Xaml.Media.Brush>(
            nameof(MouseOverBrush),
            null,
            default,
            (c, o, n) =>
            {
            },
            false);

        public Microsoft.UI.Xaml.Media.Brush MouseOverBrush
        {
            get
            {
                return (Microsoft.UI.Xaml.Media.Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1Button, Microsoft.UI.Xaml.Media.Brush>(
            nameof(PressedBrush),
            null,
            default,
            (c, o, n) =>
            {
            },
            false);

        public Microsoft.UI.Xaml.Media.Brush PressedBrush
        {
            get
            {
                return (Microsoft.UI.Xaml.Media.Brush)GetValue(PressedBrushProperty);
            }
            set
            {
                SetValue(PressedBrushProperty, value);
            }
        }

        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1Button, Microsoft.UI.Xaml.Media.Brush>(
            nameof(FocusBrush),
            null,
            default,
            (c, o, n) =>
            {
            },
            false);

        public Microsoft.UI.Xaml.Media.Brush FocusBrush
        {
            get
            {
                return (Microsoft.UI.Xaml.Media.Brush)GetValue(FocusBrushProperty);
            }
            set
            {
                SetValue(FocusBrushProperty, value);
            }
        }

        /// <summary>
        /// This declaration hides the inherited Control.CornerRadius. Code typed as C1Button reads
        /// and writes this separate property, while code typed as Control or Button reaches the
        /// base one.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1Button, CornerRadius>(
            nameof(CornerRadius),
            default(CornerRadius),
            default,
            (c, o, n) =>
            {
            },
            false);

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Inner, the same as C1Border.BorderAlignment.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty =
            DependencyPropertyEx.Register<C1Button, BorderAlignment>(
            nameof(BorderAlignment),
            BorderAlignment.Inner,
            default,
            (c, o, n) =>
            {
            },
            false);

        public BorderAlignment BorderAlignment
        {
            get
            {
                return (BorderAlignment)GetValue(BorderAlignmentProperty);
            }
            set
            {
                SetValue(BorderAlignmentProperty, value);
            }
        }

        #endregion
    }
}
