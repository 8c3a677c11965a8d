/*
 * Implements a border that can draw its stroke inside, centered on, or outside the element's edge.
 * It hosts one FrameworkElement as XAML content. Once the template is applied, it looks up a
 * Border named Root and a ContentPresenter, pushes the stored content into the presenter, and
 * computes ComputedMargin: the negative of whatever part of BorderThickness lies outside the
 * element, exposed through PropertyChanged so the template can bind to it. Alignment and thickness
 * changes recompute that margin. Background, padding and brush changes go to
 * ViewEx.InvalidateDrawing instead. The static helpers give the matching stroke rectangle and
 * inner margin for the same alignment rules.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using C1.CodeGeneration;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using DependencyObject = Microsoft.UI.Xaml.DependencyObject;

namespace C1.WinUI.Core
{
    [ContentProperty(Name = nameof(Content))]
    [C1Control(CheckLicense = false)]
    public partial class C1Border : C1View, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the content even before a template exists, so it can be handed to the presenter
        /// when the template is applied.
        /// </summary>
        private FrameworkElement _content;
        private Border _border;
        private Thickness _computedMargin;
        ContentPresenter _contentPresenter;

        /// <summary>
        /// Expects template parts named Root and ContentPresenter. The margin is computed here
        /// because alignment or thickness changes made before this point were skipped while _border
        /// was null.
        /// </summary>
        protected override void InitializeUIOverride()
        {
            _border = GetTemplateChild("Root") as Border;
            _contentPresenter = GetTemplateChild("ContentPresenter") as ContentPresenter;
            _contentPresenter.Content = _content;
            UpdateBorder();
        }

        /// <summary>
        /// Detaches the children of the Root border so the previous template's visuals can be let
        /// go when the template is applied again or the control is disposed.
        /// </summary>
        protected override void FinalizeUIOverride()
        {
            VisualTreeHelper.DisconnectChildrenRecursive(_border);
        }

        public FrameworkElement Content
        {
            get
            {
                return _content;
            }
            // Before the template is applied, only the field changes. Setting null clears the
            // presenter, because the old content is removed and nothing replaces it.
            set
            {
                if (_content != value)
                {
                    if (_contentPresenter != null && _content != null)
                    {
                        _contentPresenter.Content = null;
                    }

                    _content = value;

                    if (_contentPresenter != null && _content != null)
                    {
                        _contentPresenter.Content = _content;
                    }
                }
            }
        }

        public Thickness ComputedMargin
        {
            get
            {
                return _computedMargin;
            }
            // Raises PropertyChanged only on an actual change. CallerMemberName supplies the name
            // ComputedMargin.
            private set
            {
                if(_computedMargin != value)
                {
                    _computedMargin = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the stroke rectangle relative to the element's own box. Example: with thickness
        /// 4 on every side and a 100x50 box, Center gives (-2,-2,104,54), Outer gives
        /// (-4,-4,108,58), and Inner or any other value gives (0,0,100,50).
        /// </summary>
        internal static Rect GetBorderArea(Thickness borderThickness, BorderAlignment alignment, double width, double height, bool useLayoutRounding)
        {
            Rect borderArea;

            switch (alignment)
            {
                case BorderAlignment.Center:
                    {
                        double left = borderThickness.Left / 2;
                        double top = borderThickness.Top / 2;
                        double right = borderThickness.Right / 2;
                        double bottom = borderThickness.Bottom / 2;

                        // With rounding, the left and top halves go through MathEx.Ceiling and the
                        // right and bottom halves through MathEx.Floor, matching the split used by
                        // GetBorderMargin.
                        if (useLayoutRounding)
                        {
                            left = MathEx.Ceiling(left);
                            top = MathEx.Ceiling(top);
                            right = MathEx.Floor(right);
                            bottom = MathEx.Floor(bottom);
                        }

                        borderArea = new Rect(-left, -top, width + left + right, height + top + bottom);
                        break;
                    }
                case BorderAlignment.Outer:
                    borderArea = new Rect(-borderThickness.Left, -borderThickness.Top, width + borderThickness.Left + borderThickness.Right, height + borderThickness.Top + borderThickness.Bottom);
                    break;
                default:
                    borderArea = new Rect(0, 0, width, height);
                    break;
            }

            return borderArea;
        }

        /// <summary>
        /// Returns the part of the thickness that lies inside the element, the counterpart of
        /// GetBorderArea, so that inner part plus outer part equals the thickness. Example:
        /// thickness 4 gives Center 2, Outer 0, Inner 4 on every side.
        /// </summary>
        private static Thickness GetBorderMargin(Thickness borderThickness, BorderAlignment alignment, bool useLayoutRounding)
        {
            Thickness margin;

            switch (alignment)
            {
                case BorderAlignment.Center:
                    {
                        double left = borderThickness.Left / 2;
                        double top = borderThickness.Top / 2;
                        double right = borderThickness.Right / 2;
                        double bottom = borderThickness.Bottom / 2;

                        if (useLayoutRounding)
                        {
                            left = MathEx.Ceiling(left);
                            top = MathEx.Ceiling(top);
                            right = MathEx.Floor(right);
                            bottom = MathEx.Floor(bottom);
                        }

                        margin = new Thickness(borderThickness.Left - left, borderThickness.Top - top, borderThickness.Right - right, borderThickness.Bottom - bottom);
                        break;
                    }
                case BorderAlignment.Outer:
                    margin = new Thickness(0);
                    break;
                default:
                    margin = borderThickness;
                    break;
            }

            return margin;
        }

        /// <summary>
        /// Does nothing before the template supplies Root. For an alignment other than the three
        /// handled here, ComputedMargin keeps its previous value.
        /// </summary>
        private void UpdateBorder()
        {
            if (_border != null)
            {
                if(this.BorderAlignment == BorderAlignment.Center)
                {
                    if (this.UseLayoutRounding)
                    {
                        // Example: a thickness of 3 gives -2 on the left and top (ceiling of 1.5)
                        // and -1 on the right and bottom (floor of 1.5), so each side is a whole
                        // pixel and the two add up to the full stroke. Without rounding, every
                        // side is -1.5.
                        this.ComputedMargin = ThicknessEx.Create(
                            -Math.Ceiling(this.BorderThickness.Left / 2.0),
                            -Math.Ceiling(this.BorderThickness.Top / 2.0),
                            -Math.Floor(this.BorderThickness.Right / 2.0),
                            -Math.Floor(this.BorderThickness.Bottom / 2.0));
                    }
                    else
                    {
                        this.ComputedMargin = ThicknessEx.Create(
                            -this.BorderThickness.Left / 2.0,
                            -this.BorderThickness.Top / 2.0,
                            -this.BorderThickness.Right / 2.0,
                            -this.BorderThickness.Bottom / 2.0);
                    }
                }
                else if(this.BorderAlignment ==  BorderAlignment.Outer)
                {
                    // The whole stroke lies outside the element, so the margin pushes out by the
                    // full thickness.
                    this.ComputedMargin = ThicknessEx.Create(
                        -this.BorderThickness.Left,
                        -this.BorderThickness.Top,
                        -this.BorderThickness.Right,
                        -this.BorderThickness.Bottom);
                }
                else if (this.BorderAlignment == BorderAlignment.Inner)
                {
                    this.ComputedMargin = ThicknessEx.Create(0);
                }
            }
        }

        protected override void OnBackgroundChanged()
        {
            ViewEx.InvalidateDrawing(this);
        }

        protected override void OnPaddingChanged()
        {
            ViewEx.InvalidateDrawing(this);
        }

        /// <summary>
        /// Thickness changes alter the margin, so the margin is recomputed here instead of only
        /// invalidating the drawing.
        /// </summary>
        protected override void OnBorderThicknessChanged()
        {
            UpdateBorder();
        }

        protected override void OnBorderBrushChanged()
        {
            ViewEx.InvalidateDrawing(this);
        }

        protected override void OnCornerRadiusChanged()
        {
        }



    }
}
