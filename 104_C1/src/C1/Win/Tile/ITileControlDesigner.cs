/*
 * Contract between the tile control and its design-time host, exposing the active tile and group,
 * designer services, selection, smart tag and context menu actions.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Tile
{
  public interface ITileControlDesigner
  {
    Tile ActiveTile { get; }
    Group ActiveGroup { get; }
    bool CanShowSmartTag { get; }
    void ShowSmartTag();
    IComponentChangeService ChangeService { get; }
    IDesignerHost DesignerHost { get; }
    void SelectComponent(Component item);
    void ShowContextMenu();
    void DoDefaultAction(Tile tile);
  }
}
