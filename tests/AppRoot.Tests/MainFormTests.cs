using System;
using System.Globalization;
using System.IO;
using AppRoot;
using Xunit;

public class MainFormTests
{
	static MainForm OpenIn(string culture, bool withLanguagesFile)
	{
		string dir = Path.Combine(Path.GetTempPath(), "approot-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Resources"));
		if (withLanguagesFile)
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Languages.xml"),
				Path.Combine(dir, "Resources", "Languages.xml"));
		}
		string cwd = Environment.CurrentDirectory;
		AppRoot.Localization.Localizer.Culture = new CultureInfo(culture);
		try
		{
			Environment.CurrentDirectory = dir;
			return new MainForm();
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
			AppRoot.Localization.Localizer.Culture = null;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void MainWindowOpensWithItsTextsTranslatedForANonEnglishCulture()
	{
		using (MainForm form = OpenIn("de-DE", true))
		{
			form.Show();
			Assert.Equal("Hauptfenster", form.Text);
			Assert.Equal("Datei", form.MainMenuStrip.Items[0].Text);
			Assert.Equal("Beenden", ((System.Windows.Forms.ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0].Text);
		}
	}

	[Fact]
	public void EnglishOrAMissingFileLeavesTheDesignerTexts()
	{
		using (MainForm english = OpenIn("en-US", true))
		using (MainForm noFile = OpenIn("fr-FR", false))
		{
			Assert.Equal("Main Window", english.Text);
			Assert.Equal("Main Window", noFile.Text);
		}
	}
}
