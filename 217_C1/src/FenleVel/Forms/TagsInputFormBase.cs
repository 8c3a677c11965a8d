/*
 * Base for the tag-editing dialog. DoEditTags creates the dialog class configured on the document,
 * or TagsInputForm when none is set. It then runs EditTags and disposes the form even if EditTags
 * throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel.Forms
{
	public class TagsInputFormBase : BaseForm
	{
		private System.ComponentModel.IContainer components = null;

		public TagsInputFormBase()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		public virtual bool EditTags(C1PrintDocument document)
		{
			// The base form edits nothing and reports that no change was confirmed.
			return false;
		}

		public static bool DoEditTags(C1PrintDocument document)
		{
			TagsInputFormBase f = null;
			try
			{
				if (document.TagsInputDialogClass == null)
				{
					f = new TagsInputForm();
				}
				else
				{
					// The configured type needs a public parameterless constructor and must derive
					// from TagsInputFormBase; otherwise creation or the cast throws.
					f = (TagsInputFormBase)Activator.CreateInstance(document.TagsInputDialogClass);
				}
				return f.EditTags(document);
			}
			finally
			{
				if (f != null)
				{
					f.Dispose();
				}
			}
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
			this.SuspendLayout();
			// 
			// TagsInputFormBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TagsInputFormBase";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "TagsInputFormBase";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
