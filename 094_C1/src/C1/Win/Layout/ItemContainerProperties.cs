/*
 * Holds a single settable Caption string and has no other members.
 */
namespace C1.Win.Layout;

public class ItemContainerProperties
{
    public string Caption { get; set; }
}
