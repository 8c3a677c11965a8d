namespace C1.Win.GanttView.Localization
{
    /// <summary>
    /// Design-time strings (no part holds this class; members are the ones the built files read).
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        public static System.Resources.ResourceManager ResourceManager { get; set; }

        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        private static string Item(string key, string text)
        {
            return C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), key, text, UICulture);
        }

        public static string EmptyTimeInterval { get { return Item("EmptyTimeInterval", "(empty)"); } }
    }
}
