// Written from their callers (231's colour picker, whose template parts they are); no part holds the input
// assembly's drop-down button or validation decorator.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Input
{
    /// <summary>
    /// Where a drop-down opens relative to its header.
    /// </summary>
    public enum DropDownDirection
    {
        /// <summary>Below the header, or above it when there is no room below.</summary>
        BelowOrAbove,
        /// <summary>Above the header, or below it when there is no room above.</summary>
        AboveOrBelow,
        /// <summary>Always below the header.</summary>
        ForceBelow,
        /// <summary>Always above the header.</summary>
        ForceAbove,
    }

    /// <summary>
    /// A button that opens and closes a drop-down.
    /// </summary>
    public class C1DropDownButton : HeaderedContentControl
    {
        /// <summary>
        /// Identifies the <see cref="IsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(C1DropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((C1DropDownButton)d).OnIsDropDownOpenChanged()));

        /// <summary>
        /// Identifies the <see cref="DropDownDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownDirectionProperty = DependencyProperty.Register(
            nameof(DropDownDirection), typeof(DropDownDirection), typeof(C1DropDownButton), new PropertyMetadata(DropDownDirection.BelowOrAbove));

        static C1DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDownButton), new FrameworkPropertyMetadata(typeof(C1DropDownButton)));
        }

        /// <summary>
        /// Gets or sets whether the drop-down is open.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets where the drop-down opens.
        /// </summary>
        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        /// <summary>
        /// Occurs when the drop-down opens or closes.
        /// </summary>
        public event EventHandler IsDropDownOpenChanged;

        protected virtual void OnIsDropDownOpenChanged()
        {
            IsDropDownOpenChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A click on the button opens a closed drop-down and closes an open one.
        /// </summary>
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!e.Handled)
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Shows the validation state of the control it decorates.
    /// </summary>
    public class C1ValidationDecorator : ContentControl
    {
        static C1ValidationDecorator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ValidationDecorator), new FrameworkPropertyMetadata(typeof(C1ValidationDecorator)));
        }
    }
}
