/*
 * Designer for C1PrintPreviewDialog that puts the dialog's PrintPreviewControl into the nested
 * container so it is sited and gets its own designer. It also attaches an About action list and
 * removes a fixed set of Form properties from the grid. The dialog's Document property is routed
 * through the nested control's designer, so both designers read and write the same document.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;


namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Designer for C1PrintPreviedDialog.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class C1PrintPreviewDialogDesigner : ComponentDesigner
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// add child components:
			INestedContainer cc = GetService(typeof(INestedContainer)) as INestedContainer;
			// Without a nested container the child control is not registered here, and Document
			// then takes the fallback path to the control itself.
			if (cc != null)
				cc.Add(PrintPreviewDialog.PrintPreviewControl, "PrintPreviewControl");

			DesignerActionService actionService = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (actionService != null)
				actionService.Add(component, DesignerUtil.MakeAboutActionList(component, component));
		}

		private C1PrintPreviewDialog PrintPreviewDialog
		{
			get
			{
				return this.Component as C1PrintPreviewDialog;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void InitializeExistingComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeExistingComponent(defaultValues);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);

			// These Form properties are dropped from the property grid entirely.
			props.Remove("AcceptButton");
			props.Remove("AccessibleDescription");
			props.Remove("AccessibleName");
			props.Remove("AccessibleRole");
			props.Remove("AllowDrop");
			props.Remove("Anchor");
			props.Remove("AutoScroll");
			props.Remove("AutoScrollMargin");
			props.Remove("AutoScrollMinSize");
			props.Remove("AutoSize");
			props.Remove("AutoSizeMode");
			props.Remove("AutoValidate");
			props.Remove("BackgroundImage");
			props.Remove("BackgroundImageLayout");
			props.Remove("CancelButton");
			props.Remove("CausesValidation");
			props.Remove("ContextMenuStrip");
			props.Remove("Cursor");
			props.Remove("Dock");
			props.Remove("Enabled");
			props.Remove("Font");
			props.Remove("ForeColor");
			props.Remove("IsMdiContainer");
			props.Remove("MainMenuStrip");
			props.Remove("UseWaitCursor");
			props.Remove("Visible");

			Attribute[] attrs = new Attribute[]
			{
			};
			// Re-creating Document against this designer's type makes the grid use the Document
			// property below.
			PropertyDescriptor p = (PropertyDescriptor)props["Document"];
			props["Document"] = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Document
		{
			get
			{
				// A missing host or control designer makes this chain throw, and the catch reads
				// the control's own Document instead; the setter follows the same fallback.
				try
				{
					return ((GetService(typeof(IDesignerHost)) as IDesignerHost).GetDesigner(PrintPreviewDialog.PrintPreviewControl) as C1PrintPreviewControlDesigner).Document;
				}
				catch
				{
					return PrintPreviewDialog.PrintPreviewControl.Document;
				}

			}
			set
			{
				try
				{
					((GetService(typeof(IDesignerHost)) as IDesignerHost).GetDesigner(PrintPreviewDialog.PrintPreviewControl) as C1PrintPreviewControlDesigner).Document = value;
				}
				catch
				{
					PrintPreviewDialog.PrintPreviewControl.Document = value;
				}
			}
		}
	}
}
