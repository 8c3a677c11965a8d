/*
 * Exposes the panel's bindable settings as dependency properties. Each change callback pushes the
 * new value straight into the pivot engine held by the panel. The callbacks ignore their old and
 * new arguments and read the property back, so the engine always gets the current effective value.
 * DataSource also raises DataSourceChanged after the engine has been updated. ThemeResources has
 * no callback: its value is only read when the field settings dialog opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.PivotEngine;
using BELVIVAN.Core;

namespace BELVIVAN.Pivot
{
    partial class FlexPivotPanel
    {
        #region DataSource

        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyPropertyEx.Register<FlexPivotPanel, object>(
                nameof(DataSource),
                null,
                null,
                (c, o, n) => c.OnDataSourceChanged(),
                false
            );

        /// <summary>
        /// Gets or sets the list or array that contains data to display in the control.
        /// </summary>
        public object DataSource 
        {
            get { return (object)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        // Implements the actions performed when the DataSource property changes.
        void OnDataSourceChanged()
        {
            // Only IEnumerable values reach the engine. Any other object is passed as null, while
            // the DataSource property itself keeps the object that was set.
            this._fpEngine.DataSource = this.DataSource as System.Collections.IEnumerable;
            // The event is raised after the engine's source is assigned, so handlers already see
            // the engine working on the new data.
            OnDataSourceChanged(EventArgs.Empty);
        }

        #endregion

        #region ShowTotalsRows

        /// <summary>
        /// Identifies the <see cref="ShowTotalsRows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTotalsRowsProperty =
            DependencyPropertyEx.Register<FlexPivotPanel, ShowTotals>(
                nameof(ShowTotalsRows),
                ShowTotals.GrandTotals,
                null,
                (c, o, n) => c.OnShowTotalsRowsChanged(),
                false
            );

        /// <summary>
        /// Gets or sets the value indicating if total rows will be displayed.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsRows
        {
            // GrandTotals is the registered default, and the DefaultValue attribute repeats it.
            // The two must stay equal so that serializers and designers treat the default as
            // unchanged.
            get { return (ShowTotals)GetValue(ShowTotalsRowsProperty); }
            set { SetValue(ShowTotalsRowsProperty, value); }
        }

        // Implements the actions performed when the ShowTotalsRows property changes.
        void OnShowTotalsRowsChanged()
        {
            // This runs only when the property value actually changes. The engine therefore keeps
            // its own setting until ShowTotalsRows is first set to something other than
            // GrandTotals.
            _fpEngine.ShowTotalsRows = ShowTotalsRows;
        }

        #endregion ShowTotalsRows

        #region ShowTotalsColumns

        /// <summary>
        /// Identifies the <see cref="ShowTotalsColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTotalsColumnsProperty =
            DependencyPropertyEx.Register<FlexPivotPanel, ShowTotals>(
                nameof(ShowTotalsColumns),
                ShowTotals.GrandTotals,
                null,
                (c, o, n) => c.OnShowTotalsColumnsChanged(),
                false
            );

        /// <summary>
        /// Gets or sets the value indicating if total columns will be displayed.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsColumns
        {
            get { return (ShowTotals)GetValue(ShowTotalsColumnsProperty); }
            set { SetValue(ShowTotalsColumnsProperty, value); }
        }

        // Implements the actions performed when the ShowTotalsColumns property changes.
        void OnShowTotalsColumnsChanged()
        {
            // This mirrors OnShowTotalsRowsChanged for the column axis, with the same GrandTotals
            // default.
            _fpEngine.ShowTotalsColumns = ShowTotalsColumns;
        }

        #endregion ShowTotalsColumns

        #region ShowZeros

        /// <summary>
        /// Identifies the <see cref="ShowZeros"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowZerosProperty =
            DependencyPropertyEx.Register<FlexPivotPanel, bool>(
                nameof(ShowZeros),
                true,
                null,
                (c, o, n) => c.OnShowZerosChanged(),
                false
            );

        /// <summary>
        /// Gets or sets the value indicating if zero values will be displayed.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowZeros
        {
            get { return (bool)GetValue(ShowZerosProperty); }
            set { SetValue(ShowZerosProperty, value); }
        }

        // Implements the actions performed when the ShowZeros property changes.
        void OnShowZerosChanged()
        {
            // The default is true, so zero values are shown until this property is set to false.
            _fpEngine.ShowZeros = ShowZeros;
        }
        #endregion ShowZeros
        #region ThemeResources

        /// <summary>
        /// Identifies the <see cref="ThemeResources"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThemeResourcesProperty =
            DependencyPropertyEx.Register<FlexPivotPanel, ResourceDictionary>(
                nameof(ThemeResources),
                null,
                null,
                (c, o, n) => { },
                false
            );

        /// <summary>
        /// Gets or sets the theme resources on FlexPivotEditor.
        /// </summary>
        public ResourceDictionary ThemeResources
        {
            get { return (ResourceDictionary)GetValue(ThemeResourcesProperty); }
            set { SetValue(ThemeResourcesProperty, value); }
        }

        #endregion ThemeResources
    }
}
