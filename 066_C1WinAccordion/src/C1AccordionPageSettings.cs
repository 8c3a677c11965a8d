using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Accordion.Localization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Lets a property grid show these settings as an expandable group instead of a single value.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class C1AccordionPageSettings : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Left at false, which matches the DefaultValue(false) on ShowCloseButton.
        /// </summary>
        private bool _showCloseButton;
        private Image _closeIconImage, _collapseRightIconImage, _expandRightIconImage, _collapseDownIconImage, 
            _expandDownIconImage;

        #endregion

        #region Members

        /// <summary>
        /// Gets or sets if the pages icons should be displayed.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ShowIcon", "A value that determines whether pages icons are displayed.")]
        [DefaultValue(true)]
        [C1Category("Appearance")]
        public bool ShowIcon { get => _showIcon; set => SetField(ref _showIcon, value); }
        /// <summary>
        /// The initializer must agree with DefaultValue(true), or the designer would treat a fresh
        /// instance as modified.
        /// </summary>
        private bool _showIcon = true;

        /// <summary>
        /// Gets or sets if the expand icons should be displayed.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ShowExpandIcon", "A value that determines whether expand icons are displayed.")]
        [DefaultValue(true)]
        [C1Category("Appearance")]
        public bool ShowExpandIcon { get => _showExpandIcon; set => SetField(ref _showExpandIcon, value); }
        private bool _showExpandIcon = true;

        /// <summary>
        /// Gets or sets if close button for C1AccordionPage should be displayed.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ShowCloseButton", "A value that determines whether close button should be displayed in C1AccordionPage header.")]
        [DefaultValue(false)]
        [C1Category("Appearance")]
        public bool ShowCloseButton { get => _showCloseButton; set => SetField(ref _showCloseButton, value); }

        /// <summary>
        /// Gets or sets the image displayed in the header of an collapsed C1AccordionPage when ExpandDirection is set to ExpandDirection.Down.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ExpandDownIconImage", "Gets or sets the image displayed in the header of an collapsed C1AccordionPage when ExpandDirection is set to ExpandDirection.Down.")]
        [DefaultValue(null)]
        public Image ExpandDownIconImage { get => _expandDownIconImage; set => SetField(ref _expandDownIconImage , value); }

        /// <summary>
        /// Gets or sets the image displayed in the header of an expanded C1AccordionPage when ExpandDirection is set to ExpandDirection.Down.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ExpandDownIconImage", "Gets or sets the image displayed in the header of an expanded C1AccordionPage when ExpandDirection is set to ExpandDirection.Down.")]
        [DefaultValue(null)]
        public Image CollapseDownIconImage { get => _collapseDownIconImage; set => SetField(ref _collapseDownIconImage , value); }

        /// <summary>
        /// Gets or sets the image displayed in the header of an collapsed C1AccordionPage when ExpandDirection is set to ExpandDirection.Right.
        /// </summary>
        [C1Description("C1AccordionPageSettings.ExpandRightIconImage", "Gets or sets the image displayed in the header of an collapsed C1AccordionPage when ExpandDirection is set to ExpandDirection.Right.")]
        [DefaultValue(null)]
        public Image ExpandRightIconImage { get => _expandRightIconImage; set => SetField(ref _expandRightIconImage , value); }

        /// <summary>
        /// Gets or sets the image displayed in the header of an expanded C1AccordionPage when ExpandDirection is set to ExpandDirection.Right.
        /// </summary>
        [C1Description("C1AccordionPageSettings.CollapseRightIconImage", "Gets or sets the image displayed in the header of an expanded C1AccordionPage when ExpandDirection is set to ExpandDirection.Right.")]
        [DefaultValue(null)]
        public Image CollapseRightIconImage { get => _collapseRightIconImage; set => SetField(ref _collapseRightIconImage , value); }

        /// <summary>
        /// Gets or sets an image shown in C1AccordionPage header as close icon  when C1AccordionPageSettings.ShowCloseButton is true.
        /// </summary>
        [C1Description("C1AccordionPageSettings.CloseIconImage", "Gets or sets an image shown in C1AccordionPage header as close icon  when C1AccordionPageSettings.ShowCloseButton is true.")]
        [DefaultValue(null)]
        public Image CloseIconImage { get => _closeIconImage; set => SetField(ref _closeIconImage, value); }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true as soon as any visible property differs from its DefaultValue, and false
        /// when every one matches.
        /// </summary>
        internal bool IsSerialized()
        {
            var props = TypeDescriptor.GetProperties(this);

            foreach (PropertyDescriptor p in props)
            {
                // Properties marked Hidden are never written by the designer, so they must not
                // count as changed.
                if (p.SerializationVisibility == DesignerSerializationVisibility.Hidden) continue;

                if (p.ShouldSerializeValue(this))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resets to default.
        /// </summary>
        public void Reset()
        {
            // These values must match each property's DefaultValue attribute, or IsSerialized
            // keeps returning true after Reset. Each assignment that changes a value raises its
            // own PropertyChanged, up to eight events per call.
            ShowIcon = true;
            ShowExpandIcon = true;
            ShowCloseButton = false;
            ExpandDownIconImage = null;
            CollapseDownIconImage = null;
            ExpandRightIconImage = null;
            CollapseRightIconImage = null;
            CloseIconImage = null;
        }
        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // With no subscribers nothing is raised. Handlers run synchronously inside the
            // property setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Assigning a value equal to the current one raises no event and returns false, so
            // calling Reset on settings already at their defaults notifies nobody.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;

            field = value;
            // The field is assigned before the event so handlers read the new value. The name
            // comes from CallerMemberName, so a call from the ShowIcon setter reports "ShowIcon".
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
