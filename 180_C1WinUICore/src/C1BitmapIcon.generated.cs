using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using System;
using System.ComponentModel;
using System.Dynamic;

namespace C1.WinUI.Core
{
    partial class C1BitmapIcon : IComponent, IDisposable
    {
        private bool IsUIInitialized
        {
            get;
            set;
        }

        internal ThemeEx Theme { get; set; }
        /// <summary>
        /// Creates a new <see cref="C1BitmapIcon"/>
        /// </summary>
        public C1BitmapIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            this.DefaultStyleKey = typeof(C1BitmapIcon);
            InitializeModel();
        }

        protected override void OnApplyTemplate()
        {
            // License validation happens only on the first template application, not on every
            // re-templating.
            if (!IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1BitmapIcon), this);
            }
            base.OnApplyTemplate();

            // Set before InitializeUI and never reset here, so later OnApplyTemplate calls skip
            // validation but still rebind the template part.
            IsUIInitialized = true;
            InitializeUI();
        }

        #region IDisposable
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite" /> of the <see cref="T:System.ComponentModel.Component" />.
        /// </summary>
        /// <returns>The <see cref="T:System.ComponentModel.ISite" /> associated with the <see cref="T:System.ComponentModel.Component" />, or null if the component does not have a site.</returns>
        public ISite Site { get; set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Only clears the initialized flag and raises Disposed; IsDisposed is never set here and
        /// no template parts are released.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }
            this.Disposed?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Initialize Model
        private void InitializeModel()
        {
        }

        #endregion

        #region Initialize UI
        private void InitializeUI()
        {
            // Assumes the template has a BitmapIcon part named "BitmapIcon"; without it the next
            // line throws.
            _bitmapContent = this.GetTemplateChild("BitmapIcon") as BitmapIcon;
            // One-way binding lets the inner bitmap follow this control's Foreground, so
            // monochrome bitmaps take the theme's text color.
            _bitmapContent.SetBinding(
                IconElement.ForegroundProperty,
                this,
                "Foreground",
                BindingMode: BindingMode.OneWay);

            // Pushes Source and ShowAsMonochrome set before the template was applied, since their
            // callbacks ran while the part was still null.
            UpdateBitmap();
        }
        #endregion

        #region C1IconBase definitions
        /// <summary>
        /// Gets or sets the Source of <see cref="C1BitmapIcon"/>
        /// </summary>
        public ImageSource Source
        { get { return (ImageSource)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }

        /// <summary>
        /// Gets or sets whether to show the bitmap as monochrome.
        /// </summary>
        public bool ShowAsMonochrome
        { get { return (bool)GetValue(ShowAsMonochromeProperty); } set { SetValue(ShowAsMonochromeProperty, value); } }

        /// <summary>
        /// Dependency property definitions for <see cref="C1BitmapIcon"/>
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyPropertyEx.Register<C1BitmapIcon, ImageSource>(
            "Source", null, null, delegate (C1BitmapIcon c, ImageSource o, ImageSource n)
            {
                c.UpdateBitmap();
            }, false);

        /// <summary>
        /// Dependency property definitions for <see cref="C1BitmapIcon"/>
        /// </summary>
        public static readonly DependencyProperty ShowAsMonochromeProperty = DependencyPropertyEx.Register<C1BitmapIcon, bool>(
            "ShowAsMonochrome", false, null, delegate (C1BitmapIcon c, bool o, bool n)
            {
                c.UpdateBitmap();
            }, false);

        #endregion
    }
}
