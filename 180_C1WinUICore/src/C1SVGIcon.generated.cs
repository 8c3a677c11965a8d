/*
 * Generated companion to C1SVGIcon. The constructor sets the theme and the default style key. The
 * first template application validates the license; InitializeUI then picks up the Root canvas and
 * renders any shapes already parsed. The static constructor runs InitializeStatic once for the
 * type. The Source wrapper reads and writes the dependency property, whose change callback calls
 * OnSourceChanged and starts the asynchronous load. Dispose resets the initialized flag and raises
 * Disposed.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.ComponentModel;
using System.Security;
using Windows.Storage;

namespace C1.WinUI.Core
{
    partial class C1SVGIcon : IComponent, IDisposable
    {
        private bool IsUIInitialized
        {
            get;
            set;
        }

        internal ThemeEx Theme { get; set; }
        /// <summary>
        /// Creates a new <see cref="C1SVGIcon"/>
        /// </summary>
        public C1SVGIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            this.DefaultStyleKey = typeof(C1SVGIcon);
            InitializeModel();
        }

        protected override void OnApplyTemplate()
        {
            // Validation runs only while the flag is false. Because Dispose resets the flag, a
            // template applied after Dispose validates again.
            if (!IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1SVGIcon), this);
            }
            base.OnApplyTemplate();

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
        /// <summary>
        /// Runs once per type, before any instance exists, so the shared default style is ready for
        /// every icon.
        /// </summary>
        static C1SVGIcon()
        {
            InitializeStatic();
        }

        static partial void InitializeStatic();

        private void InitializeModel()
        {
        }

        #endregion

        #region Initialize UI
        private void InitializeUI()
        {
            // If the part is missing or is not a Canvas, this stays null and UpdateChildren
            // renders nothing.
            _elementRoot = this.GetTemplateChild("Root") as Canvas;
            UpdateChildren();
        }
        #endregion

        #region C1IconBase definitions
        /// <summary>
        /// Gets or sets the Source of <see cref="C1SVGIcon"/>
        /// </summary>
        public Uri Source
        { get { return (Uri)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }

        /// <summary>
        /// Reads the current Source rather than the callback's new value. The asynchronous load
        /// returns at its first await, so setting Source does not block.
        /// </summary>
        private void OnSourceChanged()
        {
            UpdateSVG(Source);
        }

        #endregion

    }
}
