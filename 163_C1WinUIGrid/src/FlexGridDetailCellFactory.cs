#nullable enable
using C1.WinUI.Core;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
#if DOTNET || NETCORE
using Microsoft.UI.Xaml.Controls;
#else
using Control = C1.WinUI.Core.ControlBase;
#endif

namespace C1.WinUI.Grid
{
    internal class FlexGridDetailCellFactory<TItem> : GridWrapCellFactory where TItem : class
    {
        private FlexGridDetailProvider<TItem> _provider;

        public FlexGridDetailCellFactory(FlexGridDetailProvider<TItem> provider, GridCellFactory innerFactory) : base(innerFactory)
        {
            _provider = provider;
        }

        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.RowHeader && _provider.ShowExpandButton)
            {
                var row = Grid.Rows[range.Row];
                if (!(row is GridDetailRow<TItem>) && !(row is GridGroupRow))
                {
                    if (_provider.IsLoading(range.Row))
                    {
                        return typeof(ProgressRing);
                    }
                    return typeof(DetailProviderRowHeaderCell);
                }
            }
            return base.GetCellContentType(cellType, range);
        }

        public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (cellContentType == typeof(DetailProviderRowHeaderCell))
            {
                return new DetailProviderRowHeaderCell();
            }
            return base.CreateCellContent(cellType, range, cellContentType);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement? cellContent)
        {
            if (cellContent is DetailProviderRowHeaderCell button)
            {
                button.RowIndex = range.Row;
                button.ExpandedIconTemplate = _provider.DetailExpandedIconTemplate;
                button.CollapsedIconTemplate = _provider.DetailCollapsedIconTemplate;
                button.IsExpanded = _provider.IsDetailVisible(range.Row);
                button.ExpandedChanged += OnDetailProviderButtonClicked;
            }
            if (cellContent is ProgressRing loading)
            {
                loading.IsActive = true;
            }
            base.BindCellContent(cellType, range, cellContent);
        }

        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement? cellContent)
        {
            if (cellContent is DetailProviderRowHeaderCell button)
            {
                button.RowIndex = -1;
                button.ExpandedChanged -= OnDetailProviderButtonClicked;
            }
            base.UnbindCellContent(cellType, range, cellContent);
        }

        private void OnDetailProviderButtonClicked(object? sender, System.EventArgs e)
        {
            _ = OnDetailExpanded((sender as DetailProviderRowHeaderCell).RowIndex);
        }

        private async Task OnDetailExpanded(int rowIndex)
        {
            Grid.ShowGridSelectionMenu(false);
            if (_provider.IsDetailVisible(rowIndex))
            {
                await _provider.HideDetailAsync(rowIndex);
            }
            else
            {
                await _provider.ShowDetailAsync(rowIndex);
            }
        }
    }
}
