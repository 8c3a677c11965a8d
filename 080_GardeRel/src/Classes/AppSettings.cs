/*
 * Keeps application settings as a tree of nested Values dictionaries addressed by
 * backslash-separated keys, and reads or writes that tree through the C1 theme DesignerSerializer.
 * GetValue, HasValue and SetValue walk the tree one key segment at a time, and the list overloads
 * store a list as one string. Form placement lives under per-form keys built by
 * GetFormSettingsPath: SaveFormPosition writes those keys and LoadFormPosition reads them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GardeRel.Utils;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Forms;
using C1.Win.C1Themes.Serialization;
using System.Reflection;

namespace GardeRel.Classes
{
	public class AppSettings : ISerializable
	{
		public const char c_Delim = '\\';
		const int c_DefRecentFileCount = 15;

		Values _values = new Values();

		/// <summary>
		/// At Form level the path includes the primary screen size, so each resolution keeps its
		/// own placement. Form "Main" on 1920x1080 gives Forms\Main\R1920x1080\, and any other
		/// level gives Forms\Main\.
		/// </summary>
		public string GetFormSettingsPath(string formName, FormSettingsLevel settingsLevel)
		{
			string defPath = "Forms\\" + formName + "\\";

			return settingsLevel == FormSettingsLevel.Form ? String.Format("{0}R{1}x{2}{3}", defPath, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, c_Delim)
															: defPath;
		}

		public string GetFormSettingsPath(Form form, FormSettingsLevel settingsLevel)
		{
			return GetFormSettingsPath(form.GetType().Name, settingsLevel);
		}

		public void LoadFormPosition(Form form)
		{
			if (form.StartPosition == FormStartPosition.Manual)
			{
				// No saved state means this form has no placement for this resolution, so a normal
				// window is centred on its parent instead.
				if (!HasValue(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState"))
				{
					if (form.WindowState == FormWindowState.Normal)
					{
						s_CenterToParent.Invoke(form, null);
					}
				}
				else
				{
					// Only resizable borders get their size restored; fixed forms keep their
					// designed size and take only the saved location.
					if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
					{
						form.SetBounds(
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left),
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top),
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Width", form.Width),
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Height", form.Height));
					}
					else
					{
						form.Location = new Point(
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left),
							this.GetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top));
					}

					// This is applied after the bounds so the normal-state bounds are in place
					// before the form is maximized or minimized.
					form.WindowState = this.GetValue<FormWindowState>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState", form.WindowState);
				}
			}
		}

		static MethodInfo s_CenterToParent;

		static AppSettings()
		{
			// CenterToParent is not public on Form, hence the NonPublic flag.
			s_CenterToParent = typeof(Form).GetMethod("CenterToParent", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
		}

		public void SaveFormPosition(Form form)
		{
			this.SetValue<FormWindowState>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "WindowState", form.WindowState);

			// Bounds are saved only in the normal state, so a maximized or minimized window never
			// replaces the last normal bounds.
			if (form.WindowState == FormWindowState.Normal)
			{
				this.SetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Left", form.Left);
				this.SetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Top", form.Top);
				this.SetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Width", form.Width);
				this.SetValue<int>(this.GetFormSettingsPath(form, FormSettingsLevel.Form) + "Height", form.Height);
			}
		}

		public void Load(string fileName)
		{
			// Any exception while reading is swallowed, so the caller gets no error for a missing
			// or unreadable file.
			try
			{
				DesignerSerializer serializer = new DesignerSerializer();

				serializer.Read(this, fileName);
			}
			catch
			{
				;
			}
		}

		public void Save(string fileName)
		{
			try
			{
				DesignerSerializer serializer = new DesignerSerializer();

				serializer.Write("Settings", this, fileName);
			}
			catch
			{
				;
			}
		}

		public bool HasValue(string key)
		{
			// Empty segments from leading or doubled separators are skipped. This returns true
			// only when the last segment exists. A key ending in a separator returns false, and an
			// inner segment that holds a non-Values leaf throws ArgumentException.
			string[] names = key.Split(c_Delim); Values values = _values;

			for (int name = 0; name < names.Length; name++)
			{
				if (!String.IsNullOrEmpty(names[name]))
				{
					object val;
					if (!values.TryGetValue(names[name], out val))
						return false;

					if (name == names.Length - 1)
						return true;

					values = val as Values;
					if (values == null)
						throw new ArgumentException();
				}
			}

			return false;
		}

		public T GetValue<T>(string key, T defaultValue)
		{
			string[] names = key.Split(c_Delim); Values values = _values;

			for (int name = 0; name < names.Length; name++)
			{
				if (!String.IsNullOrEmpty(names[name]))
				{
					object val;
					if (!values.TryGetValue(names[name], out val))
						return defaultValue;

					if (name == names.Length - 1)
						return (T)val;

					values = val as Values;
					if (values == null)
						throw new ArgumentException();
				}
			}

			return defaultValue;
		}

		public void SetValue<T>(string key, T value)
		{
			string[] names = key.Split(c_Delim); Values values = _values;

			int name = 0;
			// The first pass descends through existing nodes and stops at the first missing one,
			// leaving name on it. The second pass creates a Values node for each remaining inner
			// segment. For Forms\Main\Left with only Forms present, it creates Main and then sets
			// Left.
			while (name < names.Length - 1)
			{
				if (!String.IsNullOrEmpty(names[name]))
				{
					object val;
					if (!values.TryGetValue(names[name], out val))
						break;

					values = val as Values;
					if (values == null)
						throw new ArgumentException();
				}

				name++;
			}

			while (name < names.Length - 1)
			{
				if (!String.IsNullOrEmpty(names[name]))
				{
					Values newValues = new Values();

					values.Add(names[name], newValues);

					values = newValues;
				}

				name++;
			}

			values[names[name]] = value;
		}

		public List<string> GetValue(string key, List<string> defaultValue)
		{
			string value = this.GetValue<string>(key, null);
			
			if (String.IsNullOrEmpty(value))
				return defaultValue;

			// Items are joined with carriage returns, so an item that contains one splits into two
			// on reading.
			string[] texts = value.Split(new char[] {'\r'});

			List<string> list = new List<string>();

			list.AddRange(texts);

			return list;
		}

		public void SetValue(string key, List<string> value)
		{
			// Null and empty lists store an empty string, which the reader turns back into its
			// defaultValue.
			if (value == null || value.Count <= 0)
			{
				this.SetValue<string>(key, String.Empty);
				return;
			}

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < value.Count; i++)
			{
				sb.Append(value[i]);

				if (i < value.Count - 1)
					sb.Append('\r');
			}

			this.SetValue<string>(key, sb.ToString());
		}

		#region ISerializable Members

		private const string c_propRecentFileCount = "RecentFileCount";
		private const string c_propValues = "Values";

		void ISerializable.Reset()
		{
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValues)
				serializer.ReadObject(_values);
		}

		/// <summary>
		/// Nothing is written for an empty tree, and ReadProp fills _values only when a Values
		/// element is present.
		/// </summary>
		void ISerializable.Write(Serializer serializer)
		{
			if (_values.Count > 0)
				serializer.WriteObjectProp(c_propValues, _values, false);
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}

		#endregion
	}
}
