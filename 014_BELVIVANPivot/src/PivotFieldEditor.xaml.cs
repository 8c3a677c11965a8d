using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using C1.PivotEngine;
using BELVIVAN.Input;
using BELVIVAN.TabControl;

#if FLEXPIVOT
using ColorItem = BELVIVAN.ColorPicker.ColorItem;
using C1.FlexPivot;
#endif

using Bl = BELVIVAN.Pivot.Resources.Resources;

namespace BELVIVAN.Pivot
{
    public partial class PivotFieldEditor : IComponent, IDisposable
    {
        /// <summary>
        /// Checks whether UI of this object is initialized.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal Core.ThemeEx Theme { get; set; }

        /// <summary>
        /// Looks up the template parts of this control and initializes its UI.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            IsUIInitialized = true;
            
            _elementRoot = GetTemplateChild("Root") as Grid;
            _elementFilterEditor = GetTemplateChild("FilterEditor") as PivotFilterEditor;
            _elementListShowAs = GetTemplateChild("ListShowAs") as ListBox;
            _elementFormatEditor = GetTemplateChild("FormatEditor") as C1FormatEditor;
            _elementCmbWeight = GetTemplateChild("CmbWeight") as C1ComboBox;
            _elementTab = GetTemplateChild("Tab") as C1TabControl;
            _elementTabFormat = GetTemplateChild("TabFormat") as C1TabItem;
            _elementTabFilter = GetTemplateChild("TabFilter") as C1TabItem;
            _elementTabShowAs = GetTemplateChild("TabShowAs") as C1TabItem;
            _elementListSubtotal = GetTemplateChild("ListSubtotal") as ListBox;
            _elementBtnOk = GetTemplateChild("BtnOk") as Button;
            _elementBtnCancel = GetTemplateChild("BtnCancel") as Button;
            _elementDisplayStyleEditor = GetTemplateChild("DisplayStyleEditor") as FieldStyleEditor;
            _elementHighStyleEditor = GetTemplateChild("HighStyleEditor") as ConditionalFieldStyleEditor;
            _elementLowStyleEditor = GetTemplateChild("LowStyleEditor") as ConditionalFieldStyleEditor;
            _elementCaptionBox = GetTemplateChild("CaptionBox") as TextBox;

            InitializeUI();
        }

        public bool IsDisposed
        {
            get; private set;
        }

        public ISite Site
        {
            get; set;
        }

        public event EventHandler Disposed;

        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                // reset UI initialized to false
                IsUIInitialized = false;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #region InitializeUI

        void InitializeUI()
        {
            _txtSubtotals = Bl.SubtotalFuncs;
            _txtNone = Bl.None;

            _elementBtnOk.Click += new System.Windows.RoutedEventHandler(this._btnOK_Click);
            _elementBtnCancel.Click += new System.Windows.RoutedEventHandler(this._btnCancel_Click);

            _elementCmbWeight.SelectedValuePath = "Key";
            _elementCmbWeight.DisplayMemberPath = "Value";
            _elementCmbWeight.IsEditable = false; 

            Initialize();
        }
        #endregion
        #region FinalizeUI

        void FinalizeUI()
        {
            _elementBtnOk.Click -= new System.Windows.RoutedEventHandler(this._btnOK_Click);
            _elementBtnCancel.Click -= new System.Windows.RoutedEventHandler(this._btnCancel_Click);

            _elementListShowAs.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(_elementShowAsEditor_SelectionChanged);
        }
        #endregion
    }
}
