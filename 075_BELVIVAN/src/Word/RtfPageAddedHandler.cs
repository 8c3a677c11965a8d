namespace BELVIVAN.Word {
    /// <summary>
    /// Represents the method that is to handle the PageAdded event.
    /// </summary>
    internal delegate void RtfPageAddedHandler(object sender, RtfPageAddedArgs e);
}
