#pragma warning disable 1591

namespace C1.WinUI.Grid.C1_WinUI_Grid_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::C1.WinUI.Grid.C1_WinUI_Grid_XamlTypeInfo.XamlMember xamlMember = null;
            switch (longMemberName)
            {
                case "C1.WinUI.Grid.FlexGrid.HeadersVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "HeadersVisibility", "C1.WinUI.Grid.GridHeadersVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_FlexGrid_HeadersVisibility;
                    xamlMember.Setter = set_0_FlexGrid_HeadersVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderGridLinesVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderGridLinesVisibility", "C1.WinUI.Grid.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_1_FlexGrid_ColumnHeaderGridLinesVisibility;
                    xamlMember.Setter = set_1_FlexGrid_ColumnHeaderGridLinesVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderGridLinesVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderGridLinesVisibility", "C1.WinUI.Grid.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_2_FlexGrid_RowHeaderGridLinesVisibility;
                    xamlMember.Setter = set_2_FlexGrid_RowHeaderGridLinesVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.TopLeftHeaderGridLinesVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TopLeftHeaderGridLinesVisibility", "C1.WinUI.Grid.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_3_FlexGrid_TopLeftHeaderGridLinesVisibility;
                    xamlMember.Setter = set_3_FlexGrid_TopLeftHeaderGridLinesVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_4_FlexGrid_ColumnHeaderBackground;
                    xamlMember.Setter = set_4_FlexGrid_ColumnHeaderBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_5_FlexGrid_RowHeaderBackground;
                    xamlMember.Setter = set_5_FlexGrid_RowHeaderBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.TopLeftHeaderBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TopLeftHeaderBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_6_FlexGrid_TopLeftHeaderBackground;
                    xamlMember.Setter = set_6_FlexGrid_TopLeftHeaderBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_7_FlexGrid_GroupRowBackground;
                    xamlMember.Setter = set_7_FlexGrid_GroupRowBackground;
                    break;
                case "C1.WinUI.Grid.C1GridControl.FrozenLinesBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "FrozenLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_8_C1GridControl_FrozenLinesBrush;
                    xamlMember.Setter = set_8_C1GridControl_FrozenLinesBrush;
                    break;
                case "C1.WinUI.Grid.C1GridControl.GridLinesBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "GridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_9_C1GridControl_GridLinesBrush;
                    xamlMember.Setter = set_9_C1GridControl_GridLinesBrush;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderGridLinesBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderGridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_10_FlexGrid_ColumnHeaderGridLinesBrush;
                    xamlMember.Setter = set_10_FlexGrid_ColumnHeaderGridLinesBrush;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderGridLinesBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderGridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_11_FlexGrid_RowHeaderGridLinesBrush;
                    xamlMember.Setter = set_11_FlexGrid_RowHeaderGridLinesBrush;
                    break;
                case "C1.WinUI.Grid.FlexGrid.TopLeftHeaderGridLinesBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TopLeftHeaderGridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_12_FlexGrid_TopLeftHeaderGridLinesBrush;
                    xamlMember.Setter = set_12_FlexGrid_TopLeftHeaderGridLinesBrush;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderSelectedBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderSelectedBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_13_FlexGrid_ColumnHeaderSelectedBackground;
                    xamlMember.Setter = set_13_FlexGrid_ColumnHeaderSelectedBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderSelectedBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderSelectedBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_14_FlexGrid_RowHeaderSelectedBackground;
                    xamlMember.Setter = set_14_FlexGrid_RowHeaderSelectedBackground;
                    break;
                case "C1.WinUI.Grid.C1GridControl.SelectionMode":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "SelectionMode", "C1.WinUI.Grid.GridSelectionMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_15_C1GridControl_SelectionMode;
                    xamlMember.Setter = set_15_C1GridControl_SelectionMode;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AllowMerging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AllowMerging", "C1.WinUI.Grid.GridAllowMerging");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_16_FlexGrid_AllowMerging;
                    xamlMember.Setter = set_16_FlexGrid_AllowMerging;
                    break;
                case "C1.WinUI.Grid.C1GridControl.GridLinesVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "GridLinesVisibility", "C1.WinUI.Grid.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_17_C1GridControl_GridLinesVisibility;
                    xamlMember.Setter = set_17_C1GridControl_GridLinesVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DefaultRowHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DefaultRowHeight", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_18_FlexGrid_DefaultRowHeight;
                    xamlMember.Setter = set_18_FlexGrid_DefaultRowHeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DefaultGroupRowHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DefaultGroupRowHeight", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_19_FlexGrid_DefaultGroupRowHeight;
                    xamlMember.Setter = set_19_FlexGrid_DefaultGroupRowHeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DefaultColumnHeaderRowHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DefaultColumnHeaderRowHeight", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_20_FlexGrid_DefaultColumnHeaderRowHeight;
                    xamlMember.Setter = set_20_FlexGrid_DefaultColumnHeaderRowHeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DefaultRowHeaderColumnWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DefaultRowHeaderColumnWidth", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_21_FlexGrid_DefaultRowHeaderColumnWidth;
                    xamlMember.Setter = set_21_FlexGrid_DefaultRowHeaderColumnWidth;
                    break;
                case "C1.WinUI.Grid.C1GridControl.CellPadding":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "CellPadding", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_22_C1GridControl_CellPadding;
                    xamlMember.Setter = set_22_C1GridControl_CellPadding;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SortIconPosition":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SortIconPosition", "C1.WinUI.Grid.GridSortIconPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_23_FlexGrid_SortIconPosition;
                    xamlMember.Setter = set_23_FlexGrid_SortIconPosition;
                    break;
                case "C1.WinUI.Grid.C1GridControl.KeyActionEnter":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "KeyActionEnter", "C1.WinUI.Grid.GridEnterAction");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_24_C1GridControl_KeyActionEnter;
                    xamlMember.Setter = set_24_C1GridControl_KeyActionEnter;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AlternatingRowBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AlternatingRowBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_25_FlexGrid_AlternatingRowBackground;
                    xamlMember.Setter = set_25_FlexGrid_AlternatingRowBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_26_FlexGrid_ColumnHeaderStyle;
                    xamlMember.Setter = set_26_FlexGrid_ColumnHeaderStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_27_FlexGrid_RowHeaderStyle;
                    xamlMember.Setter = set_27_FlexGrid_RowHeaderStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.TopLeftHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TopLeftHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_28_FlexGrid_TopLeftHeaderStyle;
                    xamlMember.Setter = set_28_FlexGrid_TopLeftHeaderStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderSelectedStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderSelectedStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_29_FlexGrid_ColumnHeaderSelectedStyle;
                    xamlMember.Setter = set_29_FlexGrid_ColumnHeaderSelectedStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderSelectedStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderSelectedStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_30_FlexGrid_RowHeaderSelectedStyle;
                    xamlMember.Setter = set_30_FlexGrid_RowHeaderSelectedStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.CellFactory":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "CellFactory", "C1.WinUI.Grid.GridCellFactory");
                    xamlMember.Getter = get_31_FlexGrid_CellFactory;
                    xamlMember.Setter = set_31_FlexGrid_CellFactory;
                    break;
                case "C1.WinUI.Grid.FlexGrid.MergeManager":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MergeManager", "C1.WinUI.Grid.GridMergeManager");
                    xamlMember.Getter = get_32_FlexGrid_MergeManager;
                    xamlMember.Setter = set_32_FlexGrid_MergeManager;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DataCollection":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DataCollection", "C1.DataCollection.IDataCollection`1<Object>");
                    xamlMember.Getter = get_33_FlexGrid_DataCollection;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.Columns":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "Columns", "C1.WinUI.Grid.GridColumnCollection");
                    xamlMember.Getter = get_34_FlexGrid_Columns;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.Grid":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Grid", "C1.WinUI.Grid.FlexGrid");
                    xamlMember.Getter = get_35_GridColumn_Grid;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.ColumnName":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "ColumnName", "String");
                    xamlMember.Getter = get_36_GridColumn_ColumnName;
                    xamlMember.Setter = set_36_GridColumn_ColumnName;
                    break;
                case "C1.WinUI.Grid.GridColumn.Background":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Background", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_37_GridColumn_Background;
                    xamlMember.Setter = set_37_GridColumn_Background;
                    break;
                case "C1.WinUI.Grid.GridColumn.Foreground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Foreground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_38_GridColumn_Foreground;
                    xamlMember.Setter = set_38_GridColumn_Foreground;
                    break;
                case "C1.WinUI.Grid.GridColumn.HeaderBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "HeaderBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_39_GridColumn_HeaderBackground;
                    xamlMember.Setter = set_39_GridColumn_HeaderBackground;
                    break;
                case "C1.WinUI.Grid.GridColumn.HeaderForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "HeaderForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_40_GridColumn_HeaderForeground;
                    xamlMember.Setter = set_40_GridColumn_HeaderForeground;
                    break;
                case "C1.WinUI.Grid.GridColumn.Header":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Header", "String");
                    xamlMember.Getter = get_41_GridColumn_Header;
                    xamlMember.Setter = set_41_GridColumn_Header;
                    break;
                case "C1.WinUI.Grid.GridColumn.Format":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Format", "String");
                    xamlMember.Getter = get_42_GridColumn_Format;
                    xamlMember.Setter = set_42_GridColumn_Format;
                    break;
                case "C1.WinUI.Grid.GridColumn.IsReadOnly":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.Getter = get_43_GridColumn_IsReadOnly;
                    xamlMember.Setter = set_43_GridColumn_IsReadOnly;
                    break;
                case "C1.WinUI.Grid.GridColumn.IsVisible":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "IsVisible", "Boolean");
                    xamlMember.Getter = get_44_GridColumn_IsVisible;
                    xamlMember.Setter = set_44_GridColumn_IsVisible;
                    break;
                case "C1.WinUI.Grid.GridColumn.Binding":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Binding", "String");
                    xamlMember.Getter = get_45_GridColumn_Binding;
                    xamlMember.Setter = set_45_GridColumn_Binding;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowSorting":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowSorting", "Boolean");
                    xamlMember.Getter = get_46_GridColumn_AllowSorting;
                    xamlMember.Setter = set_46_GridColumn_AllowSorting;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowFiltering":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowFiltering", "Boolean");
                    xamlMember.Getter = get_47_GridColumn_AllowFiltering;
                    xamlMember.Setter = set_47_GridColumn_AllowFiltering;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowGrouping":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowGrouping", "Boolean");
                    xamlMember.Getter = get_48_GridColumn_AllowGrouping;
                    xamlMember.Setter = set_48_GridColumn_AllowGrouping;
                    break;
                case "C1.WinUI.Grid.GridColumn.SortMemberPath":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "SortMemberPath", "String");
                    xamlMember.Getter = get_49_GridColumn_SortMemberPath;
                    xamlMember.Setter = set_49_GridColumn_SortMemberPath;
                    break;
                case "C1.WinUI.Grid.GridColumn.FilterMemberPath":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "FilterMemberPath", "String");
                    xamlMember.Getter = get_50_GridColumn_FilterMemberPath;
                    xamlMember.Setter = set_50_GridColumn_FilterMemberPath;
                    break;
                case "C1.WinUI.Grid.GridColumn.GroupMemberPath":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "GroupMemberPath", "String");
                    xamlMember.Getter = get_51_GridColumn_GroupMemberPath;
                    xamlMember.Setter = set_51_GridColumn_GroupMemberPath;
                    break;
                case "C1.WinUI.Grid.GridColumn.MinWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "MinWidth", "Double");
                    xamlMember.Getter = get_52_GridColumn_MinWidth;
                    xamlMember.Setter = set_52_GridColumn_MinWidth;
                    break;
                case "C1.WinUI.Grid.GridColumn.MaxWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "MaxWidth", "Double");
                    xamlMember.Getter = get_53_GridColumn_MaxWidth;
                    xamlMember.Setter = set_53_GridColumn_MaxWidth;
                    break;
                case "C1.WinUI.Grid.GridColumn.Width":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Width", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.Getter = get_54_GridColumn_Width;
                    xamlMember.Setter = set_54_GridColumn_Width;
                    break;
                case "C1.WinUI.Grid.GridColumn.HorizontalAlignment":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "HorizontalAlignment", "Microsoft.UI.Xaml.HorizontalAlignment");
                    xamlMember.Getter = get_55_GridColumn_HorizontalAlignment;
                    xamlMember.Setter = set_55_GridColumn_HorizontalAlignment;
                    break;
                case "C1.WinUI.Grid.GridColumn.HeaderHorizontalAlignment":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "HeaderHorizontalAlignment", "Microsoft.UI.Xaml.HorizontalAlignment");
                    xamlMember.Getter = get_56_GridColumn_HeaderHorizontalAlignment;
                    xamlMember.Setter = set_56_GridColumn_HeaderHorizontalAlignment;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowMerging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowMerging", "Boolean");
                    xamlMember.Getter = get_57_GridColumn_AllowMerging;
                    xamlMember.Setter = set_57_GridColumn_AllowMerging;
                    break;
                case "C1.WinUI.Grid.GridColumn.InputType":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "InputType", "Microsoft.UI.Xaml.Input.InputScope");
                    xamlMember.Getter = get_58_GridColumn_InputType;
                    xamlMember.Setter = set_58_GridColumn_InputType;
                    break;
                case "C1.WinUI.Grid.GridColumn.CellTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "CellTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_59_GridColumn_CellTemplate;
                    xamlMember.Setter = set_59_GridColumn_CellTemplate;
                    break;
                case "C1.WinUI.Grid.GridColumn.CellEditingTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "CellEditingTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_60_GridColumn_CellEditingTemplate;
                    xamlMember.Setter = set_60_GridColumn_CellEditingTemplate;
                    break;
                case "C1.WinUI.Grid.GridColumn.Aggregate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "Aggregate", "C1.WinUI.Grid.GridAggregate");
                    xamlMember.Getter = get_61_GridColumn_Aggregate;
                    xamlMember.Setter = set_61_GridColumn_Aggregate;
                    break;
                case "C1.WinUI.Grid.GridColumn.DataType":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "DataType", "System.Type");
                    xamlMember.Getter = get_62_GridColumn_DataType;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.PropertyInfo":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "PropertyInfo", "System.Reflection.PropertyInfo");
                    xamlMember.Getter = get_63_GridColumn_PropertyInfo;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.ValueConverter":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "ValueConverter", "Microsoft.UI.Xaml.Data.IValueConverter");
                    xamlMember.Getter = get_64_GridColumn_ValueConverter;
                    xamlMember.Setter = set_64_GridColumn_ValueConverter;
                    break;
                case "C1.WinUI.Grid.GridColumn.DataMap":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "DataMap", "C1.WinUI.Grid.GridDataMap");
                    xamlMember.Getter = get_65_GridColumn_DataMap;
                    xamlMember.Setter = set_65_GridColumn_DataMap;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowResizing":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowResizing", "Boolean");
                    xamlMember.Getter = get_66_GridColumn_AllowResizing;
                    xamlMember.Setter = set_66_GridColumn_AllowResizing;
                    break;
                case "C1.WinUI.Grid.GridColumn.AllowDragging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "AllowDragging", "Boolean");
                    xamlMember.Getter = get_67_GridColumn_AllowDragging;
                    xamlMember.Setter = set_67_GridColumn_AllowDragging;
                    break;
                case "C1.WinUI.Grid.GridColumn.WordWrap":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "WordWrap", "Boolean");
                    xamlMember.Getter = get_68_GridColumn_WordWrap;
                    xamlMember.Setter = set_68_GridColumn_WordWrap;
                    break;
                case "C1.WinUI.Grid.GridColumn.SortDirection":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "SortDirection", "System.Nullable`1<C1.DataCollection.SortDirection>");
                    xamlMember.Getter = get_69_GridColumn_SortDirection;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.OptionsMenuVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "OptionsMenuVisibility", "System.Nullable`1<C1.WinUI.Grid.GridColumnOptionsMenuVisibility>");
                    xamlMember.Getter = get_70_GridColumn_OptionsMenuVisibility;
                    xamlMember.Setter = set_70_GridColumn_OptionsMenuVisibility;
                    break;
                case "C1.WinUI.Grid.GridColumn.ActualHeader":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "ActualHeader", "String");
                    xamlMember.Getter = get_71_GridColumn_ActualHeader;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumn.ActualWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumn");
                    xamlMember = new XamlMember(this, "ActualWidth", "Double");
                    xamlMember.Getter = get_72_GridColumn_ActualWidth;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRowCol.Index":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRowCol");
                    xamlMember = new XamlMember(this, "Index", "Int32");
                    xamlMember.Getter = get_73_GridRowCol_Index;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRowCol.IsAutoGenerated":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRowCol");
                    xamlMember = new XamlMember(this, "IsAutoGenerated", "Boolean");
                    xamlMember.Getter = get_74_GridRowCol_IsAutoGenerated;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.Rows":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "Rows", "C1.WinUI.Grid.GridRowCollection");
                    xamlMember.Getter = get_75_FlexGrid_Rows;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.Grid":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Grid", "C1.WinUI.Grid.FlexGrid");
                    xamlMember.Getter = get_76_GridRow_Grid;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.DataItem":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "DataItem", "Object");
                    xamlMember.Getter = get_77_GridRow_DataItem;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.IsVisible":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "IsVisible", "Boolean");
                    xamlMember.Getter = get_78_GridRow_IsVisible;
                    xamlMember.Setter = set_78_GridRow_IsVisible;
                    break;
                case "C1.WinUI.Grid.GridRow.Parent":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Parent", "C1.WinUI.Grid.GridGroupRow");
                    xamlMember.Getter = get_79_GridRow_Parent;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.Level":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Level", "Int32");
                    xamlMember.Getter = get_80_GridRow_Level;
                    xamlMember.Setter = set_80_GridRow_Level;
                    break;
                case "C1.WinUI.Grid.GridRow.Height":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Height", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.Getter = get_81_GridRow_Height;
                    xamlMember.Setter = set_81_GridRow_Height;
                    break;
                case "C1.WinUI.Grid.GridRow.MinHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "MinHeight", "Double");
                    xamlMember.Getter = get_82_GridRow_MinHeight;
                    xamlMember.Setter = set_82_GridRow_MinHeight;
                    break;
                case "C1.WinUI.Grid.GridRow.MaxHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "MaxHeight", "Double");
                    xamlMember.Getter = get_83_GridRow_MaxHeight;
                    xamlMember.Setter = set_83_GridRow_MaxHeight;
                    break;
                case "C1.WinUI.Grid.GridRow.AllowResizing":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "AllowResizing", "Boolean");
                    xamlMember.Getter = get_84_GridRow_AllowResizing;
                    xamlMember.Setter = set_84_GridRow_AllowResizing;
                    break;
                case "C1.WinUI.Grid.GridRow.AllowDragging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "AllowDragging", "Boolean");
                    xamlMember.Getter = get_85_GridRow_AllowDragging;
                    xamlMember.Setter = set_85_GridRow_AllowDragging;
                    break;
                case "C1.WinUI.Grid.GridRow.ActualHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "ActualHeight", "Double");
                    xamlMember.Getter = get_86_GridRow_ActualHeight;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.ActualVisible":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "ActualVisible", "Boolean");
                    xamlMember.Getter = get_87_GridRow_ActualVisible;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridRow.AllowMerging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "AllowMerging", "Boolean");
                    xamlMember.Getter = get_88_GridRow_AllowMerging;
                    xamlMember.Setter = set_88_GridRow_AllowMerging;
                    break;
                case "C1.WinUI.Grid.GridRow.IsReadOnly":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.Getter = get_89_GridRow_IsReadOnly;
                    xamlMember.Setter = set_89_GridRow_IsReadOnly;
                    break;
                case "C1.WinUI.Grid.GridRow.Background":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Background", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_90_GridRow_Background;
                    xamlMember.Setter = set_90_GridRow_Background;
                    break;
                case "C1.WinUI.Grid.GridRow.Foreground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "Foreground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_91_GridRow_Foreground;
                    xamlMember.Setter = set_91_GridRow_Foreground;
                    break;
                case "C1.WinUI.Grid.GridRow.HeaderBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "HeaderBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_92_GridRow_HeaderBackground;
                    xamlMember.Setter = set_92_GridRow_HeaderBackground;
                    break;
                case "C1.WinUI.Grid.GridRow.HeaderForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "HeaderForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.Getter = get_93_GridRow_HeaderForeground;
                    xamlMember.Setter = set_93_GridRow_HeaderForeground;
                    break;
                case "C1.WinUI.Grid.GridRow.WordWrap":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridRow");
                    xamlMember = new XamlMember(this, "WordWrap", "System.Nullable`1<Boolean>");
                    xamlMember.Getter = get_94_GridRow_WordWrap;
                    xamlMember.Setter = set_94_GridRow_WordWrap;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderColumns":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderColumns", "C1.WinUI.Grid.GridColumnCollection");
                    xamlMember.Getter = get_95_FlexGrid_RowHeaderColumns;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderRows":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderRows", "C1.WinUI.Grid.GridRowCollection");
                    xamlMember.Getter = get_96_FlexGrid_ColumnHeaderRows;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.Cells":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "Cells", "C1.WinUI.Grid.GridPanel");
                    xamlMember.Getter = get_97_FlexGrid_Cells;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaders":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaders", "C1.WinUI.Grid.GridPanel");
                    xamlMember.Getter = get_98_FlexGrid_ColumnHeaders;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaders":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaders", "C1.WinUI.Grid.GridPanel");
                    xamlMember.Getter = get_99_FlexGrid_RowHeaders;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.TopLeftCells":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TopLeftCells", "C1.WinUI.Grid.GridPanel");
                    xamlMember.Getter = get_100_FlexGrid_TopLeftCells;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.MaxGroupLevel":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MaxGroupLevel", "Int32");
                    xamlMember.Getter = get_101_FlexGrid_MaxGroupLevel;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ViewRange":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ViewRange", "C1.WinUI.Grid.GridCellRange");
                    xamlMember.Getter = get_102_FlexGrid_ViewRange;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_103_FlexGrid_ActualRowStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualAlternatingRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualAlternatingRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_104_FlexGrid_ActualAlternatingRowStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualNewRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualNewRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_105_FlexGrid_ActualNewRowStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualGroupRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualGroupRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_106_FlexGrid_ActualGroupRowStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualColumnHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualColumnHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_107_FlexGrid_ActualColumnHeaderStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualRowHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualRowHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_108_FlexGrid_ActualRowHeaderStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualTopLeftHeaderStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualTopLeftHeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_109_FlexGrid_ActualTopLeftHeaderStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualColumnHeaderSelectedStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualColumnHeaderSelectedStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_110_FlexGrid_ActualColumnHeaderSelectedStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.ActualRowHeaderSelectedStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ActualRowHeaderSelectedStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_111_FlexGrid_ActualRowHeaderSelectedStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.EditorRange":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "EditorRange", "C1.WinUI.Grid.GridCellRange");
                    xamlMember.Getter = get_112_FlexGrid_EditorRange;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.CursorRange":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "CursorRange", "C1.WinUI.Grid.GridCellRange");
                    xamlMember.Getter = get_113_FlexGrid_CursorRange;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.Selection":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "Selection", "C1.WinUI.Grid.GridCellRange");
                    xamlMember.Getter = get_114_FlexGrid_Selection;
                    xamlMember.Setter = set_114_FlexGrid_Selection;
                    break;
                case "C1.WinUI.Grid.FlexGrid.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_115_FlexGrid_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.FlexGrid.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_116_FlexGrid_Site;
                    xamlMember.Setter = set_116_FlexGrid_Site;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ItemsSource":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ItemsSource", "System.Collections.IEnumerable");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_117_FlexGrid_ItemsSource;
                    xamlMember.Setter = set_117_FlexGrid_ItemsSource;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AutoGenerateColumns":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AutoGenerateColumns", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_118_FlexGrid_AutoGenerateColumns;
                    xamlMember.Setter = set_118_FlexGrid_AutoGenerateColumns;
                    break;
                case "C1.WinUI.Grid.FlexGrid.MinColumnWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MinColumnWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_119_FlexGrid_MinColumnWidth;
                    xamlMember.Setter = set_119_FlexGrid_MinColumnWidth;
                    break;
                case "C1.WinUI.Grid.FlexGrid.MaxColumnWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MaxColumnWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_120_FlexGrid_MaxColumnWidth;
                    xamlMember.Setter = set_120_FlexGrid_MaxColumnWidth;
                    break;
                case "C1.WinUI.Grid.FlexGrid.MinRowHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MinRowHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_121_FlexGrid_MinRowHeight;
                    xamlMember.Setter = set_121_FlexGrid_MinRowHeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.MaxRowHeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "MaxRowHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_122_FlexGrid_MaxRowHeight;
                    xamlMember.Setter = set_122_FlexGrid_MaxRowHeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.DefaultColumnWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "DefaultColumnWidth", "Microsoft.UI.Xaml.GridLength");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_123_FlexGrid_DefaultColumnWidth;
                    xamlMember.Setter = set_123_FlexGrid_DefaultColumnWidth;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AutoSizeMode":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AutoSizeMode", "C1.WinUI.Grid.GridAutoSizeMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_124_FlexGrid_AutoSizeMode;
                    xamlMember.Setter = set_124_FlexGrid_AutoSizeMode;
                    break;
                case "C1.WinUI.Grid.FlexGrid.FrozenRows":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "FrozenRows", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_125_FlexGrid_FrozenRows;
                    xamlMember.Setter = set_125_FlexGrid_FrozenRows;
                    break;
                case "C1.WinUI.Grid.FlexGrid.FrozenColumns":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "FrozenColumns", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_126_FlexGrid_FrozenColumns;
                    xamlMember.Setter = set_126_FlexGrid_FrozenColumns;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnOptionsMenuVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnOptionsMenuVisibility", "System.Nullable`1<C1.WinUI.Grid.GridColumnOptionsMenuVisibility>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_127_FlexGrid_ColumnOptionsMenuVisibility;
                    xamlMember.Setter = set_127_FlexGrid_ColumnOptionsMenuVisibility;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupHeaderConverter":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupHeaderConverter", "Microsoft.UI.Xaml.Data.IValueConverter");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_128_FlexGrid_GroupHeaderConverter;
                    xamlMember.Setter = set_128_FlexGrid_GroupHeaderConverter;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupHeaderFormat":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupHeaderFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_129_FlexGrid_GroupHeaderFormat;
                    xamlMember.Setter = set_129_FlexGrid_GroupHeaderFormat;
                    break;
                case "C1.WinUI.Grid.FlexGrid.IsReadOnly":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_130_FlexGrid_IsReadOnly;
                    xamlMember.Setter = set_130_FlexGrid_IsReadOnly;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AllowSorting":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AllowSorting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_131_FlexGrid_AllowSorting;
                    xamlMember.Setter = set_131_FlexGrid_AllowSorting;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AllowFiltering":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AllowFiltering", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_132_FlexGrid_AllowFiltering;
                    xamlMember.Setter = set_132_FlexGrid_AllowFiltering;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AllowGrouping":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AllowGrouping", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_133_FlexGrid_AllowGrouping;
                    xamlMember.Setter = set_133_FlexGrid_AllowGrouping;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ShowSort":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ShowSort", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_134_FlexGrid_ShowSort;
                    xamlMember.Setter = set_134_FlexGrid_ShowSort;
                    break;
                case "C1.WinUI.Grid.FlexGrid.TreeIndent":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "TreeIndent", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_135_FlexGrid_TreeIndent;
                    xamlMember.Setter = set_135_FlexGrid_TreeIndent;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_136_FlexGrid_RowBackground;
                    xamlMember.Setter = set_136_FlexGrid_RowBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_137_FlexGrid_RowForeground;
                    xamlMember.Setter = set_137_FlexGrid_RowForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_138_FlexGrid_ColumnHeaderForeground;
                    xamlMember.Setter = set_138_FlexGrid_ColumnHeaderForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderFontSize":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderFontSize", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_139_FlexGrid_ColumnHeaderFontSize;
                    xamlMember.Setter = set_139_FlexGrid_ColumnHeaderFontSize;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderFontFamily":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderFontFamily", "Microsoft.UI.Xaml.Media.FontFamily");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_140_FlexGrid_ColumnHeaderFontFamily;
                    xamlMember.Setter = set_140_FlexGrid_ColumnHeaderFontFamily;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderFontWeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderFontWeight", "Windows.UI.Text.FontWeight");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_141_FlexGrid_ColumnHeaderFontWeight;
                    xamlMember.Setter = set_141_FlexGrid_ColumnHeaderFontWeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderFontStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderFontStyle", "Windows.UI.Text.FontStyle");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_142_FlexGrid_ColumnHeaderFontStyle;
                    xamlMember.Setter = set_142_FlexGrid_ColumnHeaderFontStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_143_FlexGrid_RowHeaderForeground;
                    xamlMember.Setter = set_143_FlexGrid_RowHeaderForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderFontSize":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderFontSize", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_144_FlexGrid_RowHeaderFontSize;
                    xamlMember.Setter = set_144_FlexGrid_RowHeaderFontSize;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderFontFamily":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderFontFamily", "Microsoft.UI.Xaml.Media.FontFamily");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_145_FlexGrid_RowHeaderFontFamily;
                    xamlMember.Setter = set_145_FlexGrid_RowHeaderFontFamily;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderFontWeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderFontWeight", "Windows.UI.Text.FontWeight");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_146_FlexGrid_RowHeaderFontWeight;
                    xamlMember.Setter = set_146_FlexGrid_RowHeaderFontWeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderFontStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderFontStyle", "Windows.UI.Text.FontStyle");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_147_FlexGrid_RowHeaderFontStyle;
                    xamlMember.Setter = set_147_FlexGrid_RowHeaderFontStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AlternatingRowForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AlternatingRowForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_148_FlexGrid_AlternatingRowForeground;
                    xamlMember.Setter = set_148_FlexGrid_AlternatingRowForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_149_FlexGrid_GroupRowForeground;
                    xamlMember.Setter = set_149_FlexGrid_GroupRowForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_150_FlexGrid_NewRowBackground;
                    xamlMember.Setter = set_150_FlexGrid_NewRowBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_151_FlexGrid_NewRowForeground;
                    xamlMember.Setter = set_151_FlexGrid_NewRowForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SelectionBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SelectionBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_152_FlexGrid_SelectionBackground;
                    xamlMember.Setter = set_152_FlexGrid_SelectionBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SelectionForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SelectionForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_153_FlexGrid_SelectionForeground;
                    xamlMember.Setter = set_153_FlexGrid_SelectionForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.CursorBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "CursorBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_154_FlexGrid_CursorBackground;
                    xamlMember.Setter = set_154_FlexGrid_CursorBackground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.CursorForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "CursorForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_155_FlexGrid_CursorForeground;
                    xamlMember.Setter = set_155_FlexGrid_CursorForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowHeaderSelectedForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowHeaderSelectedForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_156_FlexGrid_RowHeaderSelectedForeground;
                    xamlMember.Setter = set_156_FlexGrid_RowHeaderSelectedForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnHeaderSelectedForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnHeaderSelectedForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_157_FlexGrid_ColumnHeaderSelectedForeground;
                    xamlMember.Setter = set_157_FlexGrid_ColumnHeaderSelectedForeground;
                    break;
                case "C1.WinUI.Grid.FlexGrid.RowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "RowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_158_FlexGrid_RowStyle;
                    xamlMember.Setter = set_158_FlexGrid_RowStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AlternatingRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AlternatingRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_159_FlexGrid_AlternatingRowStyle;
                    xamlMember.Setter = set_159_FlexGrid_AlternatingRowStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_160_FlexGrid_GroupRowStyle;
                    xamlMember.Setter = set_160_FlexGrid_GroupRowStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_161_FlexGrid_NewRowStyle;
                    xamlMember.Setter = set_161_FlexGrid_NewRowStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowFontSize":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowFontSize", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_162_FlexGrid_GroupRowFontSize;
                    xamlMember.Setter = set_162_FlexGrid_GroupRowFontSize;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowFontFamily":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowFontFamily", "Microsoft.UI.Xaml.Media.FontFamily");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_163_FlexGrid_GroupRowFontFamily;
                    xamlMember.Setter = set_163_FlexGrid_GroupRowFontFamily;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowFontWeight":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowFontWeight", "Windows.UI.Text.FontWeight");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_164_FlexGrid_GroupRowFontWeight;
                    xamlMember.Setter = set_164_FlexGrid_GroupRowFontWeight;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowFontStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowFontStyle", "Windows.UI.Text.FontStyle");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_165_FlexGrid_GroupRowFontStyle;
                    xamlMember.Setter = set_165_FlexGrid_GroupRowFontStyle;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ShowOutlineBar":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ShowOutlineBar", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_166_FlexGrid_ShowOutlineBar;
                    xamlMember.Setter = set_166_FlexGrid_ShowOutlineBar;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupRowPosition":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupRowPosition", "C1.WinUI.Grid.GridGroupRowPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_167_FlexGrid_GroupRowPosition;
                    xamlMember.Setter = set_167_FlexGrid_GroupRowPosition;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowPosition":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowPosition", "C1.WinUI.Grid.GridNewRowPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_168_FlexGrid_NewRowPosition;
                    xamlMember.Setter = set_168_FlexGrid_NewRowPosition;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowPlaceholder":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowPlaceholder", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_169_FlexGrid_NewRowPlaceholder;
                    xamlMember.Setter = set_169_FlexGrid_NewRowPlaceholder;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SortAscendingIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SortAscendingIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_170_FlexGrid_SortAscendingIconTemplate;
                    xamlMember.Setter = set_170_FlexGrid_SortAscendingIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SortDescendingIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SortDescendingIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_171_FlexGrid_SortDescendingIconTemplate;
                    xamlMember.Setter = set_171_FlexGrid_SortDescendingIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.SortIndeterminateIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "SortIndeterminateIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_172_FlexGrid_SortIndeterminateIconTemplate;
                    xamlMember.Setter = set_172_FlexGrid_SortIndeterminateIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupExpandedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupExpandedIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_173_FlexGrid_GroupExpandedIconTemplate;
                    xamlMember.Setter = set_173_FlexGrid_GroupExpandedIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.GroupCollapsedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "GroupCollapsedIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_174_FlexGrid_GroupCollapsedIconTemplate;
                    xamlMember.Setter = set_174_FlexGrid_GroupCollapsedIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.EditIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "EditIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_175_FlexGrid_EditIconTemplate;
                    xamlMember.Setter = set_175_FlexGrid_EditIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.NewRowIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "NewRowIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_176_FlexGrid_NewRowIconTemplate;
                    xamlMember.Setter = set_176_FlexGrid_NewRowIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.FilterIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "FilterIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_177_FlexGrid_FilterIconTemplate;
                    xamlMember.Setter = set_177_FlexGrid_FilterIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ColumnOptionsIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ColumnOptionsIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_178_FlexGrid_ColumnOptionsIconTemplate;
                    xamlMember.Setter = set_178_FlexGrid_ColumnOptionsIconTemplate;
                    break;
                case "C1.WinUI.Grid.FlexGrid.ShowSelectionMenu":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "ShowSelectionMenu", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_179_FlexGrid_ShowSelectionMenu;
                    xamlMember.Setter = set_179_FlexGrid_ShowSelectionMenu;
                    break;
                case "C1.WinUI.Grid.FlexGrid.AutomationEnabled":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.FlexGrid");
                    xamlMember = new XamlMember(this, "AutomationEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_180_FlexGrid_AutomationEnabled;
                    xamlMember.Setter = set_180_FlexGrid_AutomationEnabled;
                    break;
                case "C1.WinUI.Grid.C1GridControl.Adapter":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "Adapter", "C1.WinUI.Grid.GridControlAdapter");
                    xamlMember.Getter = get_181_C1GridControl_Adapter;
                    xamlMember.Setter = set_181_C1GridControl_Adapter;
                    break;
                case "C1.WinUI.Grid.C1GridControl.UpdateAnimation":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "UpdateAnimation", "C1.WinUI.Grid.GridUpdateAnimation");
                    xamlMember.Getter = get_182_C1GridControl_UpdateAnimation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.Viewport":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "Viewport", "Windows.Foundation.Rect");
                    xamlMember.Getter = get_183_C1GridControl_Viewport;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.ScrollPosition":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ScrollPosition", "Windows.Foundation.Point");
                    xamlMember.Getter = get_184_C1GridControl_ScrollPosition;
                    xamlMember.Setter = set_184_C1GridControl_ScrollPosition;
                    break;
                case "C1.WinUI.Grid.C1GridControl.ActualCellStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ActualCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_185_C1GridControl_ActualCellStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.ActualSelectionStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ActualSelectionStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_186_C1GridControl_ActualSelectionStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.ActualCursorStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ActualCursorStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.Getter = get_187_C1GridControl_ActualCursorStyle;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.ActiveEditor":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ActiveEditor", "Microsoft.UI.Xaml.FrameworkElement");
                    xamlMember.Getter = get_188_C1GridControl_ActiveEditor;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.FullEdit":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "FullEdit", "Boolean");
                    xamlMember.Getter = get_189_C1GridControl_FullEdit;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.C1GridControl.MouseOverMode":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "MouseOverMode", "C1.WinUI.Grid.GridMouseOverMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_190_C1GridControl_MouseOverMode;
                    xamlMember.Setter = set_190_C1GridControl_MouseOverMode;
                    break;
                case "C1.WinUI.Grid.C1GridControl.AllowResizing":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "AllowResizing", "C1.WinUI.Grid.GridAllowResizing");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_191_C1GridControl_AllowResizing;
                    xamlMember.Setter = set_191_C1GridControl_AllowResizing;
                    break;
                case "C1.WinUI.Grid.C1GridControl.AllowDragging":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "AllowDragging", "C1.WinUI.Grid.GridAllowDragging");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_192_C1GridControl_AllowDragging;
                    xamlMember.Setter = set_192_C1GridControl_AllowDragging;
                    break;
                case "C1.WinUI.Grid.C1GridControl.ShowMarquee":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ShowMarquee", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_193_C1GridControl_ShowMarquee;
                    xamlMember.Setter = set_193_C1GridControl_ShowMarquee;
                    break;
                case "C1.WinUI.Grid.C1GridControl.KeyActionTab":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "KeyActionTab", "C1.WinUI.Grid.GridTabAction");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_194_C1GridControl_KeyActionTab;
                    xamlMember.Setter = set_194_C1GridControl_KeyActionTab;
                    break;
                case "C1.WinUI.Grid.C1GridControl.ZoomMode":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "ZoomMode", "C1.WinUI.Grid.GridZoomMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_195_C1GridControl_ZoomMode;
                    xamlMember.Setter = set_195_C1GridControl_ZoomMode;
                    break;
                case "C1.WinUI.Grid.C1GridControl.VerticalScrollBarVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "VerticalScrollBarVisibility", "Microsoft.UI.Xaml.Controls.ScrollBarVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_196_C1GridControl_VerticalScrollBarVisibility;
                    xamlMember.Setter = set_196_C1GridControl_VerticalScrollBarVisibility;
                    break;
                case "C1.WinUI.Grid.C1GridControl.HorizontalScrollBarVisibility":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "HorizontalScrollBarVisibility", "Microsoft.UI.Xaml.Controls.ScrollBarVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_197_C1GridControl_HorizontalScrollBarVisibility;
                    xamlMember.Setter = set_197_C1GridControl_HorizontalScrollBarVisibility;
                    break;
                case "C1.WinUI.Grid.C1GridControl.GridLinesWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "GridLinesWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_198_C1GridControl_GridLinesWidth;
                    xamlMember.Setter = set_198_C1GridControl_GridLinesWidth;
                    break;
                case "C1.WinUI.Grid.C1GridControl.IsAnimated":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "IsAnimated", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_199_C1GridControl_IsAnimated;
                    xamlMember.Setter = set_199_C1GridControl_IsAnimated;
                    break;
                case "C1.WinUI.Grid.C1GridControl.MouseOverBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_200_C1GridControl_MouseOverBrush;
                    xamlMember.Setter = set_200_C1GridControl_MouseOverBrush;
                    break;
                case "C1.WinUI.Grid.C1GridControl.SelectionAdornerBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "SelectionAdornerBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_201_C1GridControl_SelectionAdornerBrush;
                    xamlMember.Setter = set_201_C1GridControl_SelectionAdornerBrush;
                    break;
                case "C1.WinUI.Grid.C1GridControl.SelectionAdornerBorderBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "SelectionAdornerBorderBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_202_C1GridControl_SelectionAdornerBorderBrush;
                    xamlMember.Setter = set_202_C1GridControl_SelectionAdornerBorderBrush;
                    break;
                case "C1.WinUI.Grid.C1GridControl.EditorBackground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "EditorBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_203_C1GridControl_EditorBackground;
                    xamlMember.Setter = set_203_C1GridControl_EditorBackground;
                    break;
                case "C1.WinUI.Grid.C1GridControl.EditorForeground":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "EditorForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_204_C1GridControl_EditorForeground;
                    xamlMember.Setter = set_204_C1GridControl_EditorForeground;
                    break;
                case "C1.WinUI.Grid.C1GridControl.CellStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "CellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_205_C1GridControl_CellStyle;
                    xamlMember.Setter = set_205_C1GridControl_CellStyle;
                    break;
                case "C1.WinUI.Grid.C1GridControl.SelectionStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "SelectionStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_206_C1GridControl_SelectionStyle;
                    xamlMember.Setter = set_206_C1GridControl_SelectionStyle;
                    break;
                case "C1.WinUI.Grid.C1GridControl.CursorStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.C1GridControl");
                    xamlMember = new XamlMember(this, "CursorStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_207_C1GridControl_CursorStyle;
                    xamlMember.Setter = set_207_C1GridControl_CursorStyle;
                    break;
                case "C1.WinUI.Core.C1Border.Content":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1Border");
                    xamlMember = new XamlMember(this, "Content", "Microsoft.UI.Xaml.FrameworkElement");
                    xamlMember.Getter = get_208_C1Border_Content;
                    xamlMember.Setter = set_208_C1Border_Content;
                    break;
                case "C1.WinUI.Grid.GridControlCellView.SelectedBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "SelectedBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_209_GridControlCellView_SelectedBrush;
                    xamlMember.Setter = set_209_GridControlCellView_SelectedBrush;
                    break;
                case "C1.WinUI.Grid.GridControlCellView.Range":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "Range", "C1.WinUI.Grid.GridControlRange");
                    xamlMember.Getter = get_210_GridControlCellView_Range;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridControlCellView.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_211_GridControlCellView_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridControlCellView.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_212_GridControlCellView_Site;
                    xamlMember.Setter = set_212_GridControlCellView_Site;
                    break;
                case "C1.WinUI.Grid.GridControlCellView.MouseOverBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_213_GridControlCellView_MouseOverBrush;
                    xamlMember.Setter = set_213_GridControlCellView_MouseOverBrush;
                    break;
                case "C1.WinUI.Grid.GridControlCellView.IsMouseOver":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_214_GridControlCellView_IsMouseOver;
                    xamlMember.Setter = set_214_GridControlCellView_IsMouseOver;
                    break;
                case "C1.WinUI.Grid.GridControlCellView.IsSelected":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridControlCellView");
                    xamlMember = new XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_215_GridControlCellView_IsSelected;
                    xamlMember.Setter = set_215_GridControlCellView_IsSelected;
                    break;
                case "C1.WinUI.Core.C1Border.ComputedMargin":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1Border");
                    xamlMember = new XamlMember(this, "ComputedMargin", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.Getter = get_216_C1Border_ComputedMargin;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Core.C1Border.BorderAlignment":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1Border");
                    xamlMember = new XamlMember(this, "BorderAlignment", "C1.WinUI.Core.BorderAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_217_C1Border_BorderAlignment;
                    xamlMember.Setter = set_217_C1Border_BorderAlignment;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_218_GridColumnHeaderCell_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_219_GridColumnHeaderCell_Site;
                    xamlMember.Setter = set_219_GridColumnHeaderCell_Site;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.Title":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_220_GridColumnHeaderCell_Title;
                    xamlMember.Setter = set_220_GridColumnHeaderCell_Title;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.TitlePadding":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "TitlePadding", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_221_GridColumnHeaderCell_TitlePadding;
                    xamlMember.Setter = set_221_GridColumnHeaderCell_TitlePadding;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.TitleAlignment":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "TitleAlignment", "Microsoft.UI.Xaml.HorizontalAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_222_GridColumnHeaderCell_TitleAlignment;
                    xamlMember.Setter = set_222_GridColumnHeaderCell_TitleAlignment;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.TitleStyle":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "TitleStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_223_GridColumnHeaderCell_TitleStyle;
                    xamlMember.Setter = set_223_GridColumnHeaderCell_TitleStyle;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.SortState":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "SortState", "System.Nullable`1<C1.DataCollection.SortDirection>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_224_GridColumnHeaderCell_SortState;
                    xamlMember.Setter = set_224_GridColumnHeaderCell_SortState;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.SortAscendingIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "SortAscendingIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_225_GridColumnHeaderCell_SortAscendingIconTemplate;
                    xamlMember.Setter = set_225_GridColumnHeaderCell_SortAscendingIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.SortDescendingIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "SortDescendingIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_226_GridColumnHeaderCell_SortDescendingIconTemplate;
                    xamlMember.Setter = set_226_GridColumnHeaderCell_SortDescendingIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.SortIndeterminateIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "SortIndeterminateIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_227_GridColumnHeaderCell_SortIndeterminateIconTemplate;
                    xamlMember.Setter = set_227_GridColumnHeaderCell_SortIndeterminateIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.ShowSort":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "ShowSort", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_228_GridColumnHeaderCell_ShowSort;
                    xamlMember.Setter = set_228_GridColumnHeaderCell_ShowSort;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.SortIconPosition":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "SortIconPosition", "C1.WinUI.Grid.GridSortIconPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_229_GridColumnHeaderCell_SortIconPosition;
                    xamlMember.Setter = set_229_GridColumnHeaderCell_SortIconPosition;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.MaxOutline":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "MaxOutline", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_230_GridColumnHeaderCell_MaxOutline;
                    xamlMember.Setter = set_230_GridColumnHeaderCell_MaxOutline;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.OutlineColor":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "OutlineColor", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_231_GridColumnHeaderCell_OutlineColor;
                    xamlMember.Setter = set_231_GridColumnHeaderCell_OutlineColor;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.OutlineBorderColor":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "OutlineBorderColor", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_232_GridColumnHeaderCell_OutlineBorderColor;
                    xamlMember.Setter = set_232_GridColumnHeaderCell_OutlineBorderColor;
                    break;
                case "C1.WinUI.Grid.GridColumnHeaderCell.OutlineBorderWidth":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridColumnHeaderCell");
                    xamlMember = new XamlMember(this, "OutlineBorderWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_233_GridColumnHeaderCell_OutlineBorderWidth;
                    xamlMember.Setter = set_233_GridColumnHeaderCell_OutlineBorderWidth;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_234_GridGroupRowCell_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_235_GridGroupRowCell_Site;
                    xamlMember.Setter = set_235_GridGroupRowCell_Site;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.GroupText":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "GroupText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_236_GridGroupRowCell_GroupText;
                    xamlMember.Setter = set_236_GridGroupRowCell_GroupText;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.ExpandDown":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "ExpandDown", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_237_GridGroupRowCell_ExpandDown;
                    xamlMember.Setter = set_237_GridGroupRowCell_ExpandDown;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.GroupExpandedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "GroupExpandedIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_238_GridGroupRowCell_GroupExpandedIconTemplate;
                    xamlMember.Setter = set_238_GridGroupRowCell_GroupExpandedIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.GroupCollapsedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "GroupCollapsedIconTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_239_GridGroupRowCell_GroupCollapsedIconTemplate;
                    xamlMember.Setter = set_239_GridGroupRowCell_GroupCollapsedIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridGroupRowCell.IsCollapsed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridGroupRowCell");
                    xamlMember = new XamlMember(this, "IsCollapsed", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_240_GridGroupRowCell_IsCollapsed;
                    xamlMember.Setter = set_240_GridGroupRowCell_IsCollapsed;
                    break;
                case "C1.WinUI.Grid.DetailProviderRowHeaderCell.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.DetailProviderRowHeaderCell");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_241_DetailProviderRowHeaderCell_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.DetailProviderRowHeaderCell.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.DetailProviderRowHeaderCell");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_242_DetailProviderRowHeaderCell_Site;
                    xamlMember.Setter = set_242_DetailProviderRowHeaderCell_Site;
                    break;
                case "C1.WinUI.Grid.DetailProviderRowHeaderCell.IsExpanded":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.DetailProviderRowHeaderCell");
                    xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_243_DetailProviderRowHeaderCell_IsExpanded;
                    xamlMember.Setter = set_243_DetailProviderRowHeaderCell_IsExpanded;
                    break;
                case "C1.WinUI.Grid.DetailProviderRowHeaderCell.ExpandedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.DetailProviderRowHeaderCell");
                    xamlMember = new XamlMember(this, "ExpandedIconTemplate", "C1.WinUI.Core.C1IconTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_244_DetailProviderRowHeaderCell_ExpandedIconTemplate;
                    xamlMember.Setter = set_244_DetailProviderRowHeaderCell_ExpandedIconTemplate;
                    break;
                case "C1.WinUI.Core.C1IconTemplate.Template":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1IconTemplate");
                    xamlMember = new XamlMember(this, "Template", "Object");
                    xamlMember.Getter = get_245_C1IconTemplate_Template;
                    xamlMember.Setter = set_245_C1IconTemplate_Template;
                    break;
                case "C1.WinUI.Grid.DetailProviderRowHeaderCell.CollapsedIconTemplate":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.DetailProviderRowHeaderCell");
                    xamlMember = new XamlMember(this, "CollapsedIconTemplate", "C1.WinUI.Core.C1IconTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_246_DetailProviderRowHeaderCell_CollapsedIconTemplate;
                    xamlMember.Setter = set_246_DetailProviderRowHeaderCell_CollapsedIconTemplate;
                    break;
                case "C1.WinUI.Grid.GridFilterCell.Column":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "Column", "C1.WinUI.Grid.GridColumn");
                    xamlMember.Getter = get_247_GridFilterCell_Column;
                    xamlMember.Setter = set_247_GridFilterCell_Column;
                    break;
                case "C1.WinUI.Grid.GridFilterCell.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_248_GridFilterCell_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Grid.GridFilterCell.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_249_GridFilterCell_Site;
                    xamlMember.Setter = set_249_GridFilterCell_Site;
                    break;
                case "C1.WinUI.Grid.GridFilterCell.Placeholder":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "Placeholder", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_250_GridFilterCell_Placeholder;
                    xamlMember.Setter = set_250_GridFilterCell_Placeholder;
                    break;
                case "C1.WinUI.Grid.GridFilterCell.Text":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_251_GridFilterCell_Text;
                    xamlMember.Setter = set_251_GridFilterCell_Text;
                    break;
                case "C1.WinUI.Grid.GridFilterCell.Delay":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Grid.GridFilterCell");
                    xamlMember = new XamlMember(this, "Delay", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_252_GridFilterCell_Delay;
                    xamlMember.Setter = set_252_GridFilterCell_Delay;
                    break;
                case "C1.WinUI.Input.C1AutoCompleteTextBox.AutoCompleteText":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1AutoCompleteTextBox");
                    xamlMember = new XamlMember(this, "AutoCompleteText", "String");
                    xamlMember.Getter = get_253_C1AutoCompleteTextBox_AutoCompleteText;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Input.C1AutoCompleteTextBox.IsPlaceholderVisible":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1AutoCompleteTextBox");
                    xamlMember = new XamlMember(this, "IsPlaceholderVisible", "Boolean");
                    xamlMember.Getter = get_254_C1AutoCompleteTextBox_IsPlaceholderVisible;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Input.C1AutoCompleteTextBox.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1AutoCompleteTextBox");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_255_C1AutoCompleteTextBox_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Input.C1AutoCompleteTextBox.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1AutoCompleteTextBox");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_256_C1AutoCompleteTextBox_Site;
                    xamlMember.Setter = set_256_C1AutoCompleteTextBox_Site;
                    break;
                case "C1.WinUI.Input.C1AutoCompleteTextBox.Delay":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1AutoCompleteTextBox");
                    xamlMember = new XamlMember(this, "Delay", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_257_C1AutoCompleteTextBox_Delay;
                    xamlMember.Setter = set_257_C1AutoCompleteTextBox_Delay;
                    break;
                case "C1.WinUI.Input.C1TextBox.Placeholder":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Input.C1TextBox");
                    xamlMember = new XamlMember(this, "Placeholder", "String");
                    xamlMember.Getter = get_258_C1TextBox_Placeholder;
                    xamlMember.Setter = set_258_C1TextBox_Placeholder;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.IsDisposed":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_259_C1ToggleButton_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "C1.WinUI.Core.C1ToggleButton.Site":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "Site", "System.ComponentModel.ISite");
                    xamlMember.Getter = get_260_C1ToggleButton_Site;
                    xamlMember.Setter = set_260_C1ToggleButton_Site;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.BorderAlignment":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "BorderAlignment", "C1.WinUI.Core.BorderAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_261_C1ToggleButton_BorderAlignment;
                    xamlMember.Setter = set_261_C1ToggleButton_BorderAlignment;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.MouseOverBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_262_C1ToggleButton_MouseOverBrush;
                    xamlMember.Setter = set_262_C1ToggleButton_MouseOverBrush;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.PressedBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "PressedBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_263_C1ToggleButton_PressedBrush;
                    xamlMember.Setter = set_263_C1ToggleButton_PressedBrush;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.CheckedBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "CheckedBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_264_C1ToggleButton_CheckedBrush;
                    xamlMember.Setter = set_264_C1ToggleButton_CheckedBrush;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.FocusBrush":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "FocusBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_265_C1ToggleButton_FocusBrush;
                    xamlMember.Setter = set_265_C1ToggleButton_FocusBrush;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.CheckedContent":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "CheckedContent", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_266_C1ToggleButton_CheckedContent;
                    xamlMember.Setter = set_266_C1ToggleButton_CheckedContent;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.UncheckedContent":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "UncheckedContent", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_267_C1ToggleButton_UncheckedContent;
                    xamlMember.Setter = set_267_C1ToggleButton_UncheckedContent;
                    break;
                case "C1.WinUI.Core.C1ToggleButton.IndeterminateContent":
                    _ = (XamlUserType)this.GetXamlTypeByName("C1.WinUI.Core.C1ToggleButton");
                    xamlMember = new XamlMember(this, "IndeterminateContent", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_268_C1ToggleButton_IndeterminateContent;
                    xamlMember.Setter = set_268_C1ToggleButton_IndeterminateContent;
                    break;
            }
            return xamlMember;
        }
    }
}
#pragma warning restore 1591
