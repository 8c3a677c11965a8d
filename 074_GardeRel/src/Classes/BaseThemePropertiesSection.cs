/*
 * Defines the theme section for the BaseThemeProperties child of a C1Theme, which it returns as
 * its theme item, and exposes its template item typed as BaseThemePropertiesPropBag.
 */
using C1.Win.Themes;
using C1.Win.Themes.Serialization;

namespace GardeRel.Classes
{
   public class BaseThemePropertiesSection : ThemeSectionBase
   {
      protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
      {
         // The theme-node property is skipped when reading, so a stored node is ignored; every
         // other property goes to the base reader.
         if (propName == c_propThemeNode)
         {
            serializer.SkipCurrentElement();
         }
         else
            base.SerializeReadProp(serializer, propName, type, objectName);
      }

      public override ThemeSectionPropBag GetThemeItem(C1Theme theme)
      {
         // The cast throws if that child is not a ThemeSectionPropBag.
         ThemeSectionPropBag b = (ThemeSectionPropBag)theme.Children["BaseThemeProperties"];
         return b;
      }

      public new BaseThemePropertiesPropBag ThemeTempateItem
      {
         get { return (BaseThemePropertiesPropBag) base.ThemeTempateItem; }
      }

      public override string Caption
      {
         get { return "BaseThemeProperties"; }
      }
   }
}
