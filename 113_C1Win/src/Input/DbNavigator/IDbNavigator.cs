/*
 * Describes the navigator control's surface: it extends the data source holder with click events
 * before and after an item acts, settings for items, styles, images and layout, BeginUpdate and
 * EndUpdate, and an about box.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Model;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator
{
    internal interface IDbNavigator : IDataSourceHolder
    {
        event NavItemClickEventHandler ItemClick;
        event NavItemClickedEventHandler ItemClicked;

        bool ConfirmDelete { get; set; }
        bool ShowToolTips { get; set; }
        ImageList ImageList { get; set; }
        Orientation Orientation { get; set; }
        NavItemsCollection Items { get; }
        DbNavigatorStyles Styles { get; }

        void BeginUpdate();
        void EndUpdate();
        void ShowAboutBox();
    }
}
