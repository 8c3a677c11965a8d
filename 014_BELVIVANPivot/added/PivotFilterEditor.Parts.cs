// The members [C1Control] and [C1TemplatePart] mark on the filter editor (PivotFilterEditor.cs), written out as the other
// editors of the part have them (C1FormatEditor.g.cs): the template parts' fields, filled when the template is applied,
// the theme, the licence call and the component's dispose.
using System;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Core;

namespace BELVIVAN.Pivot
{
    public partial class PivotFilterEditor : IComponent, IDisposable
    {
        private System.Windows.Controls.Grid _elementRoot;
        private System.Windows.Controls.ListBox _elementListValues;
        private BELVIVAN.Menu.C1Menu _elementToolStrip;
        private BELVIVAN.Menu.C1MenuItem _elementMnuFilter;
        private BELVIVAN.Menu.C1MenuItem _elementMnuEquals;
        private BELVIVAN.Menu.C1MenuItem _elementMnuDoesNotEqual;
        private BELVIVAN.Menu.C1MenuItem _elementMnuBeginsWith;
        private BELVIVAN.Menu.C1MenuItem _elementMnuEndsWith;
        private BELVIVAN.Menu.C1MenuItem _elementMnuContains;
        private BELVIVAN.Menu.C1MenuItem _elementMnuDoesNotContain;
        private BELVIVAN.Menu.C1MenuItem _elementMnuGreater;
        private BELVIVAN.Menu.C1MenuItem _elementMnuGreaterOrEqual;
        private BELVIVAN.Menu.C1MenuItem _elementMnuLess;
        private BELVIVAN.Menu.C1MenuItem _elementMnuLessOrEqual;
        private BELVIVAN.Menu.C1MenuItem _elementMnuBetween;
        private BELVIVAN.Menu.C1MenuItem _elementMnuClear;
        private BELVIVAN.Menu.C1MenuItem _elementMnuTopN;
        private BELVIVAN.Menu.C1Separator _elementMnuSeparator0;
        private BELVIVAN.Menu.C1Separator _elementMnuSeparator;
        private BELVIVAN.Menu.C1Separator _elementMnuSeparator2;
        private BELVIVAN.Menu.C1Separator _elementMnuSeparator3;
        private BELVIVAN.Menu.C1Separator _elementMnuSeparator4;
        private System.Windows.Controls.CheckBox _elementChkSelectAll;

        private bool IsUIInitialized
        {
            get;
            set;
        }

        internal ThemeEx Theme
        {
            get;
            set;
        }

        static PivotFilterEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotFilterEditor), new FrameworkPropertyMetadata(typeof(PivotFilterEditor)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotFilterEditor"/> class.
        /// </summary>
        public PivotFilterEditor()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(PivotFilterEditor), this);
        }

        /// <summary>
        /// Gets whether this editor has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the site of this editor in a container.
        /// </summary>
        public ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when the editor is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Detaches the editor's handlers from its template parts.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks up the template parts and wires the editor to them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;
            _elementRoot = GetTemplateChild("Root") as System.Windows.Controls.Grid;
            _elementListValues = GetTemplateChild("ListValues") as System.Windows.Controls.ListBox;
            _elementToolStrip = GetTemplateChild("ToolStrip") as BELVIVAN.Menu.C1Menu;
            _elementMnuFilter = GetTemplateChild("MnuFilter") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuEquals = GetTemplateChild("MnuEquals") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuDoesNotEqual = GetTemplateChild("MnuDoesNotEqual") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuBeginsWith = GetTemplateChild("MnuBeginsWith") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuEndsWith = GetTemplateChild("MnuEndsWith") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuContains = GetTemplateChild("MnuContains") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuDoesNotContain = GetTemplateChild("MnuDoesNotContain") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuGreater = GetTemplateChild("MnuGreater") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuGreaterOrEqual = GetTemplateChild("MnuGreaterOrEqual") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuLess = GetTemplateChild("MnuLess") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuLessOrEqual = GetTemplateChild("MnuLessOrEqual") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuBetween = GetTemplateChild("MnuBetween") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuClear = GetTemplateChild("MnuClear") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuTopN = GetTemplateChild("MnuTopN") as BELVIVAN.Menu.C1MenuItem;
            _elementMnuSeparator0 = GetTemplateChild("MnuSeparator0") as BELVIVAN.Menu.C1Separator;
            _elementMnuSeparator = GetTemplateChild("MnuSeparator") as BELVIVAN.Menu.C1Separator;
            _elementMnuSeparator2 = GetTemplateChild("MnuSeparator2") as BELVIVAN.Menu.C1Separator;
            _elementMnuSeparator3 = GetTemplateChild("MnuSeparator3") as BELVIVAN.Menu.C1Separator;
            _elementMnuSeparator4 = GetTemplateChild("MnuSeparator4") as BELVIVAN.Menu.C1Separator;
            _elementChkSelectAll = GetTemplateChild("ChkSelectAll") as System.Windows.Controls.CheckBox;
            InitializeUI();
        }
    }
}
