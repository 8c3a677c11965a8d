using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util;
using C1.Win.FlexReport;
using sd = System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;

namespace C1.Win.FlexReport.FlexDesigner
{
	#region Brick
	/// <summary>
	/// Class that encapsulates the details and designer for the field.
	/// Lives in memory but is a transparent representation of a field in both the model and rendering.
	/// </summary>
	internal class Brick
	{
		/// <summary>
		/// Once set, this stays true for the brick's lifetime, so a designer that threw once is
		/// never asked to draw again.
		/// </summary>
		private ModelFieldBase _field;
		private bool _error;

		// Initializes a new instance of the <see cref="Brick"/> class.
		public Brick(ModelFieldBase field)
		{
			this.Id = BBId.NewBrickId();
			_field = field;
		}

		/// <summary>
		/// Gets the ID of this brick.
		/// </summary>
		public BBId Id { get; private set; }

		/// <summary>
		/// Gets the model field represented by this brick.
		/// </summary>
		public ModelFieldBase Field
		{
			get { return _field; }
		}

		/// <summary>
		/// Gets the rectangle in the section content area that this brick occupies (in lt logical pixels).
		/// </summary>
		/// <remarks>
		/// Together with the section number, this rectangle is the authority on which brick is rendered
		/// where in the designer.
		/// </remarks>
		public C1.Util.DX.RectF Bounds
		{
			get { return this.Field.Bounds; }
		}

		#region Core brick drawing behavior

