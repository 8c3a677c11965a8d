/*
 * Presents a modal picker for gauge template XML files of one kind (gauge container, radial gauge
 * or linear gauge), drawn either from resources embedded in the executing assembly or from a
 * folder on disk, and previews the selected template in a live gauge. The built-in gallery is
 * scanned once in the constructor into per-kind item and group lists, and a single form instance
 * is reused by Show. Shown restores the folder from the registry and the last accepted group and
 * item; UpdateGroups then fills the group combo, the group handler fills the list, and the list
 * handler loads the XML into the preview. The _frozen and _postponeSelection flags stop these
 * handlers from cascading while the code changes selections itself. FormClosed resets the preview
 * and writes the folder choice back to the registry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;
using C1.Win.Gauge;
using PelteVex.Design;

namespace PelteVex.Design.C1Gauge
{
	internal class LoadTemplateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static and never cleared here, so the embedded gallery is scanned only once and the
		/// remembered last group and name fields carry over between calls to Show.
		/// </summary>
		private static LoadTemplateForm _form;

		/// <summary>
		/// Returns the loaded document only when the dialog ends with OK, otherwise null; gaugeName
		/// is formatted into the caption and templateType decides which templates are listed and
		/// which preview gauge Shown creates.
		/// </summary>
		public static XmlDocument Show(GaugeTemplateType templateType, string gaugeName)
		{
			XmlDocument document = null;
			if (_form == null)
			{
				_form = new LoadTemplateForm();
			}
			_form.Text = string.Format(DesignConst.LoadTemplateCaption, gaugeName);			
			_form._templateType = templateType;
			if (_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				document = _form._document;
			}
			// Cleared even on cancel so the next session starts without a document left from this
			// one.
			_form._document = null;
			return document;
		}

		private GaugeTemplateType _templateType;
		private System.Xml.XmlDocument _document;
		/// <summary>
		/// Holds the C1Gauge preview control created in the constructor; _radialGauge and
		/// _linearGauge are created inside it by Shown and nulled again in FormClosed.
		/// </summary>
		private object _container;
		private object _radialGauge;
		private object _linearGauge;

		private System.Reflection.Assembly _asm;
		private string _folder;
		/// <summary>
		/// Items and groups of the current source and template type; _groups must stay
		/// index-aligned with groupComboBox.Items because handlers index it with the combo's
		/// SelectedIndex.
		/// </summary>
		private List<GaugeItem> _items = new List<GaugeItem>();
		private List<string> _groups = new List<string>();
		private string _lastContainerGroup;
		private string _lastRadialGroup;
		private string _lastLinearGroup;
		private string _lastContainerName;
		private string _lastRadialName;
		private string _lastLinearName;

		private List<GaugeItem> _defaultContainerItems = new List<GaugeItem>();
		private List<string> _defaultContainerGroups = new List<string>();
		private List<GaugeItem> _defaultRadialItems = new List<GaugeItem>();
		private List<string> _defaultRadialGroups = new List<string>();
		private List<GaugeItem> _defaultLinearItems = new List<GaugeItem>();
		private List<string> _defaultLinearGroups = new List<string>();
		/// <summary>
		/// True while the embedded resources are the source, false while _folder is.
		/// </summary>
		private bool _defaultGallery;
		/// <summary>
		/// While true, UpdateGroups and the group handler fill their controls but do not run the
		/// next handler, so Shown can pick a specific group and item first.
		/// </summary>
		private bool _postponeSelection;
		/// <summary>
		/// While true, both SelectedIndexChanged handlers ignore events raised by selections the
		/// code sets itself.
		/// </summary>
		private bool _frozen;

		#region Constructor / destructor

		public LoadTemplateForm()
		{
			InitializeComponent();

			// Localize
			this.okButton.Text = C1.Win.Gauge.Localization.DesignStrings.Form.OK;
			this.cancelButton.Text = C1.Win.Gauge.Localization.DesignStrings.Form.Cancel;
			this.pathLabel.Text = C1.Win.Gauge.Localization.DesignStrings.Form.TheBuiltInGallery;
			this.resetButton.Text = C1.Win.Gauge.Localization.DesignStrings.Form.BuiltInGallery;
			this.pathButton.Text = C1.Win.Gauge.Localization.DesignStrings.Form.ChangePath;
			this.label2.Text = C1.Win.Gauge.Localization.DesignStrings.Form.SelectItem;
			this.captionLabel.Text = C1.Win.Gauge.Localization.DesignStrings.Form.ItemGroup;
			this.hintLabel.Text = C1.Win.Gauge.Localization.DesignStrings.Form.GroupsAreSubfolders;
			this.Text = C1.Win.Gauge.Localization.DesignStrings.Form.LoadTemplate;

			// In classic mode there are no normal UI elements in VS.
			if (!System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
			{
				Color c = Color.FromKnownColor( KnownColor.Control );
				this.okButton.BackColor = c;
				this.cancelButton.BackColor = c;
				this.resetButton.BackColor = c;
				this.pathButton.BackColor = c;
			}

			// Add gauge
			C1.Win.Gauge.C1Gauge gauge = new C1.Win.Gauge.C1Gauge();
			gauge.CacheBackground = false;
			gauge.CacheForeground = false;
			gauge.Dock = DockStyle.Fill;
			// Double-clicking the preview acts like pressing OK.
			gauge.DoubleClick += new EventHandler(okButton_Click);
			this.gaugePanel1.Controls.Add(gauge);
			_container = gauge;

			// Get assembly & default gallery path
			_asm = Assembly.GetExecutingAssembly();
			// The assembly's directory is the starting folder until a registry value or a folder
			// picked by the user replaces it.
			_folder = Path.GetDirectoryName(_asm.Location);

			// Load built-in gallery
			string prefix = "C1.Win.Gauge.Gauges.";

			// Each resource name under the prefix encodes an optional group and a name, e.g.
			// "C1.Win.Gauge.Gauges.Simple_Dials.Round.xml" gives group "Simple Dials" and name
			// "Round".
			string[] list = _asm.GetManifestResourceNames();
			int prefixLen = prefix.Length;
			for (int i = 0; i < list.Length; i++)
			{
				string s = list[i];
				// Try to load the template.
				// Add it to collection if loaded successfully and type is known
				if (s.StartsWith(prefix))
				{
					// A resource that cannot be read or parsed is skipped silently;
					// GetTemplateType closes the stream either way.
					try
					{
						Stream stream = _asm.GetManifestResourceStream(s);
						GaugeTemplateType templateType = GetTemplateType(stream);
						if (templateType != GaugeTemplateType.Undefined)
						{
							// Drops the prefix and the last four characters, the extension; with
							// no further dot the item falls into the default group.
							s = s.Substring(prefixLen, s.Length - prefixLen - 4);
							int pos = s.IndexOf('.');
							string groupName;
							if (pos < 0)
							{
								groupName = DesignConst.DefaultGroupName;
							}
							else
							{
								groupName = s.Substring(0, pos).Replace('_', ' ');
								s = s.Substring(pos + 1);
							}
							switch (templateType)
							{
								case GaugeTemplateType.Container:
									// The full resource name list[i] is stored as the item's path
									// because s has already been shortened.
									this._defaultContainerItems.Add(new GaugeItem(list[i], s, groupName));
									this.CheckGroup(groupName, this._defaultContainerGroups);
									break;
								case GaugeTemplateType.RadialGauge:
									this._defaultRadialItems.Add(new GaugeItem(list[i], s, groupName));
									this.CheckGroup(groupName, this._defaultRadialGroups);
									break;
								case GaugeTemplateType.LinearGauge:
									this._defaultLinearItems.Add(new GaugeItem(list[i], s, groupName));
									this.CheckGroup(groupName, this._defaultLinearGroups);
									break;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			// Groups are sorted here; items are not, since the list box sorts them by name.
			_defaultContainerGroups.Sort();
			_defaultRadialGroups.Sort();
			_defaultLinearGroups.Sort();
		}

		#endregion

		#region Form events

		/// <summary>
		/// Runs each time the dialog opens: an empty or missing TemplatesPath value selects the
		/// built-in gallery, and for radial or linear types a fresh gauge is added to the preview
		/// container.
		/// </summary>
		private void LoadTemplateForm_Shown(object sender, System.EventArgs e)
		{
			// Restore last chosen path
			string s = null;
			RegistryKey key = null;
			try
			{
				key = Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", false);
				if (key != null)
				{
					s = key.GetValue("TemplatesPath") as string;
				}
			}
			catch (Exception) { }
			if (key != null)
			{
				key.Close();
			}
			if (string.IsNullOrEmpty(s))
			{
				this._defaultGallery = true;
			}
			else
			{
				this._defaultGallery = false;
				this._folder = s;
			}

			// Restore active item
			string group = null;
			string name = null;
			C1RadialGauge radialGauge;
			C1LinearGauge linearGauge;
			switch (this._templateType)
			{
				case GaugeTemplateType.Container:
					group = _lastContainerGroup;
					name = _lastContainerName;
					break;
				case GaugeTemplateType.RadialGauge:
					group = _lastRadialGroup;
					name = _lastRadialName;
					radialGauge = new C1RadialGauge();
					((C1.Win.Gauge.C1Gauge)this._container).Gauges.Add(radialGauge);
					this._radialGauge = radialGauge;
					break;
				case GaugeTemplateType.LinearGauge:
					group = _lastLinearGroup;
					name = _lastLinearName;
					linearGauge = new C1LinearGauge();
					((C1.Win.Gauge.C1Gauge)this._container).Gauges.Add(linearGauge);
					this._linearGauge = linearGauge;
					break;
			}

			// Calculate current group index and item index
			if (group == null)
			{
				UpdateGroups();
			}
			else
			{
				// Otherwise the groups are built without previewing, the remembered group is
				// selected while frozen, and its items are loaded with previewing postponed.
				_postponeSelection = true;
				UpdateGroups();
				_postponeSelection = false;
				for (int i = 0; i < _groups.Count; i++)
				{
					if (_groups[i] == group)
					{
						_frozen = true;
						groupComboBox.SelectedIndex = i;
						_frozen = false;
						this._postponeSelection = true;
						this.groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
						this._postponeSelection = false;
						// If the remembered name is not found, the index 0 chosen by the group
						// handler stays selected before the explicit preview call.
						for (int j = 0; j < listBox1.Items.Count; j++)
						{
							if (((GaugeItem)listBox1.Items[j]).Name == name)
							{
								this._frozen = true;
								this.listBox1.SelectedIndex = j;
								this._frozen = false;
								break;
							}
						}
						this.listBox1_SelectedIndexChanged(null, EventArgs.Empty);
						this.listBox1.Focus();
						return;
					}
				}
				// The remembered group no longer exists, so fall back to the first group.
				ForceGroupIndexChanged();
			}
		}

		/// <summary>
		/// Resets the preview, then stores the chosen folder or, for the built-in gallery, deletes
		/// the value; the false argument to DeleteValue means a missing value raises nothing, and
		/// registry errors are swallowed.
		/// </summary>
		private void LoadTemplateForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			C1.Win.Gauge.C1Gauge gauge = (C1.Win.Gauge.C1Gauge)this._container;
			gauge.Reset();
			gauge.CacheBackground = false;
			gauge.CacheForeground = false;
			this._radialGauge = null;
			this._linearGauge = null;

			// Save current path
			RegistryKey key = null;
			try
			{
				if (!this._defaultGallery)
				{
					key = Registry.CurrentUser.CreateSubKey(@"Software\VelteNor\C1Gauge");
					if (key != null)
					{
						key.SetValue("TemplatesPath", this._folder);
					}
				}
				else
				{
					key = Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", true);
					if (key != null)
					{
						key.DeleteValue("TemplatesPath", false);
					}
				}
			}
			catch (Exception) { }
			if (key != null)
			{
				key.Close();
			}
		}

		#endregion
		#region UI events

		private void pathButton_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.RootFolder = Environment.SpecialFolder.MyComputer;
				dlg.SelectedPath = _folder;
				dlg.ShowNewFolderButton = false;
				dlg.Description = C1.Win.Gauge.Localization.DesignStrings.Misc.SelectTemplatesFolder;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this._defaultGallery = false;
					this._folder = dlg.SelectedPath;
					// Only the group fields are cleared, which is enough because Shown restores a
					// selection only when a group is set.
					this._lastContainerGroup = null;
					this._lastRadialGroup = null;
					this._lastLinearGroup = null;
					this.UpdateGroups();
				}
			}
		}

		private void resetButton_Click(object sender, System.EventArgs e)
		{
			this._defaultGallery = true;
			this._lastContainerGroup = null;
			this._lastRadialGroup = null;
			this._lastLinearGroup = null;
			this.UpdateGroups();
		}

		#endregion
		#region Functions

		/// <summary>
		/// Rebuilds _items and _groups for the current source and template type, then refills the
		/// group combo; a missing folder leaves both empty and the combo at index -1.
		/// </summary>
		private void UpdateGroups()
		{
			// Clear
			this._items.Clear();
			this._groups.Clear();

			// Update interface
			resetButton.Enabled = !this._defaultGallery;
			if (this._defaultGallery)
			{
				// Default gallery
				this.pathLabel.Text = DesignConst.DefaultGalleryCaption;
				switch (this._templateType)
				{
					case GaugeTemplateType.Container:
						this._items.AddRange(this._defaultContainerItems);
						this._groups.AddRange(this._defaultContainerGroups);
						break;
					case GaugeTemplateType.RadialGauge:
						this._items.AddRange(this._defaultRadialItems);
						this._groups.AddRange(this._defaultRadialGroups);
						break;
					case GaugeTemplateType.LinearGauge:
						this._items.AddRange(this._defaultLinearItems);
						this._groups.AddRange(this._defaultLinearGroups);
						break;
				}
			}
			else
			{
				// External path
				this.pathLabel.Text = this._folder;
				if (Directory.Exists(this._folder))
				{
					// Files directly in the folder go to the default group, and each immediate
					// subfolder becomes a group named after its last path segment, e.g.
					// "C:\T\Dials" gives "Dials".
					this.AddFolder(this._folder, DesignConst.DefaultGroupName);

					// Save subfolders as groups
					string[] list = null;
					try
					{
						list = Directory.GetDirectories(this._folder, "*", SearchOption.TopDirectoryOnly);
					}
					catch (Exception) { }
					if (list != null)
					{
						for (int i = 0; i < list.Length; i++)
						{
							string s = list[i];
							int j = s.LastIndexOf('\\');
							if (j > 0)
							{
								this.AddFolder(s, s.Substring(j + 1));
							}
						}
					}
					this._groups.Sort();
				}
			}

			// Initialize group combo box
			this._frozen = true;
			this.groupComboBox.Items.Clear();
			if (this._groups.Count == 0)
			{
				groupComboBox.SelectedIndex = -1;
			}
			else
			{
				for (int i = 0; i < this._groups.Count; i++)
				{
					this.groupComboBox.Items.Add(this._groups[i]);
				}
				groupComboBox.SelectedIndex = 0;
			}
			this._frozen = false;
			if (!this._postponeSelection)
			{
				ForceGroupIndexChanged();
			}
		}

		/// <summary>
		/// Runs the group handler explicitly, since UpdateGroups changed the combo while frozen,
		/// then focuses the path button when nothing was found, otherwise the list.
		/// </summary>
		void ForceGroupIndexChanged()
		{
			this.groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
			if (this._items.Count == 0)
			{
				this.pathButton.Focus();
			}
			else
			{
				this.listBox1.Focus();
			}
		}

		/// <summary>
		/// Adds each top-level XML file in path whose root element matches the current template
		/// type, named after the file name without extension; a group is registered only when at
		/// least one of its files matches, and an unreadable folder is skipped.
		/// </summary>
		private void AddFolder(string path, string group)
		{
			// Add all xml files if their type is known
			string[] files = null;
			try
			{
				files = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
			}
			catch (Exception)
			{
				return;
			}
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				try
				{
					FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read);
					if (this.GetTemplateType(stream) == this._templateType)
					{
						string s = Path.GetFileNameWithoutExtension(file);
						this._items.Add(new GaugeItem(file, s, group));
						this.CheckGroup(group, _groups);
					}
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Reads only up to the root element and maps its name to a template kind, with any other
		/// root giving Undefined; both the reader and the passed stream are closed, and parse
		/// errors go to the caller.
		/// </summary>
		private GaugeTemplateType GetTemplateType(Stream stream)
		{
			GaugeTemplateType templateType = GaugeTemplateType.Undefined;
			XmlReader reader = null;
			try
			{
				reader = XmlReader.Create(stream);
				reader.MoveToContent();
				switch (reader.Name)
				{
					case "gaugeContainer":
						templateType = GaugeTemplateType.Container;
						break;
					case "radialGauge":
						templateType = GaugeTemplateType.RadialGauge;
						break;
					case "linearGauge":
						templateType = GaugeTemplateType.LinearGauge;
						break;
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				stream.Close();
			}

			return templateType;
		}

		/// <summary>
		/// Adds group only if it is not already present; the search runs from the end, where the
		/// most recently added group sits.
		/// </summary>
		private void CheckGroup(string group, List<string> groups)
		{
			for (int i = groups.Count - 1; i >= 0; i--)
			{
				string s = groups[i];
				if (s == group)
				{
					return;
				}
			}
			groups.Add(group);
		}

		#endregion

		#region Selection change

		/// <summary>
		/// Lists the items whose group matches the selected group; because a group is only ever
		/// registered with at least one item, the list is never empty when an index is selected, so
		/// selecting index 0, the first name in sort order, is valid.
		/// </summary>
		private void groupComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this._frozen)
			{
				this._frozen = true;
				this.listBox1.BeginUpdate();
				this.listBox1.Items.Clear();
				int i = this.groupComboBox.SelectedIndex;
				if (i >= 0)
				{
					string group = this._groups[i];
					for (int j = 0; j < this._items.Count; j++)
					{
						GaugeItem item = this._items[j];
						if (item.Group == group)
						{
							this.listBox1.Items.Add(item);
						}
					}
					listBox1.SelectedIndex = 0;
				}
				this.listBox1.EndUpdate();
				this._frozen = false;
				// The list selection was set while frozen, so the preview is refreshed here
				// explicitly unless postponed.
				if (!this._postponeSelection)
				{
					listBox1_SelectedIndexChanged(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// After the user picks a group, focus moves to the list when there is anything to choose.
		/// </summary>
		private void groupComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (this._items.Count > 0)
			{
				this.listBox1.Focus();
			}
		}

		/// <summary>
		/// Clears _document, then loads the selected item from its manifest resource in the
		/// built-in gallery or from its file path otherwise; _document is set only after the
		/// preview accepted it, so it stays null on any failure.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this._frozen)
			{
				int i = this.listBox1.SelectedIndex;
				this._document = null;
				switch (this._templateType)
				{
					case GaugeTemplateType.Container:
						C1.Win.Gauge.C1Gauge gauge = (C1.Win.Gauge.C1Gauge)this._container;
						if (i >= 0)
						{
							try
							{
								string path = ((GaugeItem)this.listBox1.Items[i]).Path;
								XmlDocument document = new XmlDocument();
								// With a null resolver, references outside the document are not
								// fetched while loading.
								document.XmlResolver = null;
								if (this._defaultGallery)
								{
									document.Load(_asm.GetManifestResourceStream(path));
								}
								else
								{
									document.Load(path);
								}
								gauge.Load(document);
								this._document = document;
							}
							catch (Exception) { }
						}
						// With no selection or a failed load, the container preview is reset so it
						// does not keep showing the previous template.
						if (this._document == null)
						{
							gauge.Reset();
						}
						gauge.CacheBackground = false;
						gauge.CacheForeground = false;
						break;
					case GaugeTemplateType.RadialGauge:
						C1RadialGauge radialGauge = (C1RadialGauge)this._radialGauge;
						if (i >= 0)
						{
							try
							{
								string path = ((GaugeItem)this.listBox1.Items[i]).Path;
								XmlDocument document = new XmlDocument();
								document.XmlResolver = null;
								if (this._defaultGallery)
								{
									document.Load(_asm.GetManifestResourceStream(path));
								}
								else
								{
									document.Load(path);
								}
								// Made visible before loading because a previous failure may have
								// hidden it.
								radialGauge.Visible = true;
								radialGauge.Load(document);
								this._document = document;
							}
							catch (Exception) { }
						}
						if (this._document == null)
						{
							radialGauge.Reset();
							radialGauge.Visible = false;
						}
						break;
					case GaugeTemplateType.LinearGauge:
						C1LinearGauge linearGauge = (C1LinearGauge)this._linearGauge;
						if (i >= 0)
						{
							try
							{
								string path = ((GaugeItem)this.listBox1.Items[i]).Path;
								XmlDocument document = new XmlDocument();
								document.XmlResolver = null;
								if (this._defaultGallery)
								{
									document.Load(_asm.GetManifestResourceStream(path));
								}
								else
								{
									document.Load(path);
								}
								linearGauge.Visible = true;
								linearGauge.Load(document);
								this._document = document;
							}
							catch (Exception) { }
						}
						if (this._document == null)
						{
							linearGauge.Reset();
							linearGauge.Visible = false;
						}
						break;
				}
			}
		}

		private void listBox_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only a double-click on an actual item accepts; clicks on the empty area of the list
			// are ignored.
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != ListBox.NoMatches)
			{
				okButton_Click(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Accepts only when an item is selected and its document loaded; it remembers the group
		/// and name per template type for the next Shown, and setting DialogResult closes the modal
		/// dialog. Otherwise the dialog stays open.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (this.listBox1.SelectedIndex >= 0 && this._document != null)
			{
				string group = this._groups[groupComboBox.SelectedIndex];
				string name = ((GaugeItem)this.listBox1.Items[listBox1.SelectedIndex]).Name;
				switch (this._templateType)
				{
					case GaugeTemplateType.Container:
						this._lastContainerGroup = group;
						this._lastContainerName = name;
						break;
					case GaugeTemplateType.RadialGauge:
						this._lastRadialGroup = group;
						this._lastRadialName = name;
						break;
					case GaugeTemplateType.LinearGauge:
						this._lastLinearGroup = group;
						this._lastLinearName = name;
						break;
				}
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		#endregion

		#region Item helper class

		/// <summary>
		/// Path is a manifest resource name for built-in items and a file path for folder items;
		/// ToString supplies the text the sorted list box displays and sorts by.
		/// </summary>
		internal class GaugeItem
		{
			internal string Path;
			internal string Name;
			internal string Group;

			internal GaugeItem(string path, string name, string group)
			{
				this.Path = path;
				this.Name = name;
				this.Group = group;
			}

			public override string ToString()
			{
				return this.Name;
			}

			public override int GetHashCode()
			{
				return this.Name.GetHashCode();
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes the designer components container along with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.Button pathButton;
		private System.Windows.Forms.Panel gaugePanel1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label pathLabel;
		private System.Windows.Forms.ComboBox groupComboBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label hintLabel;

		/// <summary>
		/// The OK button has no DialogResult of its own, so the dialog closes with OK only when
		/// okButton_Click sets it; Cancel and Escape close it through cancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadTemplateForm));
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.pathLabel = new System.Windows.Forms.Label();
			this.resetButton = new System.Windows.Forms.Button();
			this.pathButton = new System.Windows.Forms.Button();
			this.gaugePanel1 = new System.Windows.Forms.Panel();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupComboBox = new System.Windows.Forms.ComboBox();
			this.captionLabel = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.hintLabel = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.okButton.Location = new System.Drawing.Point(352, 297);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(438, 297);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(78, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// pathLabel
			// 
			this.pathLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
			this.pathLabel.AutoEllipsis = true;
			this.pathLabel.ForeColor = System.Drawing.SystemColors.Window;
			this.pathLabel.Location = new System.Drawing.Point(8, 279);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new System.Drawing.Size(338, 15);
			this.pathLabel.TabIndex = 4;
			this.pathLabel.Text = "The Built-in Gallery";
			// 
			// resetButton
			// 
			this.resetButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.resetButton.Location = new System.Drawing.Point(232, 297);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new System.Drawing.Size(100, 23);
			this.resetButton.TabIndex = 6;
			this.resetButton.Text = "Built-in Gallery";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
			// 
			// pathButton
			// 
			this.pathButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.pathButton.Location = new System.Drawing.Point(8, 297);
			this.pathButton.Name = "pathButton";
			this.pathButton.Size = new System.Drawing.Size(218, 23);
			this.pathButton.TabIndex = 5;
			this.pathButton.Text = "Change path to the templates folder...";
			this.pathButton.UseVisualStyleBackColor = true;
			this.pathButton.Click += new System.EventHandler(this.pathButton_Click);
			// 
			// gaugePanel1
			// 
			this.gaugePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
			this.gaugePanel1.BackColor = System.Drawing.SystemColors.Window;
			this.gaugePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gaugePanel1.Location = new System.Drawing.Point(266, 37);
			this.gaugePanel1.MinimumSize = new System.Drawing.Size(160, 2);
			this.gaugePanel1.Name = "gaugePanel1";
			this.gaugePanel1.Size = new System.Drawing.Size(250, 234);
			this.gaugePanel1.TabIndex = 3;
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left)));
			this.listBox1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listBox1.FormattingEnabled = true;
			this.listBox1.IntegralHeight = false;
			this.listBox1.ItemHeight = 16;
			this.listBox1.Location = new System.Drawing.Point(5, 25);
			this.listBox1.Name = "listBox1";
			this.listBox1.ScrollAlwaysVisible = true;
			this.listBox1.Size = new System.Drawing.Size(238, 228);
			this.listBox1.Sorted = true;
			this.listBox1.TabIndex = 1;
			this.listBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseDoubleClick);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(5, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(138, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Select an item from the list:";
			// 
			// groupComboBox
			// 
			this.groupComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
			this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.groupComboBox.FormattingEnabled = true;
			this.groupComboBox.Location = new System.Drawing.Point(328, 8);
			this.groupComboBox.MaxDropDownItems = 12;
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(188, 21);
			this.groupComboBox.TabIndex = 1;
			this.groupComboBox.SelectionChangeCommitted += new System.EventHandler(this.groupComboBox_SelectionChangeCommitted);
			this.groupComboBox.SelectedIndexChanged += new System.EventHandler(this.groupComboBox_SelectedIndexChanged);
			// 
			// captionLabel
			// 
			this.captionLabel.ForeColor = System.Drawing.SystemColors.Window;
			this.captionLabel.Location = new System.Drawing.Point(263, 12);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new System.Drawing.Size(62, 15);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Text = "Item Group";
			this.captionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(199)), ((System.Byte)(216)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.listBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(8, 11);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(250, 260);
			this.panel1.TabIndex = 2;
			// 
			// hintLabel
			// 
			this.hintLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.hintLabel.ForeColor = System.Drawing.SystemColors.Window;
			this.hintLabel.Location = new System.Drawing.Point(346, 279);
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.Size = new System.Drawing.Size(176, 15);
			this.hintLabel.TabIndex = 9;
			this.hintLabel.Text = "*groups are subfolders";
			this.hintLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LoadTemplateForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(72)), ((System.Byte)(105)));
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(524, 329);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pathLabel);
			this.Controls.Add(this.groupComboBox);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.gaugePanel1);
			this.Controls.Add(this.pathButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.hintLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(528, 360);
			this.Name = "LoadTemplateForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Load Template";
			this.Shown += new System.EventHandler(this.LoadTemplateForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoadTemplateForm_FormClosed);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		
		#endregion
	}
}
