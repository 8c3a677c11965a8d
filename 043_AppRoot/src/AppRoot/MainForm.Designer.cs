using System.IO;

namespace AppRoot
{
	partial class MainForm
	{
		public static Design.Localizer Localizer;

		private const string LOCALIZER_FILENAME = "Resources/Languages.xml";
		
		public MainForm():this(true){}
		public MainForm(bool initUsingDesigner)
		{
            base.BeginInit();
			this.InitializeComponent();
						
			// load localization
			if (Localization.Localizer.Culture.ThreeLetterISOLanguageName != "eng" && File.Exists(LOCALIZER_FILENAME))
			{
				this.InitLocalizer();
				MainForm.Localizer.Translate(this);
			}
            base.EndInit();
        }
	}
}