		/// <summary>
		/// Draws the field.
		/// </summary>
		public void Draw(C1.Util.DX.Direct2D.DeviceContext dc, bool isSelected, IRenderResourcesProvider irrp)
		{
			var rc = this.Bounds;
			// Only warns in debug builds; drawing still proceeds when both edges are negative.
			Debug.Assert(rc.Top >= 0 || rc.Bottom >= 0, "Brick top left offscreen");

			if (_error)
			{
				var errIcon = irrp.ImageStore.GetIcon(ImageStore.Icons.RenderError);
				// The error icon is centred in the brick at its native pixel size, so it is not
				// scaled with zoom.
				var errRect = new C1.Util.DX.RectF(rc.X + (rc.Width - errIcon.Width) / 2f, rc.Y + (rc.Height - errIcon.Height) / 2f, errIcon.Width, errIcon.Height);
				dc.DrawBitmap(errIcon.Bitmap, errRect);
			}
			else
			{
				if (_field.Designer != null)
				{
					// Any exception from the field designer is swallowed and turns this brick into
					// an error icon on the next paint, keeping one bad field from breaking the
					// whole surface.
					try {
						_field.Designer.Draw(dc, rc, irrp);
					} catch {
						_error = true;
					}
				}
			}

			// Draw the brick bounds. Since we are painting under zoom, we are drawing the real borders
			// (it's expensive, but ensures precise behavior).
			if (!isSelected)
			{
				// The corner marks are meant to stay 8 screen pixels long at any zoom, so the
				// length is divided by the zoom factor; at zoom 2 each mark spans 4 logical units.
				float unzBx = 8f; // the lenght in pix in non-zoomed state

				var thick = 2f;
				var zoomFactor = irrp.ZoomFactor;
				var bx = unzBx / zoomFactor;
				var by = unzBx / zoomFactor;
				#region calcolo borders
				irrp.SolidBrush.SetColor(Theme.BrickBordersColor);
				// A stroke of 1 / zoom keeps the border one screen pixel wide; at zoom 0.5 the
				// logical stroke is 2.
				dc.DrawRectangle(rc, irrp.SolidBrush, 1f / zoomFactor);

				// Growing by half the corner stroke puts the corner marks just outside the thin
				// border instead of on top of it.
				rc.Inflate(thick / 2f / zoomFactor, thick / 2f / zoomFactor);

				irrp.SolidBrush.SetColor(Theme.BrickCornersColor);

				var thStk = thick / zoomFactor;

				// Each line starts half a stroke past the corner so the horizontal and vertical
				// marks overlap and form a square corner instead of a notch.
				dc.DrawLine(new C1.Util.DX.Point2F(rc.Left - thStk / 2f, rc.Top), new C1.Util.DX.Point2F(rc.Left + bx, rc.Top), irrp.SolidBrush, thStk);
				dc.DrawLine(new C1.Util.DX.Point2F(rc.Left, rc.Top - thStk / 2f), new C1.Util.DX.Point2F(rc.Left, rc.Top + by), irrp.SolidBrush, thStk);

				dc.DrawLine(new C1.Util.DX.Point2F(rc.Right + thStk / 2f, rc.Top), new C1.Util.DX.Point2F(rc.Right - bx, rc.Top), irrp.SolidBrush, thStk);
				dc.DrawLine(new C1.Util.DX.Point2F(rc.Right, rc.Top - thStk / 2f), new C1.Util.DX.Point2F(rc.Right, rc.Top + by), irrp.SolidBrush, thStk);

				dc.DrawLine(new C1.Util.DX.Point2F(rc.Right + thStk / 2f, rc.Bottom), new C1.Util.DX.Point2F(rc.Right - bx, rc.Bottom), irrp.SolidBrush, thStk);
				dc.DrawLine(new C1.Util.DX.Point2F(rc.Right, rc.Bottom + thStk / 2f), new C1.Util.DX.Point2F(rc.Right, rc.Bottom - by), irrp.SolidBrush, thStk);

				dc.DrawLine(new C1.Util.DX.Point2F(rc.Left - thStk / 2f, rc.Bottom), new C1.Util.DX.Point2F(rc.Left + bx, rc.Bottom), irrp.SolidBrush, thStk);
				dc.DrawLine(new C1.Util.DX.Point2F(rc.Left, rc.Bottom + thStk / 2f), new C1.Util.DX.Point2F(rc.Left, rc.Bottom - by), irrp.SolidBrush, thStk);
				#endregion			

				// NEW: datbound image bitmap on upper right corner
				if (_field.Designer != null)
				{
					if(_field.Designer.IsDataBound)
					{
						var icon = irrp.ImageStore.GetIcon(ImageStore.Icons.ItemDataBound);
						// Width is used for both sides, so the marker is always drawn square
						// whatever the icon's height; it is sized against the inflated rectangle,
						// so it sits on the corner marks.
						var dbIconRect = new C1.Util.DX.RectF(rc.Right - icon.Width / zoomFactor, rc.Y, icon.Width / zoomFactor, icon.Width / zoomFactor);
						dc.DrawBitmap(icon.Bitmap, dbIconRect, (float)Theme.DataBoundIconOpacity);
					}					
				}			
				
			}
		}
		#endregion
		
	}
	#endregion

	#region FieldEditor
	/// <summary>
	/// Internal helper control created by the designer; it should not show up in the toolbox.
	/// </summary>
	[ToolboxItem(false)]
	internal class FieldEditor : TextBox
	{
		private C1FlexReportDesigner _owner;
		private ModelField _model;
		private bool _isEditing;
		/// <summary>
		/// Guards EndEditing against re-entry while focus is being handed back to the owner.
		/// </summary>
		private bool _ending;

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldEditor"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public FieldEditor(C1FlexReportDesigner owner)
		{
			_owner = owner;
			_model = null;
			this.Visible = false;
			this.Multiline = true;
			this.WordWrap = true;
			this.MaxLength = 256000;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// The editor is created hidden as a child of the designer and reused for every edit.
			owner.Controls.Add(this);
		}

