/*
 * Builds a modal dialog at run time for editing the values of a document's tags. EditTags stores
 * the document and calls BuildForm. BuildForm adds one row for each tag that is marked for the
 * dialog and has input parameters. A row holds an optional right-aligned label and an input
 * control made by those parameters, and the form then shrinks to fit the rows. A value is checked
 * when its control loses focus, which only recolors the label, and again on OK, which writes
 * control values back to tags only once all of them pass.
 */
using C1.FenleVel.Localization;
using C1.C1Pdf;
using C1.Win.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel.Forms
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class TagsInputForm : TagsInputFormBase
	{
		/// <summary>
		/// Ties a tag to its input parameters and to the label and control made for it in
		/// BuildForm; Label stays null when the parameters hide it.
		/// </summary>
		private class TagInfo
		{
			public Control Control;
			public Label Label;
			public Tag Tag;
			public TagInputParams InputParams;
			public int LabelWidth;
			
			public TagInfo(Tag tag, TagInputParams inputParams)
			{
				this.Tag = tag;
				this.InputParams = inputParams;
			}

			/// <summary>
			/// Creates the editor control no wider than maxWidth and loads the tag's current value
			/// into it.
			/// </summary>
			public Control CreateControl(int maxWidth)
			{
				TagInputParams inputParams = Tag.GetInputParams();
				this.Control = inputParams.CreateControl(Tag, maxWidth);
				inputParams.TagValueToControl(this.Control, this.Tag);
				return this.Control;
			}
		}

		private const int c_TopOffset = 4;
		private const int c_LeftOffset = 4;
		private const int c_RightOffset = 4;
		private const int c_HorizontalSpace = 4;
		private const int c_VerticalSpace = 4;

		private C1PrintDocument _document;
		private List<TagInfo> _tags;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlParams;
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnOk;

		public TagsInputForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(TagsInputForm));
		}
		
		/// <summary>
		/// Finds the row whose control lost focus and colors its label red if the value fails the
		/// check. Without a label, the control's own text color changes. The error text is not
		/// shown here.
		/// </summary>
		private void ControlLeave(object sender, EventArgs e)
		{
			foreach (TagInfo tagInfo in _tags)
			{
				if (tagInfo.Control == sender)
				{
					Control label = (tagInfo.Label == null) ? tagInfo.Control : tagInfo.Label;
					string errorString = string.Empty;
					if (tagInfo.InputParams.CheckValue(tagInfo.Control, tagInfo.Tag, ref errorString))
					{
						label.ForeColor = SystemColors.ControlText;
					}
					else
					{
						label.ForeColor = Color.Red;
					}
					break;
				}
			}
		}

		private void BuildForm()
		{
			Rectangle rb = Screen.PrimaryScreen.WorkingArea;
			// Starts at two thirds of the primary screen's working area, centered; 1920 by 1040
			// gives 1280 by 693. The height shrinks at the end to fit the rows.
			int width = rb.Width * 2 / 3;
			int realheight = rb.Height * 2 / 3;
			int height = realheight;
			SetBounds(rb.X + (rb.Width - width) / 2, rb.Y + (rb.Height - height) / 2, width, height);

			_tags = new List<TagInfo>();
			foreach (Tag tag in _document.Tags)
			{
				if (tag.ShowInDialog)
				{
					TagInputParams inputParams = tag.GetInputParams();
					if (inputParams != null)
					{
						_tags.Add(new TagInfo(tag, inputParams));
					}
				}
			}

			int labelWidth = 0;
			int labelHeight = 0;
			// A temporary auto-sized label on the form measures each label text to find the
			// widest. Its two-line text gives the height used for labels that must wrap.
			using (Label tagLabel = new Label())
			{
				tagLabel.UseCompatibleTextRendering = true;
				tagLabel.TextAlign = ContentAlignment.MiddleRight;
				tagLabel.AutoSize = true;
				tagLabel.Parent = this;
				foreach (TagInfo tagInfo in _tags)
				{
					if (tagInfo.InputParams.IsShowLabel())
					{
						tagLabel.Text = tagInfo.Tag.LabelText;
						tagInfo.LabelWidth = tagLabel.Width;
						labelWidth = Math.Max(labelWidth, tagInfo.LabelWidth);
					}
				}
				tagLabel.Text = "1\r\n2";
				labelHeight = tagLabel.Height;
				tagLabel.Parent = null;
			}

			int top = c_TopOffset;
			
			// The label column is capped at a third of the panel width; longer labels are cut to
			// that width and given two-line height.
			labelWidth = Math.Min(labelWidth, pnlParams.ClientSize.Width / 3);
			
			foreach (TagInfo tagInfo in _tags)
			{
				int left;
				Label label;
				if (tagInfo.InputParams.IsShowLabel())
				{
					label = new Label();
					label.Left = c_LeftOffset;
					label.Top = top;
					label.UseCompatibleTextRendering = true;
					label.AutoSize = true;
					label.TextAlign = ContentAlignment.MiddleRight;
					label.Text = tagInfo.Tag.LabelText;
					label.Parent = pnlParams;
					int w = label.Width;
					label.AutoSize = false;
					label.Width = labelWidth;
					if (w > labelWidth)
					{
						label.Height = labelHeight;
					}
					left = label.Right + c_HorizontalSpace;
				}
				else
				{
					label = null;
					left = labelWidth + c_HorizontalSpace;
				}
				tagInfo.Label = label;

				// The control gets the width left after the label column, the margins and room for
				// a vertical scroll bar, so it still fits when the panel scrolls.
				int maxControlWidth = pnlParams.ClientSize.Width - left - c_RightOffset -
					c_LeftOffset - SystemInformation.VerticalScrollBarWidth;

				Control control = tagInfo.CreateControl(maxControlWidth);
				control.Top = top;
				control.Left = left;
				control.Leave += new EventHandler(ControlLeave);
				if (label != null)
				{
					// Each row is as tall as its taller part. A taller control stretches the
					// label, whose text stays centered; a shorter control is centered vertically
					// beside the label.
					if (control.Height >= label.Height)
					{
						label.Height = control.Height;
						top += control.Height;
					}
					else
					{
						control.Top += (label.Height - control.Height) / 2;
						top += label.Height;
					}
				}
				else
				{
					top += control.Height;
				}
				control.Parent = pnlParams;
				
				top += c_VerticalSpace;
			}

			// The rows plus the button panel give the client height; adding Height minus
			// ClientSize.Height turns that into the outer form height. The result never exceeds
			// the initial two thirds of the screen, and the panel scrolls beyond that.
			realheight = Math.Min(realheight, top + pnlBottom.Height + this.Height - ClientSize.Height);

			SetBounds(rb.X + (rb.Width - width) / 2, rb.Y + (rb.Height - realheight) / 2, width, realheight);
		}

		public override bool EditTags(C1PrintDocument document)
		{
			_document = document;
			BuildForm();
			if (_tags.Count > 0)
				ActiveControl = _tags[0].Control;
			return ShowDialog() == DialogResult.OK;
		}

		[Browsable(false)]
		public C1PrintDocument Document
		{
			get
			{
				return _document;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Every value is checked before any is written. On a failure no tag changes, the
			// dialog stays open, and focus moves to the failing control.
			foreach (TagInfo tagInfo in _tags)
			{
				string errorString = string.Empty;
				if (!tagInfo.InputParams.CheckValue(tagInfo.Control, tagInfo.Tag, ref errorString))
				{
					MessageBox.Show(errorString, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					ActiveControl = tagInfo.Control;
					return;
				}
			}
			foreach (TagInfo tagInfo in _tags)
			{
				tagInfo.InputParams.ControlValueToTag(tagInfo.Control, tagInfo.Tag);
			}
			// Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.pnlParams = new System.Windows.Forms.Panel();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnOk);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 335);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(592, 38);
			this.pnlBottom.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(505, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(424, 8);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// pnlParams
			// 
			this.pnlParams.AutoScroll = true;
			this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlParams.Location = new System.Drawing.Point(0, 0);
			this.pnlParams.Name = "pnlParams";
			this.pnlParams.Size = new System.Drawing.Size(592, 335);
			this.pnlParams.TabIndex = 1;
			// 
			// TagsInputForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.pnlParams);
			this.Controls.Add(this.pnlBottom);
			this.Name = "TagsInputForm";
			this.Text = "Tags";
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
