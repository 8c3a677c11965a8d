/*
 * A WinForms control for editing a theme color blend: a gradient strip holds the stops, and a
 * position editor and a color editor show and edit the selected stop. Each GradientPoint carries
 * its ThemeColorBlendItem in Tag; the strip draws from Position and Color, while GetColorBlend
 * reads only the Tags. Callers run Init to bind both editors to a theme section, then
 * SetColorBlend to load stops. Edits from the strip or either editor rebuild the selected Tag and
 * raise Changed, and each handler returns early while UpdateLocked holds, so the control's own
 * writes are wrapped in BeginUpdate/EndUpdate.
 */
#region Usings

using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

#endregion

namespace GardeRel.Controls.BackgroundEditor
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class ThemeColorBlendEditor : BaseUserControl
	{

		#region Fields

		/// <summary>
		/// Backing delegate for the Changed event; null until a handler subscribes.
		/// </summary>
		private EventHandler _changed;
		private IContainer components;
		private GradientPointsControl gpeMain;
		private C1.Win.Input.C1Label lblPosition;
		private ColorEditor ceColor;
		private C1.Win.Input.C1Label lblColor;
		private PercentEditor pePosition;
		private C1.Win.Input.C1Button btnRemove;
		private C1.Win.Input.C1Button btnAdd;
		#endregion

		#region Constructor

		public ThemeColorBlendEditor()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeColorBlendEditor));

			// Hides the custom buttons on both editors. The color editor's modal button is hidden
			// in InitializeComponent.
			ceColor.ButtonsSettings.CustomButton.Visible = false;
			pePosition.ButtonsSettings.CustomButton.Visible = false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the Tag item from the same position and color as the point, so the drawn stop and
		/// the theme data start out equal.
		/// </summary>
		private GradientPoint AddPoint(float position, Color color)
		{
			GradientPoint point = new GradientPoint();
			point.Position = position;
			point.Color = color;
			point.Tag = new ThemeColorBlendItem(new ThemeFloatValue(position), new ThemeColorValue(color));
			gpeMain.GradientPoints.Add(point);
			return point;
		}

		protected virtual void OnChanged()
		{
			if (_changed != null)
				_changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Binds both editors to the theme section. The position editor accepts 0 to 100.
		/// </summary>
		public void Init(ThemeHandler themeHandler,
		  ThemeSectionPropBag themeSection)
		{
			const int panelColorBlendMaxValue = 100;

			pePosition.Link = new SimpleLink(
			  themeHandler,
			  themeSection,
			  ValueConverter.Float,
			  ThemeValueInfo.NoValue);
			pePosition.MinValue = 0;
			pePosition.MaxValue = panelColorBlendMaxValue;

			ceColor.Link = new SimpleLink(
			  themeHandler,
			  themeSection,
			  ValueConverter.Color,
			  ThemeValueInfo.NoValue);

		}

		/// <summary>
		/// A null or invalid blend is replaced by two stops: black at 0 and white at 1. Otherwise
		/// each item is reused as the Tag unchanged. The strip's own BeginUpdate/EndUpdate brackets
		/// the rebuild.
		/// </summary>
		public void SetColorBlend(ThemeColorBlend themeColorBlend)
		{
			gpeMain.BeginUpdate();
			gpeMain.GradientPoints.Clear();
			if ((themeColorBlend == null) || (!themeColorBlend.Valid))
			{
				AddPoint(0, Color.Black);
				AddPoint(1, Color.White);
			}
			else
			{
				foreach (ThemeColorBlendItem item in themeColorBlend)
				{
					GradientPoint point = new GradientPoint();
					point.Position = item.Position.Value;
					point.Color = item.Color.Value;
					point.Tag = item;
					gpeMain.GradientPoints.Add(point);
				}
			}
			gpeMain.SelectedPoint = gpeMain.GradientPoints[0];
			gpeMain.EndUpdate();
		}

		/// <summary>
		/// Copies the Tags in strip order, so three stops give a three-item blend. Any Tag that is
		/// not a ThemeColorBlendItem makes the cast throw.
		/// </summary>
		public ThemeColorBlend GetColorBlend()
		{
			ThemeColorBlendItem[] items = new ThemeColorBlendItem[gpeMain.GradientPoints.Count];
			for (int i = 0; i < gpeMain.GradientPoints.Count; i++)
				items[i] = (ThemeColorBlendItem)gpeMain.GradientPoints[i].Tag;
			return new ThemeColorBlend(items);
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowTransparent
		{
			get { return ceColor.AllowTransparent; }
			set { ceColor.AllowTransparent = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color StartColor
		{
			get { return gpeMain.StartColor; }
			set { gpeMain.StartColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color EndColor
		{
			get { return gpeMain.EndColor; }
			set { gpeMain.EndColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeColorBlendItem SelectedPoint
		{
			// The "as" cast yields null when the Tag holds another type, and callers treat that
			// like having no selection.
			get
			{
				if (gpeMain.SelectedPoint != null)
					return gpeMain.SelectedPoint.Tag as ThemeColorBlendItem;
				return null;
			}
		}

		#endregion

		#region Events

		public event EventHandler Changed
		{
			add { _changed += value; }
			remove { _changed -= value; }
		}

		#endregion

		#region Private

		/// <summary>
		/// With no selection, every input is disabled and cleared. Otherwise Remove is enabled only
		/// above two stops: two stops disable it, three enable it.
		/// </summary>
		private void gpeMain_SelectedPointChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;

			ThemeColorBlendItem themeColorBlendItem = SelectedPoint;
			if (themeColorBlendItem == null)
			{
				btnAdd.Enabled = false;
				btnRemove.Enabled = false;
				lblPosition.Enabled = false;
				lblColor.Enabled = false;
				pePosition.Enabled = false;
				ceColor.Enabled = false;

				BeginUpdate();
				pePosition.SetEmpty();
				ceColor.SetEmpty();
				EndUpdate();
				return;
			}

			btnAdd.Enabled = true;
			btnRemove.Enabled = gpeMain.GradientPoints.Count > 2;
			lblPosition.Enabled = true;
			lblColor.Enabled = true;
			pePosition.Enabled = true;
			ceColor.Enabled = true;

			// Loading the editors under the update lock keeps their change handlers from writing
			// back into the Tag.
			BeginUpdate();
			pePosition.ThemeValue = themeColorBlendItem.Position;
			ceColor.ThemeValue = themeColorBlendItem.Color;
			EndUpdate();
		}

		/// <summary>
		/// A drag changes only the position, so the Tag is rebuilt with the new float and the
		/// existing color value, and the position editor is then synced.
		/// </summary>
		private void gpeMain_PointChanged(GradientPointsControl sender, GradientPointEventArgs e)
		{
			if (UpdateLocked)
				return;

			// Update theme info.
			ThemeColorBlendItem themeColorBlendItem = (ThemeColorBlendItem)e.Point.Tag;
			e.Point.Tag = new ThemeColorBlendItem(new ThemeFloatValue(e.Point.Position), themeColorBlendItem.Color);

			// Update editors.
			BeginUpdate();
			pePosition.SetValue(e.Point.Position);
			EndUpdate();

			OnChanged();
		}

		/// <summary>
		/// The new point's Tag is built from its own position and color.
		/// </summary>
		private void gpeMain_PointAdded(GradientPointsControl sender, GradientPointEventArgs e)
		{
			if (UpdateLocked)
				return;

			// Update theme info.
			BeginUpdate();
			e.Point.Tag = new ThemeColorBlendItem(new ThemeFloatValue(e.Point.Position), new ThemeColorValue(e.Point.Color));
			EndUpdate();

			OnChanged();
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (SelectedPoint == null)
				return;
			// This calls the strip's AddPoint, not the private one. The new point comes back
			// through gpeMain_PointAdded.
			gpeMain.AddPoint();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Repeats the Remove button's enabled rule, so at least two stops always remain.
			if ((SelectedPoint == null) || (gpeMain.GradientPoints.Count <= 2))
				return;
			gpeMain.GradientPoints.Remove(gpeMain.SelectedPoint);
			OnChanged();
		}

		/// <summary>
		/// An empty value moves the stop to 0 and leaves the Tag as it was. Otherwise the Tag
		/// stores the theme value as given, and the strip shows its resolved float, or 0 when the
		/// value can't be resolved.
		/// </summary>
		private void pePosition_ThemeValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;

			ThemeColorBlendItem themeColorBlendItem = SelectedPoint;
			if (themeColorBlendItem == null)
				return;

			BeginUpdate();
			ThemeFloatValue tf = (ThemeFloatValue)pePosition.ThemeValue;
			if (tf == null)
				gpeMain.SelectedPoint.Position = 0;
			else
			{
				// Update theme info.
				gpeMain.SelectedPoint.Tag = new ThemeColorBlendItem(tf, themeColorBlendItem.Color);
				float value;
				// Update graphic bullet.
				if (tf.TryGetValue(out value))
					gpeMain.SelectedPoint.Position = value;
				else
					gpeMain.SelectedPoint.Position = 0;

			}
			EndUpdate();

			OnChanged();
		}

		/// <summary>
		/// Wired to the color editor. An empty value paints the stop Transparent and leaves the Tag
		/// as it was. Otherwise the Tag keeps the theme color, and the strip shows its resolved
		/// color or Transparent.
		/// </summary>
		private void peFactor_ThemeValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;

			ThemeColorBlendItem themeColorBlendItem = SelectedPoint;
			if (themeColorBlendItem == null)
				return;

			BeginUpdate();
			ThemeColorValue cv = ceColor.ThemeValue;
			if (cv == null)
				gpeMain.SelectedPoint.Color = Color.Transparent;
			else
			{
				// Update theme info.
				gpeMain.SelectedPoint.Tag = new ThemeColorBlendItem(themeColorBlendItem.Position, cv);
				Color value;
				// Update graphic bullet.
				if (cv.TryGetValue(out value))
					gpeMain.SelectedPoint.Color = value;
				else
					gpeMain.SelectedPoint.Color = Color.Transparent;
			}
			EndUpdate();

			OnChanged();
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides the layout, this wires every handler. Color edits go to
		/// peFactor_ThemeValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ThemeColorBlendEditor));
			lblPosition = new C1.Win.Input.C1Label();
			lblColor = new C1.Win.Input.C1Label();
			btnAdd = new C1.Win.Input.C1Button();
			btnRemove = new C1.Win.Input.C1Button();
			ceColor = new ColorEditor();
			pePosition = new PercentEditor();
			gpeMain = new GradientPointsControl();
			SuspendLayout();
			// 
			// lblPosition
			// 
			lblPosition.ForeColor = Color.Black;
			lblPosition.Location = new Point(3, 42);
			lblPosition.Name = "lblPosition";
			lblPosition.Size = new Size(65, 25);
			lblPosition.TabIndex = 3;
			lblPosition.Tag = null;
			lblPosition.Text = "Position:";
			lblPosition.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lblColor
			// 
			lblColor.ForeColor = Color.Black;
			lblColor.Location = new Point(3, 79);
			lblColor.Name = "lblColor";
			lblColor.Size = new Size(65, 25);
			lblColor.TabIndex = 5;
			lblColor.Tag = null;
			lblColor.Text = "Color:";
			lblColor.TextAlign = ContentAlignment.MiddleRight;
			// 
			// btnAdd
			// 
			btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnAdd.Image = (Image)resources.GetObject("btnAdd.Image");
			btnAdd.Location = new Point(233, 4);
			btnAdd.Name = "btnAdd";
			btnAdd.Size = new Size(30, 30);
			btnAdd.TabIndex = 1;
			btnAdd.Click += new EventHandler(btnAdd_Click);
			// 
			// btnRemove
			// 
			btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnRemove.Image = (Image)resources.GetObject("btnRemove.Image");
			btnRemove.Location = new Point(266, 4);
			btnRemove.Name = "btnRemove";
			btnRemove.Size = new Size(30, 30);
			btnRemove.TabIndex = 2;
			btnRemove.Click += new EventHandler(btnRemove_Click);
			// 
			// ceColor
			// 
			ceColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ceColor.Location = new Point(75, 79);
			ceColor.Name = "ceColor";
			ceColor.Size = new Size(220, 25);
			ceColor.TabIndex = 6;
			ceColor.Tag = null;
			ceColor.ThemeValueChanged += new EventHandler(peFactor_ThemeValueChanged);
			ceColor.ButtonsSettings.ModalButton.Visible = false;
			// 
			// pePosition
			// 
			pePosition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			pePosition.DecimalPlaces = 1;
			pePosition.Location = new Point(75, 44);
			pePosition.Name = "pePosition";
			pePosition.NumericType = NumericType.Float;
			pePosition.Size = new Size(220, 25);
			pePosition.TabIndex = 4;
			pePosition.Tag = null;
			pePosition.ThemeValueChanged += new EventHandler(pePosition_ThemeValueChanged);
			// 
			// gpeMain
			// 
			gpeMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			gpeMain.Location = new Point(3, 3);
			gpeMain.Name = "gpeMain";
			gpeMain.Size = new Size(228, 32);
			gpeMain.TabIndex = 0;
			gpeMain.Text = "gradientPointsEditor1";
			gpeMain.PointAdded += new GradientPointEventHandler(gpeMain_PointAdded);
			gpeMain.PointChanged += new GradientPointEventHandler(gpeMain_PointChanged);
			gpeMain.SelectedPointChanged += new EventHandler(gpeMain_SelectedPointChanged);
			// 
			// ThemeColorBlendEditor
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(lblColor);
			Controls.Add(lblPosition);
			Controls.Add(btnRemove);
			Controls.Add(btnAdd);
			Controls.Add(ceColor);
			Controls.Add(pePosition);
			Controls.Add(gpeMain);
			Name = "ThemeColorBlendEditor";
			Size = new Size(300, 115);
			ResumeLayout(false);
		}

		#endregion

	}
}