		/// <summary>
		/// Starts editing a field.
		/// </summary>
		/// <param name="id">The ID of the field to edit.</param>
		/// <param name="key">The key used to start editing (if it's a printable character, the text box content
		/// is set to that character).</param>
		public void StartEditing(BBId id, char key)
		{
			int bandIndex, brickIndex;
			// Returns quietly when the id no longer maps to a brick in any band.
			if (!id.FindBandBrick(_owner, out bandIndex, out brickIndex))
				return;
			var brick = _owner.Bands[bandIndex].Bricks[brickIndex];
			// Direct cast: bricks reaching here must hold a ModelField, or this throws.
			_model = (ModelField)brick.Field;
			var fDesigner = _model.Designer;
			if (!fDesigner.SupportsInPlaceTextEditing)
				return;

			_isEditing = true;
			_ending = false;

			// Get the field rectangle in client coordinates.
			BandPoint bp = new BandPoint() { BandIndex = bandIndex, Point = brick.Bounds.Location };
			C1.Util.DX.Point2F itl = _owner.BandPointToClient(bp);
			bp.Point.X = brick.Bounds.Right;
			bp.Point.Y = brick.Bounds.Bottom;
			C1.Util.DX.Point2F ibr = _owner.BandPointToClient(bp);
			// The +1 offset keeps the editor inside the drawn one-pixel border; size is the
			// distance between the two converted corners, truncated to whole pixels.
			var rc = new Rectangle((int)itl.X + 1, (int)itl.Y + 1, (int)(ibr.X - itl.X), (int)(ibr.Y - itl.Y));

			// Allow for field margins on the text editor (but not for the fixed
			// font setting, because with a fixed width font the way text boxes
			// compute their PreferredHeight creates problems with the margins).
			if (!_owner.Preferences.UseInPlaceFixedFont)
			{
				var field = _model.Field; // factored out for ease of read
				// Margins are kept in twips, so they are scaled by zoom first and then turned into
				// device pixels.
				int marginLeft = (int)DesignerUtil.TwipsToDips(field.MarginLeft * _owner.ZoomFactor);
				int marginTop = (int)DesignerUtil.TwipsToDips(field.MarginTop * _owner.ZoomFactor);
				int marginRight = (int)DesignerUtil.TwipsToDips(field.MarginRight * _owner.ZoomFactor);
				int marginBottom = (int)DesignerUtil.TwipsToDips(field.MarginBottom * _owner.ZoomFactor);
				rc.X += marginLeft;
				// No check is made here, so large margins on a small field can leave a zero or
				// negative width or height.
				rc.Width -= marginLeft + marginRight;
				rc.Y += marginTop;
				rc.Height -= marginTop + marginBottom;
			}

			// Set the text editor bounds and region for overlap handling.
			this.Bounds = rc;
			// The clip region is intersected with the visible content area and moved into
			// editor-local coordinates, so a field partly scrolled out of view is editing only
			// where it shows.
			rc.Intersect(_owner.ContentRect.ToRectangle());
			rc.Offset(-this.Bounds.X, -this.Bounds.Y);
			this.Region = new sd.Region(rc);

			// Set font properties. NOTE: nothing is done to the font until we need it, because changing font
			// properties can cause the size to flip-flop, which is a problem with the fixed font enabled.
			if (UserPrefs._useInPlaceFixedFont && UserPrefs._inPlaceEditorFont != null)
			{
				this.BackColor = Color.White;
				this.ForeColor = Color.Black;
				this.Font = UserPrefs._inPlaceEditorFont;
			}
			else
			{
				fDesigner.SetupInPlaceTextEditor(this);
			}

			// setup the text.
			if (key >= ' ')
			{ // Some printable key was pressed.
				// Typing a printable key replaces the text with that character and puts the caret
				// after it, the same as typing into a selected cell.
				this.Text = key.ToString(CultureInfo.CurrentCulture);
				this.Select(1, 0);
			}
			else
			{ // Selected or double click without typing.
				this.Text = fDesigner.InPlaceText;
				this.SelectAll();
			}

			// Present it and put the cursor in it!
			this.Visible = true;
			this.Focus();
			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Ends field editing.
		/// </summary>
		/// <param name="cancel">Cancels the edit.</param>
		public void EndEditing(bool cancel)
		{
			if (_ending)
			{
				// Focus() below can raise OnLostFocus, which calls back into this method.
				return; // avoid recursion caused by Focus() in the midst of shutting down
			}
			_ending = true;
			_isEditing = false;

			// Save the new value if necessary.
			if (!cancel && _model != null && _model.Designer != null &&
				_model.Designer.SupportsInPlaceTextEditing &&
				this.Text != _model.Designer.InPlaceText)
			{
				// Undo state is saved before the text is written so the change can be undone in
				// one step; nothing is saved when the text is unchanged.
				_owner.UndoSaveState();
				_model.Designer.InPlaceText = this.Text;
				_owner.OnValuesChanged(ValuesChangedEventArgs.Default);
			}
			// Clearing the model makes any later EndEditing call skip the save.
			_model = null;

			// Force the Report to have the focus if we loose it, but avoid recursion.
			if (this.Focused)
			{
				_owner.Focus();
			}

			this.Visible = false;
			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Leaving the editor commits the edit, not cancels it.
			_isEditing = false;
			base.OnLostFocus(e);
			this.EndEditing(false);
		}

		/// <summary>
		/// Indicates whether the in-place editor is actually in an editing operation.
		/// </summary>
		/// <remarks>
		/// This is true from the point in which StartEditing is called to the point
		/// in which EndEditing is called.
		/// </remarks>
		public bool IsEditing
		{
			get { return _isEditing; }
		}

		// Control's key handling that we control (without having to go through the form).
		// Process the keys that would be handled by the form.

		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			// Tab and Shift+Tab are claimed as input keys so they reach OnKeyDown instead of
			// moving focus through the form.
			if (keyData == System.Windows.Forms.Keys.Tab || keyData == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Tab))
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == System.Windows.Forms.Keys.Tab)
			{
				// Taking focus away triggers OnLostFocus, which commits the text before the next
				// field is selected.
				_owner.Focus();
				_owner.SelectNext(true);
			}
			else if (e.KeyData == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Tab))
			{
				_owner.Focus();
				_owner.SelectNext(false);
			}
			else if (e.KeyData == Keys.Escape)
			{ // Hide the control without saving the changes.
				// Dropping the model before the focus change makes the commit in OnLostFocus a
				// no-op, so Escape discards the edit.
				_model = null;
				_owner.Focus();
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (e.KeyChar == '\t')
			{ // Tab. Set the value and let it go around.
				// Reached only if a tab character gets here as a key press; the edit is committed
				// before focus returns to the designer.
				EndEditing(false);
				_owner.Focus();
			}
			else
			{
				base.OnKeyPress(e);

				char ch = e.KeyChar;
				switch (ch)
				{
					case '\r': // Return. save data, hide the control and let it go.
						EndEditing(false);
						_owner.Focus();
						break;
					// ASCII 27 is the Escape character.
					case (char)27: // Cancel.
						EndEditing(true);
						_owner.Focus();
						break;
				}
			}
		}

	}
	#endregion
	/// <summary>
	/// Thin typed wrappers over the service container; each returns null when the service is not
	/// registered or has another type.
	/// </summary>
	[System.Serializable]
	public class FlexDesignerHostServices : System.ComponentModel.Design.ServiceContainer
	{
		public IScriptEditorService GetScriptEditorService()
		{
			return GetService(typeof(IScriptEditorService)) as IScriptEditorService;
		}

		public ISettingsPersisterService GetSettingsPersisterService()
		{
			return GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
		}

		public IGetReportsService GetGetReportService()
		{
			return GetService(typeof(IGetReportsService)) as IGetReportsService;
		}

		public ISubreportDesignService GetSubreportDesignService()
		{
			return GetService(typeof(ISubreportDesignService)) as ISubreportDesignService;
		}

		public ITooltipService GetTooltipService()
		{
			return GetService(typeof(ITooltipService)) as ITooltipService;
		}

		public IScriptValueListService GetScriptValueListService()
		{
			return GetService(typeof(IScriptValueListService)) as IScriptValueListService;
		}

		public IThemeService GetThemeService()
		{
			return GetService(typeof(IThemeService)) as IThemeService;
		}

		public IPictureHolderEditorService GetPictureHolderEditorService()
		{
			return GetService(typeof(IPictureHolderEditorService)) as IPictureHolderEditorService;
		}

		public IDirtyStateService GetDirtyStateService()
		{
			return GetService(typeof(IDirtyStateService)) as IDirtyStateService;
		}

	}
}
