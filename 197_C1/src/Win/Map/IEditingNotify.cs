/*
 * Exposes one readable and writable OnEditing flag.
 */
namespace C1.Win.Map
{
    public interface IEditingNotify
    {
        bool OnEditing { get; set; }
    }
}
