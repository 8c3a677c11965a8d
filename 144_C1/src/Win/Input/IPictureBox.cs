/*
 * An image holder with a DataSource and DataMember for binding and an ImageChanged event.
 */
namespace C1.Win.Input
{
    internal interface IPictureBox
    {
        event System.EventHandler ImageChanged;

        object DataSource { get; set; }
        string DataMember { get; set; }
        System.Drawing.Image Image { get; set; }
    }
}
