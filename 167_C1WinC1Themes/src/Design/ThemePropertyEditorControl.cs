/*
 * Drop-down content for the theme property editor: it wraps a ThemeListBox so the editor can set
 * and read the selected theme name and choose whether "(default)" is listed. A click in the list
 * closes the drop-down through the editor service, so EditorService must be assigned before the
 * control is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Design;


namespace C1.Win.C1Themes.Design
{
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public partial class ThemePropertyEditorControl : UserControl
	{
		System.Windows.Forms.Design.IWindowsFormsEditorService _editorService;

		public ThemePropertyEditorControl()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.Design.IWindowsFormsEditorService EditorService
		{
			get { return _editorService; }
			set { _editorService = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Value
		{
			get { return tlbThemes.SelectedThemeName; }
			set { tlbThemes.SelectedThemeName = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowDefaultTheme
		{
			get { return tlbThemes.ShowDefaultTheme; }
			set { tlbThemes.ShowDefaultTheme = value; }
		}

		/// <summary>
		/// Any click, even one that leaves the selection unchanged, ends editing with the current
		/// selection.
		/// </summary>
		private void tlbThemes_Click(object sender, EventArgs e)
		{
			EditorService.CloseDropDown();
		}
	}
}
