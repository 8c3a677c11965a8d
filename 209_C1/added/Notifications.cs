// The split container's notifications to the design client (protocol classes no part holds): while one of
// the container's panels is selected the client revokes its standard commands, and restores them after.
// Both carry no data.
namespace C1.Win.Design.Protocol.Notifications.SplitContainer
{
    internal static class RevokeCommandsNotification
    {
        internal sealed class Data
        {
            public static readonly Data Empty = new Data();
        }
    }

    internal static class RestoreCommandsNotification
    {
        internal sealed class Data
        {
            public static readonly Data Empty = new Data();
        }
    }
}
