/*
 * Declares the delegate types for navigator item events, each taking the sender and a dedicated
 * argument type for clicks, mouse actions, painting, text changes and general item events.
 */
namespace C1.Win.Input.DbNavigator.Events
{
    public delegate void NavItemClickEventHandler(object sender, NavItemClickEventArgs e);
    public delegate void NavItemClickedEventHandler(object sender, NavItemClickedEventArgs e);
    public delegate void NavItemEventHandler(object sender, NavItemEventArgs e);
    public delegate void NavItemMouseEventHandler(object sender, NavItemMouseEventArgs e);
    public delegate void NavItemPaintEventHandler(object sender, NavItemPaintEventArgs e);
    public delegate void NavItemTextChangedEventHandler(object sender, NavItemTextChangedEventArgs e);
}
