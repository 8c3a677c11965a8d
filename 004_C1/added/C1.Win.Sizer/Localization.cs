// The sizer's design-time and run-time texts (C1.Win.Sizer.Localization), which no part holds: the names its
// design server (part 004) asks for, in their plain English form.
namespace C1.Win.Sizer.Localization
{
    public static class Strings
    {
        public static string Row => "Row";
        public static string Column => "Column";
    }

    public static class DesignStrings
    {
        public static string EditGrid => "Edit Grid...";
        public static string AutoGrid => "Auto Grid";
        public static string ClearGrid => "Clear Grid";
        public static string Splitter => "Splitter";
        public static string FixedSize => "Fixed Size";
        public static string ConfirmClearGrid => "Remove all rows and columns?";

        public static class GridEditor
        {
            public static string Caption => "Grid Editor";
            public static string Rows => "Rows";
            public static string Columns => "Columns";
            public static string Insert => "Insert";
            public static string Delete => "Delete";
            public static string Even => "Even";
            public static string Clear => "Clear";
            public static string Auto => "Auto";
            public static string Add => "Add";
            public static string OK => "OK";
            public static string ToolTip_btnInsert => "Insert a band before the selected one";
            public static string ToolTip_btnDelete => "Delete the selected bands";
            public static string ToolTip_btnEven => "Give the selected bands the same size";
            public static string ToolTip_btnClear => "Make the grid one row and one column";
            public static string ToolTip_btnAuto => "Make bands along the edges of the child controls";
            public static string ToolTip_btnAdd => "Add a band after the last one";
        }
    }
}
