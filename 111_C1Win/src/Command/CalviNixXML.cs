/*
 * Serializes a command holder's toolbar layout, menu recent-link statistics and a few holder
 * settings into an XML string, and applies such a string back to live controls. Saving walks every
 * CalviNixDock under the holder's owner, plus docks nested in tab draggers, and writes one element
 * per dock with a BarLayout child for each toolbar of the holder; HolderProps and RecentLinks sit
 * beside them under a "root" element. Applying parses the same shape in a fixed order: it marks
 * the holder's movable bars as not restored, restores each listed bar by finding or creating it
 * and then docking or floating it, and, when no bar name filter is given, disposes the bars left
 * unrestored. Separate helpers pull a single bar's saved links out of the holder's DefaultLayout,
 * and read or write appSettings keys in the entry assembly's .config file. Coordinates, font parts
 * and click counts are joined with ':' and split again with the matching seps array.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace C1.Win.Command
{
	/// <summary>
	/// Persists the CommandHolder layout to text.
	/// <para>
	/// Because while designing we want the objects to stay alive for the designer this class stands alone and serializes
	/// and deserializes our data into xml.
	/// </para>
	/// </summary>
    [ToolboxItem(false),DesignTimeVisible(false)]
	internal class CalviNixXML
	{
		/// <summary>
		/// Joins rectangle, font and click-count fields into one attribute value; seps at the end
		/// of the class holds the same character for splitting on restore.
		/// </summary>
		const char sep=':';
		
		/// <summary>
		/// Holder whose commands, bars and settings are saved and restored; it is set once in the
		/// constructor.
		/// </summary>
		CalviNixHolder _holder;
		/// <summary>
		/// When true, RestoreOneToolbarLayout raises OnReset on each bar it finishes restoring.
		/// </summary>
		bool _isReset = false;

		/// <summary>
		/// Orders docked controls top to bottom, then left to right, so the bars of a dock are
		/// written in visual order.
		/// </summary>
		ControlLocationComparer _comparer = new ControlLocationComparer();
		
		internal CalviNixXML(CalviNixHolder  holder)
		{
			_holder = holder;
		}

		internal bool IsReset
		{
			get{return _isReset;}
			set{_isReset = value;}
		}
		
		/// <summary>
		/// The path is the entry assembly location plus ".config"; the full path is handed back
		/// through name so a caller can save to the same file. Any failure returns null.
		/// </summary>
		private XmlDocument LoadConfigXmlDoc(ref string name)
		{
			try
			{
				// get current file name/location
				FileInfo fi = new FileInfo(Assembly.GetEntryAssembly().Location+".config");
				name = fi.FullName;

				// load XML config
				XmlDocument doc = new XmlDocument();
				// External resolution is switched off, so DTDs or external entities in the file
				// are not fetched.
				doc.XmlResolver = null;
				doc.Load(name);
				return doc;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the value attribute of the first appSettings "add" element whose key equals
		/// keyname. A missing file, section or key all end in string.Empty, because every exception
		/// is swallowed.
		/// </summary>
		internal string ReadConfigKey(string keyname)
		{
			try
			{
				string name = "";
				XmlDocument doc = LoadConfigXmlDoc(ref name);
				XmlNode appSettings =	doc["configuration"]["appSettings"];
				foreach (XmlNode n in appSettings)
				{
					if (n.Name == "add" && n.Attributes.GetNamedItem("key").Value== keyname)
						return n.Attributes.GetNamedItem("value").Value;
				}
				
			}
			catch 
			{ 
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Overwrites the value of the first matching add element and saves the whole document back
		/// to the loaded path. When no element matches, the file is rewritten without adding a key;
		/// errors are ignored.
		/// </summary>
		internal void WriteConfigKey(string keyname, string value)
		{
			try
			{
				string name = "";
				XmlDocument doc = LoadConfigXmlDoc(ref name);
				XmlNode appSettings =	doc["configuration"]["appSettings"];
				foreach (XmlNode n in appSettings)
				{
					if (n.Name == "add" && n.Attributes.GetNamedItem("key").Value== keyname)
					{
						n.Attributes.GetNamedItem("value").Value = value;
						break;
					}
				}
				doc.Save(name);
			}
			catch 
			{ 
			}
		}
		
		/// <summary>
		/// Returns the layout serialized as XML.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return SaveHolderLayout();
		}

		
		/// <summary>
		/// Builds HolderProps, then AllCommandDocks only when at least one dock exists, then
		/// RecentLinks, which is always present even when empty. The root element is never appended
		/// to xmldoc, so its OuterXml carries no XML declaration.
		/// </summary>
		private string SaveHolderLayout()
		{
			XmlDocument xmldoc = new XmlDocument();
			XmlElement xe = xmldoc.CreateElement("root");

			// save HolderProps first
			XmlElement xeHolderProps = xmldoc.CreateElement("HolderProps");

			// bool.ToString yields "True" or "False"; ApplyHolderProps lowercases the value before
			// comparing it.
			xeHolderProps.SetAttribute("smooth", _holder.SmoothImages.ToString());
			xeHolderProps.SetAttribute("threshold", _holder.RecentLinksThreshold.ToString());
			// The static run count is saved so a later load can move it forward past this value.
			xeHolderProps.SetAttribute("runcount",CalviNixHolder.s_runCount.ToString() );
			
			xe.AppendChild(xeHolderProps);
			
			// save the Dock parents for the bars
			C1Stack all = CalviNixDock.FindAllChildren(_holder.Owner, typeof(CalviNixDock), null);
			if (all.Count > 0)
			{
				XmlElement xeAllDocks = xmldoc.CreateElement("AllCommandDocks");
				// Docks hosted inside tab draggers are missed by the owner search, so they are
				// appended; each dock gets its own element.
				all.AddRange(AddCommandDocksOnTabDraggers(all));
				
				foreach(CalviNixDock dock in all)
				{
					XmlElement  xeToolbarsInOneDock = GetToolbarLayoutOnDock(xmldoc, dock);
					xeAllDocks.AppendChild(xeToolbarsInOneDock);
				}
				
				xe.AppendChild(xeAllDocks);
			}

			// save menu history data
			XmlElement xeLinks = xmldoc.CreateElement("RecentLinks");
			foreach(CalviNix cmd in _holder.Commands)
			{
				if (cmd is CalviNixMenu)
				{
					CalviNixMenu menu = cmd as CalviNixMenu;
					// Statistics are written only when recent-link tracking is on (threshold above
					// zero) and the menu hides non-recent links. ApplyRecentLinksInfo repeats the
					// threshold test on load.
					if (_holder.RecentLinksThreshold > 0 && menu.HideNonRecentLinks)
					{
						XmlElement xeRecentLinks=GetRecentLinksInfo(xmldoc, menu);
						xeLinks.AppendChild(xeRecentLinks);
					}
				}
			}
			xe.AppendChild(xeLinks);

			return xe.OuterXml;
		}
		
		/// <summary>
		/// Gathers the dock's docked children and its floating controls, sorts them, and writes a
		/// BarLayout for each C1ToolBar whose holder is this one or contains it. The element name
		/// "ID&lt;id&gt;.ToolBars" is what ApplyToolbarsLayout parses back into a dock id; for
		/// example, dock Id 3 gives "ID3.ToolBars".
		/// </summary>
		private XmlElement GetToolbarLayoutOnDock(XmlDocument xmldoc, CalviNixDock dock)
		{
			ArrayList all = new ArrayList();
			all.AddRange(dock.Controls);
			all.AddRange(dock.GetAllFloatingControls());
			// The comparer returns 0 unless both controls are parented by a CalviNixDock, so
			// floating bars compare equal to every other bar.
			all.Sort(_comparer);

			XmlElement xeToolbarsInOneDock = xmldoc.CreateElement("ID" + dock.Id +".ToolBars");
			foreach(object c in all)
			{
				C1ToolBar t = c as C1ToolBar;
				if (t!= null)
				{
					if (t.CommandHolder == _holder || t.CommandHolder.ContainsInHolder(_holder) )
					{
						xeToolbarsInOneDock.AppendChild(SaveOneToolbarLayout(t, xmldoc));
					}
				}
			}	
			
			return xeToolbarsInOneDock;
		}
		
		/// <summary>
		/// Writes one bar's identity, position, visibility, display options, colors and font, plus
		/// one CalviNixLink child per link. A floating bar stores its form rectangle in "floating";
		/// a docked bar stores "docker" as id:left:top:width:height and "control" as its own
		/// rectangle. On restore, the presence of "floating" selects the floating case.
		/// </summary>
		private XmlElement SaveOneToolbarLayout(C1ToolBar b, XmlDocument xmldoc)
		{
			XmlElement xe = xmldoc.CreateElement("BarLayout");
			//set bar find info, find the bar control from this name
			xe.SetAttribute("name", b.Name);
			xe.SetAttribute("text", b.Text);

			Form f = b.FindForm() as Form;
			
			CalviNixDock dock;
			
			if (f is FloatingForm)
			{
				dock = ((FloatingForm)f)._commandDock;
				// A form at (100,200) sized 150x40 gives "100:200:150:40".
				xe.SetAttribute("floating", f.Left + sep.ToString() + f.Top + sep.ToString() + f.Width + sep.ToString() + f.Height);
			}
			else if (b.Parent is CalviNixDock)
			{
				dock = b.Parent as CalviNixDock;
				xe.SetAttribute("docker", dock.Id + sep.ToString() + dock.Left + sep.ToString() + dock.Top + sep.ToString() + dock.Width + sep.ToString() + dock.Height);
				xe.SetAttribute("control", b.Left + sep.ToString() + b.Top + sep.ToString() + b.Width + sep.ToString() + b.Height);
			}

			xe.SetAttribute("Visible", b.WinVisible.ToString());
			
			//save barLayout per bar
			IBarInternal bint = b;
			xe.SetAttribute("ButtonLookHorz", b.ButtonLookHorz.ToString());
			xe.SetAttribute("ButtonLookVert", b.ButtonLookVert.ToString());
			xe.SetAttribute("ButtonLayoutVert", b.ButtonLayoutVert.ToString());
			xe.SetAttribute("ButtonLayoutHorz", b.ButtonLayoutHorz.ToString());
			xe.SetAttribute("ButtonAlign", b.ButtonAlign.ToString());
			xe.SetAttribute("ShowCustBtn", b.CustomizeButton.ToString());
			xe.SetAttribute("ShowToolTips", b.ShowToolTips.ToString());
			xe.SetAttribute("BackImgInBar", b.BackImageInImageBar.ToString());
			xe.SetAttribute("Wrap", b.Wrap.ToString());
			xe.SetAttribute("WrapText", b.WrapText.ToString());
			xe.SetAttribute("ButtonWidth", b.ButtonWidth.ToString());
			xe.SetAttribute("MinBtnSize", b.MinButtonSize.ToString());
			// The flags are stored as an integer, so restore can cast the result of int.Parse
			// directly.
			xe.SetAttribute("CustOptions", ((int) b.CustomizeOptions).ToString());

			// A color equal to the style default is saved as empty, so restore calls
			// ResetBackColor instead of fixing the value.
			if (b.BackColor == bint.StyleDescriptor.DefaultBackColor)
			{
				xe.SetAttribute("BackColor", "");
			}else
			{
				xe.SetAttribute("BackColor", ColorToStr(b.BackColor));
			}	

			if (b.ForeColor == bint.StyleDescriptor.DefaultForeColor)
			{
				xe.SetAttribute("ForeColor", "");
			}else
			{
				xe.SetAttribute("ForeColor", ColorToStr(b.ForeColor));
			}	
			// The size uses invariant culture, so a bold 8.25pt Tahoma font gives
			// "Tahoma:8.25:Bold". FontStyle.ToString may produce "Bold, Italic", which restore
			// checks by substring.
			xe.SetAttribute("Font", b.Font.Name + sep.ToString()  + b.Font.Size.ToString(CultureInfo.InvariantCulture) + sep.ToString()  + b.Font.Style.ToString() );

			//write out the link info
			foreach(CalviNixLink link in bint.CommandLinks)
			{
				XmlElement xl = xmldoc.CreateElement("CalviNixLink");
				// When OldCommand is set, its name is saved instead of the current command's.
				if (link.OldCommand != null)
				{
					xl.SetAttribute("Command", link.OldCommand.Name );
				}
				else
				{		
					xl.SetAttribute("Command", link.Command.Name );
				}
					
				// Optional attributes are left out at their defaults (zero look, text equal to the
				// command's, no delimiter); restore applies each one only when it is present.
				if (link.ButtonLook !=0)
					xl.SetAttribute("ButtonLook" , link.ButtonLook.ToString());
				if (! link.Text.Equals(link.Command.Text))
					xl.SetAttribute("Text" , link.Text);
				if (link.Delimiter) xl.SetAttribute("Delim", "true");
				xe.AppendChild(xl);
			}
	
			return xe;
		}
		
		/// <summary>
		/// Writes one element named "&lt;menu name&gt;.Links", with an attribute "ID&lt;index&gt;"
		/// holding clickCount:clickOrder:runCount for each link. For example, ID2="5:1:7";
		/// ApplyRecentLinksInfo reads these back by position.
		/// </summary>
		private XmlElement GetRecentLinksInfo(XmlDocument xmldoc, CalviNixMenu menu)
		{
			//Build out menu getrecentLinks at the proper runcout
			XmlElement xeLinks = xmldoc.CreateElement( menu.Name + ".Links");
			
			foreach(CalviNixLink link in menu.CommandLinks)
			{
				xeLinks.SetAttribute("ID" + link.Index, link.ClickCount + sep.ToString() + link.ClickOrder + sep.ToString() + link.RunCount);
			}
			return xeLinks;
		}

		/// <summary>
		/// Replaces the links of bar with those saved for the matching bar in DefaultLayout.
		/// Nothing changes when there is no default layout or no match.
		/// </summary>
		internal void FillBarDefault(IBarInternal bar, string text, string name)
		{
			XmlNode xn = GetBarLayoutXMLNode(text, name);
			
			if (xn != null)
			{
				//we append to the bar passed in
				RestoreBarLinks(xn, bar, _holder);
			}
		}
		
		/// <summary>
		/// Builds a single link for target from the default-layout entry of the bar matched by text
		/// or name, copying the optional look, text and delimiter. Returns null when no saved link
		/// resolves to target.
		/// </summary>
		internal CalviNixLink RestoreLinkDefault(string text, string name, CalviNix target)
		{
			CalviNixLink link = null;
			
			XmlNode xn = GetBarLayoutXMLNode(text, name);
			
			if (xn != null)
			{
				// The first saved link whose command name resolves to target wins, and the loop
				// stops there.
				foreach(XmlElement xeLinkLayout in xn.ChildNodes)
				{
					string cmdname = xeLinkLayout.Attributes["Command"].Value;
					CalviNix cmd = this.FindCommand(cmdname, _holder);
					if (cmd != null && cmd == target)
					{
						link = new CalviNixLink(cmd);
						string lookstr = xeLinkLayout.GetAttribute("ButtonLook");
						if (lookstr.Length > 0)
						{
							link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), lookstr, true);
						}
						lookstr = xeLinkLayout.GetAttribute("Text");
						if (lookstr.Length>0)
							link.Text = lookstr;
						lookstr = xeLinkLayout.GetAttribute("Delim");
						if (lookstr.Length>0)
							link.Delimiter = true;
						break;
					}
				}
			}
			return link;
		}
		
		/// <summary>
		/// Parses DefaultLayout on every call and accepts both the "root" form and a bare
		/// AllCommandDocks document. Elements are checked in document order, text first, then name,
		/// so an earlier name match beats a later text match.
		/// </summary>
		private XmlNode GetBarLayoutXMLNode(string text, string name)
		{
			if (MiscHelper.IsEmptyString(_holder.DefaultLayout))
				return null;


			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			
			xmldoc.LoadXml(_holder.DefaultLayout);
					
			XmlNode xn;
		
			try 
			{
				// Without a root element, xmldoc["root"] is null and indexing it throws, which
				// sends control to the bare AllCommandDocks lookup.
				xn = xmldoc["root"]["AllCommandDocks"];
			}
			catch
			{
				xn = xmldoc["AllCommandDocks"];
			}

			if (xn != null)
			{	
				foreach(XmlNode nn in xn)
				{

					// Each dock element is copied into its own document before its children are
					// walked.
					XmlDocument xx = new XmlDocument();
					xx.InnerXml = nn.OuterXml;
				
					foreach(XmlNode xeDockLayout in xx.ChildNodes)
					{
						foreach(XmlNode xeBarLayout in xeDockLayout.ChildNodes)
						{
							if (xeBarLayout.Name != "BarLayout")
								continue;
							if (xeBarLayout.Attributes["text"].Value == text)
							{
								return xeBarLayout;
							}
							else if (xeBarLayout.Attributes["name"].Value == name)
							{
								return xeBarLayout;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Applies a saved layout string.
		/// </summary>
		/// <param name="layoutstr"></param>
		public void ApplyLayoutString(string layoutstr)
		{
			// An empty name restores every saved bar and afterwards closes the holder's bars that
			// were not restored.
			ApplyLayoutString(layoutstr, string.Empty);
		}
		
		/// <summary>
		/// The value "Default" or an empty string leaves the current layout untouched. A non-empty
		/// name limits restoring to an existing bar whose text equals it. Any parse or apply error
		/// ends the call silently, possibly after part of the layout was applied.
		/// </summary>
		internal void ApplyLayoutString(string layoutstr, string name)
		{
			XmlNode xn;
			if (layoutstr == "Default" || MiscHelper.IsEmptyString(layoutstr))
				return;
			try
			{
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				
				xmldoc.LoadXml(layoutstr);
					
				
				try 
				{
					// HolderProps and RecentLinks are read only in the root form; if root is
					// absent, the catch takes AllCommandDocks from the top level.
					var root = xmldoc["root"];
					xn = root["AllCommandDocks"];
					
					XmlElement hp = root["HolderProps"];
					this.ApplyHolderProps(hp);
					
					XmlNode xnrecentLinks = root["RecentLinks"];
					this.ApplyRecentLinksInfo(xnrecentLinks);
				}
				catch
				{
					xn = xmldoc["AllCommandDocks"];
				}
				
				this.ApplyToolbarsLayout(xn, name);
			}
			catch
			{
			}
		}

		
		/// <summary>
		/// The order matters: bars are marked unrestored, saved entries restore and re-mark them,
		/// and the cleanup pass uses whatever flags remain false.
		/// </summary>
		private void ApplyToolbarsLayout(XmlNode nodeDock, string name)
		{
			C1Stack all = CalviNixDock.FindAllChildren(_holder.Owner, typeof(CalviNixDock), null);
			if (all.Count > 0)
			{
				all.AddRange(AddCommandDocksOnTabDraggers(all));

				//first need to hide all toolbars that belong to this holder
				ArrayList bars = new ArrayList();
				_holder.FindAllBars(bars);
				foreach(C1ToolBar b in bars)
				{
					// Only movable bars are reset here, so non-movable bars always count as
					// restored and survive the cleanup pass.
					if (b.CommandHolder == _holder || b.CommandHolder.ContainsInHolder(_holder))
					{
						if (b.Movable)
							b.Restored = false;					
					}
				}

				foreach(XmlNode nnDock in nodeDock)
				{
					
					string name1 = nnDock.Name;
					
					// Turns the element name into a dock id: in "ID12.ToolBars" the index is 4,
					// and Substring(2, 2) gives "12".
					int index = name1.IndexOf(".ToolBars");

					if (index>0)
					{
						name1 = name1.Substring(2, index-2);
						int iId = int.Parse(name1);
						CalviNixDock dock = null;
						foreach(CalviNixDock d in all)
						{
							if (d.Id == iId)
							{
								dock = d;
								break;
							}
						}
						
						if (dock == null)
						{
							// If no existing dock has the id, the first dock is asked to find or
							// create one with it.
							dock = ((CalviNixDock)all[0]).FindOrCreateDock(iId);
							
						}

						if (dock == null)
							continue;

						try
						{
							//note: only through converting XmlNode to string, then loading it, then get data from the new xml doc,
							//we can avoid the bug that XmlNode generated by XmlDocument.SelectNode cannot be extracted as string.
							XmlDocument newdoc2 = new XmlDocument();
							newdoc2.InnerXml = nnDock.OuterXml;
							
							foreach(XmlNode xeBarLayout in newdoc2["ID" + dock.Id +".ToolBars"].ChildNodes)
							{
								RestoreOneToolbarLayout(xeBarLayout, dock, name);
							}
						} catch{}
		
						// Repaints the dock and its children after its bars are restored.
						dock.Invalidate(true);
					}
					
				}
			
				//close all unused toolbars
				if (MiscHelper.IsEmptyString(name))
				{
					// Covers each bar of this holder that no saved entry restored. A movable
					// docked bar has its command controls detached and is disposed. A floating bar
					// first has its form stopped, unregistered, closed and disposed. Bars that are
					// neither movable nor floating stay.
					for (int i=bars.Count-1; i>=0 ;i--)
					{
						C1ToolBar b = bars[i] as C1ToolBar;
						if (b.CommandHolder == _holder || b.CommandHolder.ContainsInHolder(_holder))
						{
							if (! b.Restored)
							{
								if (b.Movable && ! b.Floating)
								{
									b.VisibleLinks.CommandControlsClearParent(true);
									b.Dispose();
								}
								else if (b.Floating)
								{
									//also close form
									FloatingForm f = b.Parent as FloatingForm;
									if (f != null)
									{
										f.StopMouseOp();
										CalviNixDock.FloatingForms.RemoveFloatingForm(f);
										
										f.Controls.Remove(b);
										f.Close();
										f.Dispose();
									}
									b.VisibleLinks.CommandControlsClearParent(true);
									b.Dispose();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Restores one BarLayout: it finds or creates the bar, applies its properties and links,
		/// then floats it or places it on the saved dock.
		/// </summary>
		private void RestoreOneToolbarLayout(XmlNode xn, CalviNixDock docker, string tbName)
		{
			if (xn.Name != "BarLayout")
				return;
			
			Form parent = docker.FindForm();
			CalviNixHolder ch = _holder;
			
			// A form is needed to own a floating form; without one, nothing is restored.
			if (parent == null)
				return;
			
			//get name or title
			string name = xn.Attributes["name"].Value;
			// An empty name falls back to the saved text as the lookup key.
			if (MiscHelper.IsEmptyString(name))
				name = xn.Attributes["text"].Value;
			Control parent1 = _holder.Owner;
			
			// For a UserControl owner, the search starts at its form, so bars elsewhere on the
			// form are found.
			if (_holder.Owner is UserControl && _holder.Owner.FindForm() != null)
				parent1 = _holder.Owner.FindForm();
			
			Control ctrl = FindNamedControl( parent1, name, typeof(C1ToolBar));

			// With a filter, only an existing bar whose text equals the filter is restored; no bar
			// is created.
			if (tbName  != "")
			{
				if (ctrl==null || ctrl.Text != tbName)
					return;
			}
			
			// An unknown bar is created on the target dock and bound to this holder, so a saved
			// layout can bring back bars that no longer exist.
			if (ctrl == null)
			{	
				//let's add new bar with this name and text
				C1ToolBar bNew = new C1ToolBar(true);
				docker.Controls.Add(bNew);
				bNew.Name = name;
				bNew.CommandHolder = ch;

				ctrl = bNew;
			}
			
			C1ToolBar b= ctrl as C1ToolBar;
			if (b != null)
			{	
				((IBarInternal)b).BarAddIn.BeginUpdate();
				b.Text = xn.Attributes["text"].Value;
				
				XmlAttribute floatingAtt = xn.Attributes["floating"];

				string strshow = xn.Attributes["Visible"].Value.ToLower();
				// A floating bar is made visible whatever its saved Visible value.
				ctrl.Visible = strshow == "true" || floatingAtt !=null;

				//datalayout to B
				strshow = xn.Attributes["ButtonLookHorz"].Value;
				b.ButtonLookHorz = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), strshow, true);
				strshow = xn.Attributes["ButtonLookVert"].Value;
				b.ButtonLookVert = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), strshow, true);
				strshow = xn.Attributes["ButtonLayoutVert"].Value;
				b.ButtonLayoutVert = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), strshow, true);
				strshow = xn.Attributes["ButtonLayoutHorz"].Value;
				b.ButtonLayoutHorz = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), strshow, true);
				// These attributes are read inside one try, so the first missing or bad one skips
				// the rest of the block and leaves those properties unchanged.
				try 
				{	//for downward compatibility..
					strshow = xn.Attributes["ButtonAlign"].Value;
					b.ButtonAlign = (StringAlignment)Enum.Parse(typeof(StringAlignment), strshow, true);
				
					strshow = xn.Attributes["BackColor"].Value;
					if (! MiscHelper.IsEmptyString(strshow))
					{
						b.BackColor = StrToColor(strshow);
					}else
					{
						b.ResetBackColor();
					}
					strshow = xn.Attributes["ForeColor"].Value;
					if (! MiscHelper.IsEmptyString(strshow))
					{
						b.ForeColor = StrToColor(strshow);
					}else
					{
						b.ResetForeColor();
					}
					strshow = xn.Attributes["ShowToolTips"].Value.ToLower();
					b.ShowToolTips = strshow == "true" ;
					strshow = xn.Attributes["BackImgInBar"].Value.ToLower();
					b.BackImageInImageBar = strshow == "true" ;
					strshow = xn.Attributes["WrapText"].Value.ToLower();
					b.WrapText = strshow == "true";
					strshow = xn.Attributes["ButtonWidth"].Value;
					b.ButtonWidth = int.Parse(strshow);
					strshow = xn.Attributes["MinBtnSize"].Value;
					b.MinButtonSize = int.Parse(strshow);
					strshow = xn.Attributes["CustOptions"].Value;
					b.CustomizeOptions = (CustomizeOptionsFlags)int.Parse(strshow);
				}
				catch
				{}
				// The customize button is kept off while the links are rebuilt, and only
				// afterwards set from ShowCustBtn.
				b.CustomizeButton = false;
						
				
				RestoreBarLinks(xn,b, ch);

				strshow = xn.Attributes["ShowCustBtn"].Value.ToLower();
				b.CustomizeButton = strshow == "true";

				// The font must split into exactly three parts. Wrap is read in the same try, so a
				// malformed font also skips Wrap. A comma in the size becomes a period, so "8,25"
				// parses as 8.25 under invariant culture.
				string[] arrFont = xn.Attributes["Font"].Value.Split(seps);
				if (arrFont.Length == 3)
				{
					try
					{
						strshow = xn.Attributes["Wrap"].Value.ToLower();
						b.Wrap = strshow == "true" ;
						
						FontStyle fs = 0;
 			
						if (arrFont[2].IndexOf("Bold") >= 0) fs = fs | FontStyle.Bold;
						if (arrFont[2].IndexOf("Italic")  >= 0) fs = fs | FontStyle.Italic;
						if (arrFont[2].IndexOf("Strikeout")>=0) fs = fs | FontStyle.Strikeout ;
						if (arrFont[2].IndexOf("Underline") >=0)fs = fs | FontStyle.Underline ;
						
						string size = arrFont[1].Replace(',', '.');
						b.Font = new Font(arrFont[0], float.Parse(size, CultureInfo.InvariantCulture), fs);
					}
					catch
					{}
				}
				
				// Marks the bar as kept, so the cleanup in ApplyToolbarsLayout does not dispose
				// it.
				b.Restored = true;
				
				((IBarInternal)b).BarAddIn.EndUpdate();				

				//set docker
				if (floatingAtt != null)
				{
					// A floating value needs four parts. A bar not already on a floating form is
					// moved into a new one owned by the parent form; the bounds are set after
					// Show, and the form is then registered with FloatingForms.
					string[] arrRect = floatingAtt.Value.Split(seps);
					if (arrRect.Length != 4)
						return;
					
					FloatingForm tmpForm = ctrl.Parent as FloatingForm;
					if (tmpForm == null)
					{
						ctrl.Parent.Controls.Remove(ctrl);
						tmpForm = new FloatingForm(parent, Point.Empty, docker);
					}						
					tmpForm.SuspendLayout();
					tmpForm.Controls.Add(ctrl);
					tmpForm.ResumeLayout(true);
					tmpForm.Show();
						
					//set position and size
					tmpForm.Bounds = new Rectangle(int.Parse(arrRect[0]), int.Parse(arrRect[1]), int.Parse(arrRect[2]), int.Parse(arrRect[3]));
						
					//redraw problem: the minimized floatingform not redrawn
					if (parent.IsMdiChild && parent.MdiParent != null)
						parent.MdiParent.Activate();
					else 
						parent.Activate();
						
					CalviNixDock.FloatingForms.AddFloatingForm(docker, tmpForm);
						
				}
					
				else
				{
					// A docked bar needs five docker parts and four control parts; otherwise the
					// method returns early, which also skips the reset event.
					string[] arrDockLoc = xn.Attributes["docker"].Value.Split(seps);
					string[] arrLoc =  xn.Attributes["control"].Value.Split(seps);
					if (arrDockLoc.Length != 5 || arrLoc.Length	!= 4)
						return;
						
					// The dock comes from the saved id. A bar sitting elsewhere is removed, its
					// old floating form is closed, and it is added after the dock's saved bounds
					// are applied.
					CalviNixDock today = docker.FindOrCreateDock(int.Parse(arrDockLoc[0]));
						
					if (today != null)
					{
						today.SuspendLayout();
						
						Control parent1A = ctrl.Parent;
						
						Rectangle rect;
						if (parent1A != today)
						{
							parent1A.Controls.Remove(ctrl);
							
							if (parent1A is FloatingForm)
							{
								((FloatingForm)parent1A).StopMouseOp();
								CalviNixDock.FloatingForms.RemoveFloatingForm((FloatingForm)parent1A);
								((FloatingForm)parent1A).Close();
								parent1A.Dispose();
							}
				
							rect = new Rectangle(int.Parse(arrDockLoc[1]), int.Parse(arrDockLoc[2]), int.Parse(arrDockLoc[3]), int.Parse(arrDockLoc[4]));
							today.Bounds = rect;
							
							today.Controls.Add(ctrl);
							
						}
						
						rect = new Rectangle(int.Parse(arrLoc[0]), int.Parse(arrLoc[1]), int.Parse(arrLoc[2]), int.Parse(arrLoc[3]));
						// When the bar already has the saved bounds, assigning them again would
						// move nothing, so a layout pass is requested directly.
						b.ManualLocation = rect.Location;
						if (!b.Bounds.Equals(rect))
						{
							b.Bounds = rect;
						}
						else
						{
							((IBarInternal)b).BarAddIn.OnLayout();
						}
						today.ResumeLayout();
					}
				}
						
						
				if (_isReset)
				{
					b.OnReset (new EventArgs());
				}
					
			}
		}

		/// <summary>
		/// Clears the bar's links and rebuilds them in saved order. Each command name is looked up
		/// in ch, then in the bar's own holder if that differs. An unresolved name still adds an
		/// empty link, so later links keep their positions.
		/// </summary>
		private void RestoreBarLinks(XmlNode xn, IBarInternal b, CalviNixHolder ch)
		{
			
			b.CommandLinks.BeginUpdate();
			
			b.CommandLinks.ClearAll();
						
			string linkParam = string.Empty;
			
			foreach(XmlElement xeLinkLayout in xn.ChildNodes)
			{
				string cmdname = xeLinkLayout.Attributes["Command"].Value;
				CalviNix cmd = this.FindCommand(cmdname, ch);
				if (cmd == null && b.CommandHolder != null && b.CommandHolder != ch)
				{
					cmd = this.FindCommand(cmdname, b.CommandHolder );
				}
				
				CalviNixLink link = null;
				if (cmd != null)
				{
					link = new CalviNixLink(cmd);
					
				}
				else
				{
					link = new CalviNixLink();
				}
				b.CommandLinks.Add(link);
				
				linkParam = xeLinkLayout.GetAttribute("ButtonLook");
				if (linkParam.Length > 0)
				{
					link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), linkParam, true);
				}
				
				linkParam = xeLinkLayout.GetAttribute("Text");
				if (linkParam.Length>0)
					link.Text = linkParam;
				
				linkParam = xeLinkLayout.GetAttribute("Delim");
				if (linkParam.Length>0)
					link.Delimiter = true;
				
				// Evaluated last, after look, text and delimiter have been applied to the link.
				link.RefreshCanShowImage(b);
				
			}
			
			
			b.CommandLinks.EndUpdate();

		}
		
		/// <summary>
		/// Restores smoothing and threshold. The run count only moves forward: a saved 5 with a
		/// current 3 sets it to 6, while a saved 2 leaves 3 alone. An unparseable runcount counts
		/// as 0. ShowNonRecentLinks is true while RecentLinksRunCount exceeds the updated run
		/// count.
		/// </summary>
		private void ApplyHolderProps(XmlElement xe)
		{
			string s = xe.GetAttribute("look");
			s = xe.GetAttribute("smooth").ToLower();
			_holder.SmoothImages = s == "true";
			s = xe.GetAttribute("threshold");
			_holder.RecentLinksThreshold = int.Parse(s);
			s = xe.GetAttribute("runcount");
			int rc =0;
			try
			{
				rc = int.Parse(s);
			}
			catch
			{
			}
			if ( rc >= CalviNixHolder.s_runCount)
				CalviNixHolder.s_runCount = rc+1;
			
			_holder.ShowNonRecentLinks = _holder.RecentLinksRunCount > CalviNixHolder.s_runCount;
		}

		
		/// <summary>
		/// Each "&lt;menu&gt;.Links" element names its menu; data is applied only when the
		/// threshold is above zero. Values are matched to links by position, and CalcRecentRank
		/// then recomputes the ranking from the loaded counts.
		/// </summary>
		private void ApplyRecentLinksInfo(XmlNode xe2)
		{
			string c;
			foreach(XmlElement menulinks in xe2)
			{
				c = menulinks.Name;

				int index = c.IndexOf(".Links");

				if (index > 0)
				{
					c = c.Substring(0, index);
				
					CalviNixMenu menu = (CalviNixMenu)FindCommand(c, _holder);
					if (menu != null && _holder.RecentLinksThreshold > 0)
					{
						menu.HideNonRecentLinks = true;

						for (int i=0; i< menu.CommandLinks.Count ;i++)
						{
							CalviNixLink link = menu.CommandLinks[i];
							// A missing attribute yields an empty string, and splitting it gives
							// one part, so that link keeps its current counts.
							string[] arrC = menulinks.GetAttribute("ID" + i).Split(seps);
							if (arrC.Length == 3)
							{
								try
								{
									link.ClickCount = int.Parse(arrC[0]);
									link.ClickOrder = int.Parse(arrC[1]);
									link.RunCount = int.Parse(arrC[2]);
								}
								catch
								{
								}
							}
						}
						//refresh the display
						menu.CommandLinks.CalcRecentRank();
					}
				}
			}
		}
		
		/// <summary>
		/// Only the tab draggers of the docks passed in are searched; docks found inside them are
		/// not searched again for further draggers.
		/// </summary>
		private ICollection AddCommandDocksOnTabDraggers(C1Stack all)
		{
			ArrayList al = new ArrayList();
			foreach(CalviNixDock d in all)
			{
				foreach (DockingTabDragger tg in d.TabDraggers)
				{
					al.AddRange(CalviNixDock.FindAllChildren(tg, typeof(CalviNixDock), null));
				}	
			}
			return al;
		}
		
		/// <summary>
		/// An empty or transparent color gives "", which restore treats as "reset to default". A
		/// named color is turned into its ARGB value, so Color.Red becomes "ffff0000"; other colors
		/// already have a hex Name.
		/// </summary>
		private string ColorToStr(Color c)
		{
			if (c.IsEmpty || c.Name == "Transparent"  )
			{
				return "";
			}
			string s;

			if (c.IsNamedColor)
				s =  Color.FromArgb(c.ToArgb()).Name;
			else 
			{
				s = c.Name;
			}
			
			return s;

		}

		/// <summary>
		/// Parses hex ARGB; "ff0000ff" gives -16776961, which is opaque blue. An unparseable string
		/// leaves 0, which is fully transparent black.
		/// </summary>
		private Color StrToColor(string s)
		{
			int rgb = 0;
			try
			{
				rgb = int.Parse(s, NumberStyles.HexNumber);
			}
			catch 
			{
			}
			return Color.FromArgb(rgb);
		}

		/// <summary>
		/// Depth-first search for a control of the given type whose Text or Name equals text.
		/// Inside a CalviNixDock it checks floating controls first, then C1DockingTab content in
		/// tab draggers, then the dock's children. MdiClient is skipped, the first match wins, and
		/// empty text returns null.
		/// </summary>
		private Control FindNamedControl(Control parent, string text, Type type)
		{
			if (MiscHelper.IsEmptyString(text))
				return null;

			foreach (Control b in parent.Controls)
			{
				if (type.IsAssignableFrom(b.GetType()))
				{
					if (b.Text == text || b.Name == text)
						return b;
				}
				
				Control result = null;
				if (b is CalviNixDock)
				{
					CalviNixDock cd = (CalviNixDock) b;
					
					foreach (Control c in cd.GetAllFloatingControls())
					{
						if (type.IsAssignableFrom(c.GetType()))
						{
							if (c.Text == text || c.Name == text)
								return c;
						}
					}
					
					foreach (DockingTabDragger tabdragger in cd.TabDraggers)
					{
						if (tabdragger.Controls.Count > 0 && tabdragger.Controls[0] is C1DockingTab)//watch out if current control is a C1DockingTab we don't want to find the tabpage
						{
							result = FindNamedControl(tabdragger.Controls[0], text, type);
							if (result != null)
								break;
						}
					}
					
					//look up in dock's children
					if (result == null)
					{
						result = FindNamedControl(b, text, type);
					}
				}
				else if (! (b is MdiClient) && b.Controls.Count > 0)
					result = FindNamedControl(b, text, type);				
				
				if (result != null)
					return result;
			}
			return null;
		}
		
		/// <summary>
		/// Linear search of the holder's commands by Name; the first match is returned, or null
		/// when none matches.
		/// </summary>
		private CalviNix FindCommand(string name, CalviNixHolder ch)
		{
			foreach(CalviNix c in ch.Commands)
			{
				if (c.Name == name)
					return c;
			}
			return null;
		}
		
		/// <summary>
		/// True when any link of the bar points at cmd.
		/// </summary>
		private bool FindLink(IBarInternal b, CalviNix cmd)
		{
			foreach(object o in b.CommandLinks)
			{
				if (((CalviNixLink)o).Command == cmd)
					return true;
			}
			return false;
		}
		
        private static char[] seps = new char[] { ':' };		
	}

	/// <summary>
	/// Controls docked in a CalviNixDock compare by Top, then Left: tops 0 and 25 give -25, and
	/// equal tops with lefts 5 and 80 give -75. Any pair where either control lacks a dock parent
	/// compares as 0.
	/// </summary>
	internal class ControlLocationComparer:IComparer 
	{
		int IComparer.Compare(object x, object y)
		{
			Control obX = x as Control;
			Control obY = y as Control;
			
			CalviNixDock xDock = obX.Parent as CalviNixDock;
			CalviNixDock yDock = obY.Parent as CalviNixDock;

			int result = 0;
			if (xDock != null && yDock != null)
			{
				result = obX.Bounds.Top - obY.Bounds.Top;
				if (result == 0)	
					result = obX.Bounds.Left - obY.Bounds.Left;
			}
			
			return result;
		}
	}
}
