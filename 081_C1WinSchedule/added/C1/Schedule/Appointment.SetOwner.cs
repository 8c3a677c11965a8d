// What the WPF schedule (070: C1SchedulerViewModel, an appointment dragged to another group) needs of Appointment:
// moving it from one group owner (a resource, category or contact, as the view is grouped) to another.
namespace C1.Schedule
{
    public partial class Appointment
    {
        /// <summary>
        /// Replaces <paramref name="oldOwner"/> with <paramref name="newOwner"/> in the appointment's list that
        /// the grouping <paramref name="groupBy"/> ("Resource", "Category" or "Contact") names; another grouping
        /// leaves the appointment as it is.
        /// </summary>
        public void SetOwner(BaseObject newOwner, BaseObject oldOwner, string groupBy)
        {
            switch (groupBy)
            {
                case "Resource":
                    Replace(Resources, newOwner as Resource, oldOwner as Resource);
                    break;
                case "Category":
                    Replace(Categories, newOwner as Category, oldOwner as Category);
                    break;
                case "Contact":
                    Replace(Links, newOwner as Contact, oldOwner as Contact);
                    break;
                default:
                    return;
            }
            SetDirty();
        }

        private static void Replace<T>(BaseList<T> list, T newOwner, T oldOwner) where T : BaseObject
        {
            if (oldOwner != null)
                list.Remove(oldOwner);
            if (newOwner != null && !list.Contains(newOwner))
                list.Add(newOwner);
        }
    }
}
