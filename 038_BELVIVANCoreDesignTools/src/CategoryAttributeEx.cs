/*
 * Shared CategoryAttribute instances that designer metadata reuses to group control properties
 * under fixed category headings.
 */
using System.ComponentModel;

namespace BELVIVAN.Core.DesignTools
{
  public class CategoryAttributeEx
  {
    public static CategoryAttribute Text { get; private set; } = new CategoryAttribute("Text Properties");
    public static CategoryAttribute Brushes { get; private set; } = new CategoryAttribute("Brushes");
    public static CategoryAttribute Common { get; private set; } = new CategoryAttribute("Common");
  }
}
