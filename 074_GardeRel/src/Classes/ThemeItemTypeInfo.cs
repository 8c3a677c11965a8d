/*
 * Pairs a theme item type with a display alias and a flag for whether users may create it; the
 * list class finds an entry by type.
 */
using System.Collections.Generic;
using C1.Win.Themes;
using GardeRel.Classes;

namespace GardeRel.Classes
{
   public class ThemeItemTypeInfo
   {
      public System.Type Type;
      public string Alias;
      public bool UserCanCreate;

      public ThemeItemTypeInfo(System.Type type, string alias, bool userCanCreate)
      {
         Type = type;
         Alias = alias;
         UserCanCreate = userCanCreate;
      }

      /// <summary>
      /// Needs a public parameterless constructor on Type, and the cast throws if Type does not
      /// derive from ThemeItem.
      /// </summary>
      public ThemeItem CreateThemeItem()
      {
         return (ThemeItem)System.Activator.CreateInstance(Type);
      }

      public override string ToString()
      {
         return Alias;
      }
   }

   public class ThemeItemTypeInfoList : List<ThemeItemTypeInfo> 
   {
      /// <summary>
      /// Linear search by exact type, so a subclass does not match its base type's entry. Returns
      /// the first match, or null if there is none.
      /// </summary>
      public ThemeItemTypeInfo FindByType(System.Type type)
      {
         foreach (ThemeItemTypeInfo itemTypeInfo in this)
         {
            if (itemTypeInfo.Type == type)
               return itemTypeInfo;
         }
         return null;
      }
   }
}
