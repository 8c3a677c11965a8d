/*
 * Keeps application settings as a tree of named values and saves it to a file, or loads it,
 * through the theme library's DesignerSerializer. Keys are strings whose segments are separated by
 * a backslash. HasValue, GetValue and SetValue walk the nested Values dictionaries under _values,
 * one segment per level, and SetValue creates any missing levels. The form-position methods build
 * keys under a prefix made of the form name and the primary-screen resolution, so a window's
 * bounds and state are kept separately for each screen size. Values read before Load has filled
 * the tree come back as their defaults.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.Themes.Serialization;

namespace GardeRel.Classes
{
   public class AppSettings : ISerializable
   {
      #region Constants

      /// <summary>
      /// Separates key segments; each segment names one level in the nested Values tree.
      /// </summary>
      public const char c_Delim = '\\';

      private const int c_DefRecentFileCount = 15;
      private const string c_propRecentFileCount = "RecentFileCount";

      #endregion

      /// <summary>
      /// Form.CenterToParent is not public, so it is looked up once by reflection with non-public
      /// binding and later invoked on any form in LoadFormPosition.
      /// </summary>
      private static MethodInfo s_CenterToParent;
      static AppSettings()
      {
         s_CenterToParent = typeof(Form).GetMethod("CenterToParent", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
      }

      #region воздействие на форму

      /// <summary>
      /// Builds a key prefix that ends with the delimiter. With the Form level, the form name
      /// MainForm and a 1920x1080 primary screen, the result is Forms\MainForm\R1920x1080\. Other
      /// levels stop after the form name.
      /// </summary>
      public string GetFormSettingsPath(string formName, FormSettingsLevel settingsLevel)
      {
         string path = "Forms" + c_Delim + formName + c_Delim;
         if (settingsLevel == FormSettingsLevel.Form)
            path += "R" + Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height + c_Delim;

         return path;
      }

      /// <summary>
      /// Uses the runtime type name, so every instance of one form class shares the same stored
      /// values.
      /// </summary>
      public string GetFormSettingsPath(Form form, FormSettingsLevel settingsLevel)
      {
         return GetFormSettingsPath(form.GetType().Name, settingsLevel);
      }

      /// <summary>
      /// Acts only on forms whose start position is Manual. A saved WindowState marks that earlier
      /// bounds exist. Without it, a form in the normal state is centred on its parent. With it,
      /// sizable forms get their saved left, top, width and height, while fixed-size forms get only
      /// their location. Any missing coordinate falls back to the form's current one.
      /// </summary>
      public void LoadFormPosition(Form form)
      {
         if (form.StartPosition == FormStartPosition.Manual)
         {
            if (!HasValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState"))
            {
               if (form.WindowState == FormWindowState.Normal)
                  s_CenterToParent.Invoke(form, null);
            }
            else
            {
               if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
               {
                  form.SetBounds(GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left),
                                 GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top),
                                 GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Width", form.Width),
                                 GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Height", form.Height));
               }
               else
               {
                  form.Location = new System.Drawing.Point(GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left),
                                                           GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top));
               }
               // The state is applied after the bounds, so the saved bounds are already set when
               // the window is maximized or minimized.
               form.WindowState = GetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState", form.WindowState);
            }
         }
      }

      /// <summary>
      /// WindowState is always written, and LoadFormPosition uses it as the marker for saved
      /// settings. Bounds are written only in the normal state, so a maximized or minimized window
      /// keeps the bounds stored during its last normal session.
      /// </summary>
      public void SaveFormPosition(Form form)
      {
         SetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState", form.WindowState);
         if (form.WindowState == FormWindowState.Normal)
         {
            SetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left);
            SetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top);
            SetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Width", form.Width);
            SetValue(GetFormSettingsPath(form, FormSettingsLevel.Form) + "Height", form.Height);
         }
      }

      #endregion

      #region Работа со значениями

      /// <summary>
      /// Fills this object from the file through the ISerializable members below. Any exception is
      /// caught and discarded, so the caller gets no indication of whether anything was loaded.
      /// </summary>
      public void Load(string fileName)
      {
         try
         {
            DesignerSerializer ds = new DesignerSerializer();
            ds.Read(this, fileName);
         }
         catch
         {
         }
      }

      /// <summary>
      /// Writes this object under the root name Settings. Exceptions are discarded in the same way
      /// as in Load.
      /// </summary>
      public void Save(string fileName)
      {
         try
         {
            DesignerSerializer ds = new DesignerSerializer();
            ds.Write("Settings", this, fileName);
         }
         catch
         {
         }
      }

      /// <summary>
      /// Root of the settings tree: leaf entries hold values, and inner entries hold nested Values
      /// dictionaries.
      /// </summary>
      readonly Values _values = new Values();

      /// <summary>
      /// Определяет, сохранено ли значение по указанному ключу.
      /// Ключ задается в виде "xxx<see cref="c_Delim"/>yyy<see cref="c_Delim"/>...", что соответствует иерархии значений, в которой ищется значение.
      /// </summary>
      /// <param name="key">Ключ, по которому определяется наличие значения.</param>
      /// <returns>true - значение с указанным ключом присутствует, false - ключ имеет дефолтное значение.</returns>
      public bool HasValue(string key)
      {
         string[] keys = key.Split(c_Delim);
         Values dict = _values;
         // Empty segments, such as those from doubled or trailing delimiters, are skipped. A key
         // that ends with the delimiter therefore never reaches the last-index check and yields
         // false even when the path exists. An empty key also yields false.
         for (int i = 0; i < keys.Length; i++)
         {
            if (!string.IsNullOrEmpty(keys[i]))
            {
               object objValue;
               if (!dict.TryGetValue(keys[i], out objValue))
                  return false;
               else
               {
                  if (i == keys.Length - 1)
                     return true;

                  // Meeting a stored leaf before the key ends means the key runs through a value
                  // that is not a level. This raises ArgumentException, as it does in GetValue and
                  // SetValue.
                  dict = objValue as Values;
                  if (dict == null)
                     throw new ArgumentException();
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Получает значение, сохраненное по указанному ключу.
      /// Ключ задается в виде "xxx<see cref="c_Delim"/>yyy<see cref="c_Delim"/>...", что соответствует иерархии значений, в которой ищется значение.
      /// </summary>
      /// <param name="key">Ключ, по которому производится поиск сохраненного значения.</param>
      /// <param name="defaultValue">Значение по умолчанию, возвращаемое методом, если ключ не найден.</param>
      /// <returns>Значение, сохраненное по ключу, или <paramref name="defaultValue"/>, если значение не найдено.</returns>
      public T GetValue<T>(string key, T defaultValue)
      {
         string[] keys = key.Split(c_Delim);
         Values dict = _values;
         for (int i = 0; i < keys.Length; i++)
         {
            if (!string.IsNullOrEmpty(keys[i]))
            {
               object objValue;
               if (!dict.TryGetValue(keys[i], out objValue))
                  return defaultValue;
               else
               {
                  // The cast throws InvalidCastException when the stored object is not a T.
                  if (i == keys.Length - 1)
                     return (T)objValue;

                  dict = objValue as Values;
                  if (dict == null)
                     throw new ArgumentException();
               }
            }
         }
         return defaultValue;
      }

      /// <summary>
      /// Сохранет значение, по заданному ключу.
      /// Ключ задается в виде "xxx<see cref="c_Delim"/>yyy<see cref="c_Delim"/>...", что соответствует иерархии сохранения значения.
      /// </summary>
      /// <param name="key">Ключ, по кото сохраняется значение.</param>
      /// <param name="value">Сохраняемое значение.</param>
      public void SetValue<T>(string key, T value)
      {
         string[] keys = key.Split(c_Delim);
         Values dict = _values;
         int i = 0;
         // First pass: follows existing levels up to the segment before the last one and stops at
         // the first missing level, leaving i on it. Example: with an empty tree and the key
         // Forms\A\Left, it breaks at i = 0.
         for (; i < keys.Length - 1; i++)
         {
            if (!string.IsNullOrEmpty(keys[i]))
            {
               object objValue;
               if (!dict.TryGetValue(keys[i], out objValue))
                  break;

               dict = objValue as Values;
               if (dict == null)
                  throw new ArgumentException();
            }
         }

         // Second pass: continues from the same i and creates a new level for each remaining
         // non-empty segment. In the example it adds Forms and Forms\A and ends with i = 2.
         for (; i < keys.Length - 1; i++)
         {
            if (!string.IsNullOrEmpty(keys[i]))
            {
               Values newDict = new Values();
               dict.Add(keys[i], newDict);
               dict = newDict;
            }
         }
         // The last segment is assigned through the indexer, so an existing value is replaced. It
         // is not checked for emptiness, so a key ending with the delimiter stores the value under
         // an empty name.
         dict[keys[i]] = value;
      }

      /// <summary>
      /// A list is stored as one string joined with carriage returns; for example, a and b become
      /// a\rb. An empty stored string, which SetValue writes for a null or empty list, returns
      /// defaultValue rather than an empty list.
      /// </summary>
      public List<string> GetValue(string key, List<string> defaultValue)
      {
         string val = GetValue<string>(key, null);
         if (string.IsNullOrEmpty(val))
            return defaultValue;
         string[] vals = val.Split('\r');
         List<string> list = new List<string>();
         list.AddRange(vals);
         return list;
      }

      public void SetValue(string key, List<string> value)
      {
         // Null and empty lists are both stored as an empty string.
         if (value == null || value.Count <= 0)
         {
            SetValue<string>(key, string.Empty);
            return;
         }

         StringBuilder sb = new StringBuilder();
         for (int i = 0; i < value.Count; i++)
         {
            sb.Append(value[i]);
            if (i < value.Count - 1)
               sb.Append('\r');
         }
         SetValue<string>(key, sb.ToString());
      }

      #endregion

      #region ISerializable

      void ISerializable.Reset()
      {
      }

      const string c_propValues = "Values";
      /// <summary>
      /// Only the Values property is read, and it is read into the existing readonly _values
      /// instance.
      /// </summary>
      void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
      {
         if (propName == c_propValues)
         {
            serializer.ReadObject(_values);
         }
      }

      void ISerializable.Write(Serializer serializer)
      {
         // An empty tree is not written. The file then has no Values property, so a later Load
         // leaves the tree unchanged.
         if (_values.Count > 0)
            serializer.WriteObjectProp(c_propValues, _values, false);
      }

      void ISerializable.AfterDeserialization(Serializer serializer)
      {
      }

      #endregion

   }

}
