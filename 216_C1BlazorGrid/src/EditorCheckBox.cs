namespace C1.Blazor.Grid
{
    /// <summary>
    /// Available for internal use only.
    /// </summary>
    public class EditorCheckBox : C1.Blazor.Core.C1CheckBox
    {
        /// <summary>
        /// Adds no members; every behaviour comes from the base check box.
        /// </summary>
        public EditorCheckBox() { }
    }

}
