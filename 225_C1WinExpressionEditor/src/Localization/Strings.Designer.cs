using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.ExpressionEditor.Localization
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	public static class Strings
	{
		private static System.Resources.ResourceManager s_ResourceManager;

		public static System.Resources.ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		public static System.Globalization.CultureInfo UICulture
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}

		public static class Errors
		{
            /// <summary>
            /// "The specified dataMember does not exist within the data source."
            /// </summary>
			public static string DataMemberNotExist
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The specified dataMember does not exist within the data source."); }
			}
			/// <summary>
			/// "Can not set data source to the engine."
			/// </summary>
			public static string CantSetDataSource
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Can not set data source to the engine."); }
			}
			/// <summary>
			/// "Can not found expression editor for '{0}' column in the collection."
			/// </summary>
			public static string EditorNotFound
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Can not found expression editor for '{0}' column in the collection."); }
			}
        }
	}
}
