namespace C1.WinUI.Grid.C1_WinUI_Grid_XamlTypeInfo
{
    partial class XamlTypeInfoProvider
    {
        private object get_220_GridColumnHeaderCell_Title(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.Title;
        }

        private void set_220_GridColumnHeaderCell_Title(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.Title = (global::System.String)Value;
        }

        private object get_221_GridColumnHeaderCell_TitlePadding(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.TitlePadding;
        }

        private void set_221_GridColumnHeaderCell_TitlePadding(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.TitlePadding = (global::Microsoft.UI.Xaml.Thickness)Value;
        }

        private object get_222_GridColumnHeaderCell_TitleAlignment(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.TitleAlignment;
        }

        private void set_222_GridColumnHeaderCell_TitleAlignment(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.TitleAlignment = (global::Microsoft.UI.Xaml.HorizontalAlignment)Value;
        }

        private object get_223_GridColumnHeaderCell_TitleStyle(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.TitleStyle;
        }

        private void set_223_GridColumnHeaderCell_TitleStyle(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.TitleStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }

        private object get_224_GridColumnHeaderCell_SortState(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.SortState;
        }

        private void set_224_GridColumnHeaderCell_SortState(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.SortState = (global::System.Nullable<C1.DataCollection.SortDirection>)Value;
        }

        private object get_225_GridColumnHeaderCell_SortAscendingIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.SortAscendingIconTemplate;
        }

