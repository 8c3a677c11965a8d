/*
 * A content control used as one color cell. IsSelected and IsMouseOver each run a change callback
 * that raises the button above its siblings and moves it to the matching visual state, while Color
 * only stores a value and triggers no update. Click is raised from the mouse handler set up at
 * construction.
 */
using BELVIVAN.Input;
using BELVIVAN;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Xaml;
using System.Runtime.Versioning;
using BELVIVAN.Core;
using BELVIVAN.TabControl;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace BELVIVAN.ColorPicker
{
    [C1Control]
	[TemplateVisualState(Name = "Selected", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public partial class C1ColorButton : ContentControl, IComponent, IDisposable
    {

		/// <summary>
        /// Occurs when button is clicked.
        /// </summary>
        public event RoutedEventHandler Click;

        /// <summary>
		/// Identifies the <see cref="C1ColorButton.IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<C1ColorButton, bool>(nameof(IsSelected), false, null,
            (c, o, n) => c.OnIsSelectedChanged(),
            false);

        /// <summary>
		/// Identifies the <see cref="C1ColorButton.IsMouseOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty =
            DependencyPropertyEx.Register<C1ColorButton, bool>(nameof(IsMouseOver), false, null,
            (c, o, n) => c.OnIsMouseOverChanged(),
            false);

		
        /// <summary>
		/// Identifies the <see cref="C1ColorButton.Color"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ColorProperty =
            DependencyPropertyEx.Register<C1ColorButton, Color>(nameof(Color), Colors.Transparent, null,
            (c, o, n) => {},
            false);

        static C1ColorButton()
        {
            // Makes WPF pick the default style keyed by this type, which supplies the template and
            // its visual states.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorButton), new FrameworkPropertyMetadata(typeof(C1ColorButton)));
        }

		private void UpdateZIndex()
        {
			// A selected or hovered button gets ZIndex 1 so it draws over neighbours in the same
			// panel; all others drop back to 0.
			System.Windows.Controls.Panel.SetZIndex(this,  IsSelected || IsMouseOver ? 1 : 0);
        }
        internal Point Location
        {
            get;
            set;
        }

        /// <summary>
        /// Checks run in priority order: Selected beats MouseOver while enabled, and Disabled beats
        /// both. The four branches cover every combination of the three flags, so each call
        /// requests exactly one state. For example, enabled, selected and hovered gives Selected.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled == true && IsSelected == true)
            {
                VisualStateManagerEx.GoToState(this, "Selected", useTransitions);
            }

            else if (IsEnabled == true && IsMouseOver == true && IsSelected == false)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }

            else if (IsEnabled == false)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }

            else if (IsEnabled == true && IsMouseOver == false && IsSelected == false)
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }

        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The base runs first so standard change handling happens, then the new IsMouseOver
            // value is written back through the property setter.
            base.OnPropertyChanged(e);

            if (e.Property == IsMouseOverProperty)
            {
                this.IsMouseOver = (bool)e.NewValue;
            }
        }
    }
}
