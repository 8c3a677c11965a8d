namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a method that will handle the DrawItem event of a gallery list.
    /// </summary>
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
}
