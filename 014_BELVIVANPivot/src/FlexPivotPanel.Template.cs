/*
 * Holds the panel's state. Fields for the named template parts are refilled by each
 * OnApplyTemplate, while the drag-drop manager and the pivot engine are created once per instance.
 * The same engine and manager serve every template applied to the panel. The attributed fields
 * carry the same defaults as the dependency properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.CodeGeneration;
using C1.PivotEngine;
using BELVIVAN.Core;
using BELVIVAN.Menu;

namespace BELVIVAN.Pivot
{
    partial class FlexPivotPanel
    {
        private Grid _elementRoot;

        private BELVIVAN.TreeView.C1TreeView _elementCubeFields;

        private ListBox _elementFields;

        private ListBox _elementFilter;

        private ListBox _elementRows;

        private ListBox _elementColumns;

        private ListBox _elementValues;

        private ContextMenu _elementCtxMenu;

        private MenuItem _elementCmdMoveUp;

        private MenuItem _elementCmdMoveDown;

        private MenuItem _elementCmdMoveToBeg;

        private MenuItem _elementCmdMoveToEnd;

        private MenuItem _elementCmdMoveToRows;

        private MenuItem _elementCmdMoveToCols;

        private MenuItem _elementCmdMoveToVals;

        private MenuItem _elementCmdMoveToFilter;

        private MenuItem _elementCmdRemoveField;

        private MenuItem _elementCmdFieldSettings;

        private Separator _elementCmdTopSeparator;

        private C1Button _elementBtnUpdate;

        private CheckBox _elementChkDeferUpdates;

        /// <summary>
        /// This manager is created once and reused. InitializeUI registers the current template's
        /// lists as targets, and FinalizeUI clears them.
        /// </summary>
        private C1DragDropManager _dd = new C1DragDropManager();

        /// <summary>
        /// This is the last ViewDefinition XML seen by OnViewDefinitionChanged. It starts as null,
        /// so the first non-null definition counts as a change.
        /// </summary>
        private string _lastViewDefinition;

        /// <summary>
        /// The engine handlers attached in InitializeModel are bound to this instance, and it backs
        /// every list box that InitializeUI binds.
        /// </summary>
        private C1PivotEngine _fpEngine = new C1PivotEngine();

        [DefaultValue(ShowTotals.GrandTotals)]
        [C1DependencyProperty]
        private ShowTotals _showTotalsRows = ShowTotals.GrandTotals;

        [DefaultValue(ShowTotals.GrandTotals)]
        [C1DependencyProperty]
        private ShowTotals _showTotalsColumns = ShowTotals.GrandTotals;

        [DefaultValue(true)]
        [C1DependencyProperty]
        private bool _showZeros = true;

        [C1DependencyProperty]
        private object _dataSource;

        [C1DependencyProperty]
        private ResourceDictionary _themeResources;
    }
}