        private void set_225_GridColumnHeaderCell_SortAscendingIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.SortAscendingIconTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_226_GridColumnHeaderCell_SortDescendingIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.SortDescendingIconTemplate;
        }

        private void set_226_GridColumnHeaderCell_SortDescendingIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.SortDescendingIconTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_227_GridColumnHeaderCell_SortIndeterminateIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.SortIndeterminateIconTemplate;
        }

        private void set_227_GridColumnHeaderCell_SortIndeterminateIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.SortIndeterminateIconTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_228_GridColumnHeaderCell_ShowSort(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.ShowSort;
        }

        private void set_228_GridColumnHeaderCell_ShowSort(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.ShowSort = (global::System.Boolean)Value;
        }

        private object get_229_GridColumnHeaderCell_SortIconPosition(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.SortIconPosition;
        }

        private void set_229_GridColumnHeaderCell_SortIconPosition(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.SortIconPosition = (global::C1.WinUI.Grid.GridSortIconPosition)Value;
        }

        private object get_230_GridColumnHeaderCell_MaxOutline(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.MaxOutline;
        }

        private void set_230_GridColumnHeaderCell_MaxOutline(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.MaxOutline = (global::System.Int32)Value;
        }

        private object get_231_GridColumnHeaderCell_OutlineColor(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.OutlineColor;
        }

        private void set_231_GridColumnHeaderCell_OutlineColor(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.OutlineColor = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_232_GridColumnHeaderCell_OutlineBorderColor(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.OutlineBorderColor;
        }

        private void set_232_GridColumnHeaderCell_OutlineBorderColor(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.OutlineBorderColor = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_233_GridColumnHeaderCell_OutlineBorderWidth(object instance)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            return that.OutlineBorderWidth;
        }

        private void set_233_GridColumnHeaderCell_OutlineBorderWidth(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridColumnHeaderCell)instance;
            that.OutlineBorderWidth = (global::System.Double)Value;
        }

        private object get_234_GridGroupRowCell_IsDisposed(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.IsDisposed;
        }

        private object get_235_GridGroupRowCell_Site(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.Site;
        }

        private void set_235_GridGroupRowCell_Site(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.Site = (global::System.ComponentModel.ISite)Value;
        }

        private object get_236_GridGroupRowCell_GroupText(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.GroupText;
        }

        private void set_236_GridGroupRowCell_GroupText(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.GroupText = (global::System.String)Value;
        }

        private object get_237_GridGroupRowCell_ExpandDown(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.ExpandDown;
        }

        private void set_237_GridGroupRowCell_ExpandDown(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.ExpandDown = (global::System.Boolean)Value;
        }

        private object get_238_GridGroupRowCell_GroupExpandedIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.GroupExpandedIconTemplate;
        }

        private void set_238_GridGroupRowCell_GroupExpandedIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.GroupExpandedIconTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_239_GridGroupRowCell_GroupCollapsedIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.GroupCollapsedIconTemplate;
        }

        private void set_239_GridGroupRowCell_GroupCollapsedIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.GroupCollapsedIconTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_240_GridGroupRowCell_IsCollapsed(object instance)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            return that.IsCollapsed;
        }

        private void set_240_GridGroupRowCell_IsCollapsed(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridGroupRowCell)instance;
            that.IsCollapsed = (global::System.Boolean)Value;
        }

        private object get_241_DetailProviderRowHeaderCell_IsDisposed(object instance)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            return that.IsDisposed;
        }

        private object get_242_DetailProviderRowHeaderCell_Site(object instance)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            return that.Site;
        }

        private void set_242_DetailProviderRowHeaderCell_Site(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            that.Site = (global::System.ComponentModel.ISite)Value;
        }

        private object get_243_DetailProviderRowHeaderCell_IsExpanded(object instance)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            return that.IsExpanded;
        }

        private void set_243_DetailProviderRowHeaderCell_IsExpanded(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            that.IsExpanded = (global::System.Boolean)Value;
        }

        private object get_244_DetailProviderRowHeaderCell_ExpandedIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            return that.ExpandedIconTemplate;
        }

        private void set_244_DetailProviderRowHeaderCell_ExpandedIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            that.ExpandedIconTemplate = (global::C1.WinUI.Core.C1IconTemplate)Value;
        }

        private object get_245_C1IconTemplate_Template(object instance)
        {
            return null;
        }
        private void set_245_C1IconTemplate_Template(object instance, object Value)
        {
        }

        private object get_246_DetailProviderRowHeaderCell_CollapsedIconTemplate(object instance)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            return that.CollapsedIconTemplate;
        }

        private void set_246_DetailProviderRowHeaderCell_CollapsedIconTemplate(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.DetailProviderRowHeaderCell)instance;
            that.CollapsedIconTemplate = (global::C1.WinUI.Core.C1IconTemplate)Value;
        }

        private object get_247_GridFilterCell_Column(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.Column;
        }

        private void set_247_GridFilterCell_Column(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            that.Column = (global::C1.WinUI.Grid.GridColumn)Value;
        }

        private object get_248_GridFilterCell_IsDisposed(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.IsDisposed;
        }

        private object get_249_GridFilterCell_Site(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.Site;
        }

        private void set_249_GridFilterCell_Site(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            that.Site = (global::System.ComponentModel.ISite)Value;
        }

        private object get_250_GridFilterCell_Placeholder(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.Placeholder;
        }

        private void set_250_GridFilterCell_Placeholder(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            that.Placeholder = (global::System.String)Value;
        }

        private object get_251_GridFilterCell_Text(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.Text;
        }

        private void set_251_GridFilterCell_Text(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            that.Text = (global::System.String)Value;
        }

        private object get_252_GridFilterCell_Delay(object instance)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            return that.Delay;
        }

        private void set_252_GridFilterCell_Delay(object instance, object Value)
        {
            var that = (C1.WinUI.Grid.GridFilterCell)instance;
            that.Delay = (global::System.TimeSpan)Value;
        }

        private object get_253_C1AutoCompleteTextBox_AutoCompleteText(object instance)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            return that.AutoCompleteText;
        }
        private object get_254_C1AutoCompleteTextBox_IsPlaceholderVisible(object instance)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            return ((C1.WinUI.Input.C1TextBox)that).IsPlaceholderVisible;
        }
        private object get_255_C1AutoCompleteTextBox_IsDisposed(object instance)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            return that.IsDisposed;
        }

        private object get_256_C1AutoCompleteTextBox_Site(object instance)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            return that.Site;
        }

        private void set_256_C1AutoCompleteTextBox_Site(object instance, object Value)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            that.Site = (global::System.ComponentModel.ISite)Value;
        }

        private object get_257_C1AutoCompleteTextBox_Delay(object instance)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            return that.Delay;
        }

        private void set_257_C1AutoCompleteTextBox_Delay(object instance, object Value)
        {
            var that = (C1.WinUI.Input.C1AutoCompleteTextBox)instance;
            that.Delay = (global::System.TimeSpan)Value;
        }

        private object get_258_C1TextBox_Placeholder(object instance)
        {
            var that = (C1.WinUI.Input.C1TextBox)instance;
            return that.Placeholder;
        }
        
        private void set_258_C1TextBox_Placeholder(object instance, object Value)
        {
            var that = (C1.WinUI.Input.C1TextBox)instance;
            that.Placeholder = (global::System.String)Value;
        }

        private object get_259_C1ToggleButton_IsDisposed(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.IsDisposed;
        }

        private object get_260_C1ToggleButton_Site(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.Site;
        }

        private void set_260_C1ToggleButton_Site(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.Site = (global::System.ComponentModel.ISite)Value;
        }

        private object get_261_C1ToggleButton_BorderAlignment(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.BorderAlignment;
        }

        private void set_261_C1ToggleButton_BorderAlignment(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.BorderAlignment = (global::C1.WinUI.Core.BorderAlignment)Value;
        }

        private object get_262_C1ToggleButton_MouseOverBrush(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.MouseOverBrush;
        }

        private void set_262_C1ToggleButton_MouseOverBrush(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.MouseOverBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_263_C1ToggleButton_PressedBrush(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.PressedBrush;
        }

        private void set_263_C1ToggleButton_PressedBrush(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.PressedBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_264_C1ToggleButton_CheckedBrush(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.CheckedBrush;
        }

        private void set_264_C1ToggleButton_CheckedBrush(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.CheckedBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_265_C1ToggleButton_FocusBrush(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.FocusBrush;
        }

        private void set_265_C1ToggleButton_FocusBrush(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.FocusBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_266_C1ToggleButton_CheckedContent(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.CheckedContent;
        }

        private void set_266_C1ToggleButton_CheckedContent(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.CheckedContent = (global::System.Object)Value;
        }

        private object get_267_C1ToggleButton_UncheckedContent(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.UncheckedContent;
        }

        private void set_267_C1ToggleButton_UncheckedContent(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.UncheckedContent = (global::System.Object)Value;
        }

        private object get_268_C1ToggleButton_IndeterminateContent(object instance)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            return that.IndeterminateContent;
        }

        private void set_268_C1ToggleButton_IndeterminateContent(object instance, object Value)
        {
            var that = (C1.WinUI.Core.C1ToggleButton)instance;
            that.IndeterminateContent = (global::System.Object)Value;
        }
    }
}
