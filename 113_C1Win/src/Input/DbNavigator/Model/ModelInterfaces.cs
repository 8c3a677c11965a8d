/*
 * Splits the navigator model into contracts. A data source holder exposes the current record, its
 * position and count, editing commands and change events. A data source adds disposal, update
 * suspension and a binding change event. An item model raises property changes, holds layout,
 * items, images and delete confirmation, and builds its items through Populate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Items;

namespace C1.Win.Input.DbNavigator.Model
{
    internal interface IDataSourceHolder
    {
        event ItemChangedEventHandler RecordChanged;
        event ListChangedEventHandler RecordListChanged;
        event EventHandler RecordPositionChanged;

        object DataSource { get; set; }
        string DataMember { get; set; }
        object Record { get; }
        int RecordPosition { get; set; }
        int RecordCount { get; }

        void AddRecord();
        void DeleteRecord();
        void Apply();
        void Cancel();
        void RefreshDataSource();
    }

    internal interface INavDataSource : IDataSourceHolder, IDisposable, IUpdatable
    {
        event EventHandler BindingChanged;
    }

    internal interface INavModel : INotifyPropertyChanged, IDisposable
    {
        Orientation Orientation { get; set; }
        NavItemsCollection Items { get; }
        ImageList ImageList { get; set; }
        bool ConfirmDelete { get; set; }

        void Populate();
    }

    internal interface IUpdatable
    {
        bool Updating { get; }

        void BeginUpdate();
        void EndUpdate();
    }
}
