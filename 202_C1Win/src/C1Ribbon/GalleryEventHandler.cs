namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a method that will handle some events of a gallery list.
    /// </summary>
    public delegate void GalleryEventHandler(object sender, GalleryEventArgs e);
}
