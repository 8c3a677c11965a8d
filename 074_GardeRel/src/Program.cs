/*
 * Starts the designer. DesignerData.Init runs before the main form is created and stored in
 * MainForm.Instance. Options and settings are saved once Application.Run returns after that form
 * closes.
 */
using System;
using System.Windows.Forms;
using GardeRel.Classes;
using C1.Win.Themes;
using System.Xml.Serialization;
using C1.Win.Themes.Serialization;
using ThemeSerializer = C1.Win.Themes.Serialization.Serializer;
using C1.Util.Win;

namespace GardeRel
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			DesignerData.Init();
			MainForm.Instance = new MainForm();
			Application.Run(MainForm.Instance);
			DesignerData.SaveApplicationOptions();
			DesignerData.AppSettings.Save(DesignerData.AppSettingsFileName);
		}
	}
}
