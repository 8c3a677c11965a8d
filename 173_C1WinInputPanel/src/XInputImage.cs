/*
 * Hosts a single image inside an input component, keeping its alignment, scaling and size in the
 * element style and running frame animation for animatable images. Setting the image stops any
 * running animation and records whether the new one can animate. The first render that finds the
 * image enabled, outside design mode, registers OnFrameChanged with ImageAnimator. Later renders
 * advance frames, and each frame change repaints the panel until the component is detached or
 * hidden. The _animating flag is shared by Render, StopAnimating and Dispose.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	internal class XInputImage : XInputElement
	{
		/// <summary>
		/// Child element that actually draws the image; created in Initialize, so no other member
		/// can be used before it.
		/// </summary>
		private ImageElement _imageElement;
		private InputImageAlignment _imageAlign;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// Set only by the Image setter, from ImageAnimator.CanAnimate; false for a null image.
		/// </summary>
		private bool _canAnimate;
		/// <summary>
		/// True while OnFrameChanged is registered with ImageAnimator, so it is never registered
		/// twice or unregistered when it isn't registered.
		/// </summary>
		private bool _animating;

		internal XInputImage(InputImage inputImage) : base(inputImage)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			Focusable = false;
			_imageElement = new InputImageElement(this);
			Children.Add(_imageElement);
		}

		/// <summary>
		/// Stops animating the image, if it can be animated.
		/// </summary>
		internal override void Dispose()
		{
			if (_canAnimate)
			{
				StopAnimating();
			}
		}

		internal Image Image
		{
			get { return _imageElement.Image; }
			set
			{
				if (Image != value)
				{
					// Must run before the new image is stored, because StopAnimating reads Image
					// and has to unregister the old image, not the new one.
					StopAnimating();
					_canAnimate = (value != null) ? ImageAnimator.CanAnimate(value) : false;
					_imageElement.Image = value;
					InputImage.RaiseImageChanged();
				}
			}
		}

		internal InputImageAlignment ImageAlign
		{
			get
			{
				return _imageAlign;
			}
			set
			{
				if (_imageAlign != value)
				{
					_imageAlign = value;
					ReapplyTheme();
					InputImage.RaiseImageAlignChanged();
				}
			}
		}

		internal InputImageScaling ImageScaling
		{
			get
			{
				return _imageScaling;
			}
			set
			{
				if (_imageScaling != value)
				{
					_imageScaling = value;
					ReapplyTheme();
					InputImage.RaiseImageScalingChanged();
				}
			}
		}

		internal override int ElementHeight
		{
			// -1 signals an automatic size to callers rather than a fixed pixel height.
			get { return _imageElement.AutoHeight ? -1 : _imageElement.Height; }
			set { _imageElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _imageElement.AutoWidth ? -1 : _imageElement.Width; }
			set { _imageElement.Width = value; }
		}

		internal override Element ContentElement
		{
			get { return _imageElement; }
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			_ = xss.InputStyle;
			CustomStyle inputStyle2 = InputComponent.Style;
			Style = inputStyle2.GetElementStyle(this, xss[XElementStyles.InputImage]);
			Image image = _imageElement.Image;
			InputComponent inputComponent = InputComponent;
			// Only an image with no explicit element size, and no Spread alignment on a fixed
			// dimension, takes its natural size; for example, a 16x16 image at 150% zoom becomes
			// 24x24 if ZoomSize scales linearly.
			if (image != null && inputComponent.ElementHeight < 0 && inputComponent.ElementWidth < 0 && (inputComponent.Height < 0 || inputComponent.EffectiveVerticalAlign != InputContentAlignment.Spread) && (inputComponent.Width < 0 || inputComponent.EffectiveHorizontalAlign != InputContentAlignment.Spread))
			{
				Size size = xss.ZoomSize(image.Size);
				_imageElement.Width = size.Width;
				_imageElement.Height = size.Height;
			}
			Style style = xss[XElementStyles.ImageElement].Clone();
			// The casts assume both enums have matching underlying values.
			style.ImageAlignment = (C1.Framework.ImageAlignment) _imageAlign;
			style.ImageScaling = (C1.Framework.ImageScaling) _imageScaling;
			_imageElement.Style = style;
		}

		public override void Layout(Graphics g)
		{
			// Auto dimensions are reset to -1 so the base layout measures them again instead of
			// keeping the previous pass's size.
			if (_imageElement.AutoWidth)
			{
				_imageElement.Width = -1;
			}
			if (_imageElement.AutoHeight)
			{
				_imageElement.Height = -1;
			}
			base.Layout(g);
			SetDirty(false);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			bool inDesignMode = InDesignMode;
			// Animation starts lazily on the first enabled render, so a disabled image keeps its
			// current frame.
			if (_canAnimate && !inDesignMode)
			{
				if (!IsEnabled)
				{
					StopAnimating();
				}
				else if (_animating)
				{
					ImageAnimator.UpdateFrames();
				}
				else
				{
					ImageAnimator.Animate(Image, OnFrameChanged);
					_animating = true;
				}
			}
			base.Render(g, r);

			if (inDesignMode)
			{
				DrawDesignTimeBounds(g);
			}
		}

		private InputImage InputImage
		{
			get { return (InputImage)InputComponent; }
		}

		private void DrawDesignTimeBounds(Graphics g)
		{
			Rectangle bounds = _imageElement.GetBounds(null);
			ControlPaint.DrawBorder(g, bounds, Color.DarkCyan, ButtonBorderStyle.Dashed);
		}

		private void StopAnimating()
		{
			if (_animating)
			{
				ImageAnimator.StopAnimate(Image, OnFrameChanged);
				_animating = false;
			}
		}

		private void OnFrameChanged(object sender, EventArgs e)
		{
			InputComponent c = InputComponent;
			// Once the component loses its panel, is disposed, loses its owner or becomes
			// invisible, the callback unregisters itself instead of invalidating.
			if (c.InputPanel != null && !c.IsDisposed && c.Owner != null && IsVisible)
			{
				c.InputPanel.Invalidate();
			}
			else
				StopAnimating();
		}

		#region XImageElement

		private class InputImageElement : ImageElement
		{
			XInputImage _owner;

			internal InputImageElement(XInputImage owner)
			{
				_owner = owner;
				// Hit testing is needed so that clicks reach OnClick and surface as a click on the
				// owning input component.
				HitTestable = true;
			}
			public override void OnClick(EventArgs e)
			{
				_owner.InputComponent.RaiseClick(true);
			}
		}
		#endregion
	}

}
