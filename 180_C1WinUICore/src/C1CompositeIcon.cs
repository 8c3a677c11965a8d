using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Child icons written in XAML go into Icons.
    /// </summary>
    [ContentProperty(Name = "Icons")]
    [C1Control]
    public class C1CompositeIcon : C1Icon, INotifyPropertyChanged, IComponent, IDisposable
    {
        public C1CompositeIcon()
        {
            // Each subclass declares its own Theme, IsUIInitialized and related members, which
            // hide the base ones. The base constructor has already set the base Theme.
            this.Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1CompositeIcon);
            this.InitializeModel();
        }

        /// <summary>
        /// Gets the items in the composite icon.
        /// </summary>
        public ObservableCollection<C1Icon> Icons
        {
            get;
        } = new ObservableCollection<C1Icon>();

        private Grid _root;

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public C1CompositeIcon Clone()
        {
            // The copy holds clones of the child icons, not the same objects. A null entry stays
            // null.
            var rs = new C1CompositeIcon();

            foreach (var icon in this.Icons)
            {
                rs.Icons.Add(icon?.Clone());
            }

            rs.Foreground = this.Foreground;
            rs.Background = this.Background;

            return rs;
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event with the specified CLR property name.
        /// </summary>
        /// <param name="propertyName">The CLR property name.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void OnApplyTemplate()
        {
            // When the template is applied again, the children are removed from the old root
            // first. The license check runs only on the first apply.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
            }
            else
            {
                LicenseHelper.Validate(typeof(C1CompositeIcon), this);
            }

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeModel()
        {
            // Any change to Icons, such as add, remove, replace or move, rebuilds all root
            // children in the collection's order.
            this.Icons.CollectionChanged += OnIconsCollectionChanged;
        }

        private void InitializeUI()
        {
            // If the template has no Grid named "Root", _root stays null and the icons are not
            // shown.
            _root = this.GetTemplateChild("Root") as Grid;
            this.ResetIcons();
        }

        private void FinalizeUI()
        {
            if (_root != null)
            {
                _root.ClearChildren();
            }
        }

        private void OnIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ResetIcons();
        }

        private void ResetIcons()
        {
            if (_root != null)
            {
                // The root is cleared before the icons are added, so rebuilding never duplicates
                // children. Later icons are drawn on top of earlier ones.
                _root.ClearChildren();
                foreach (var icon in this.Icons)
                {
                    _root.AddChild(icon);
                }
            }
        }

        protected override C1Icon CloneOverride()
        {
            return this.Clone();
        }
    }
}
