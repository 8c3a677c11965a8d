/*
 * Declares what a designer implementation must provide: settable flags for floatie form, drop-down
 * and in-place form visibility, the in-place text form, error display, and calls to show, close
 * and bracket a floatie form.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

using C1.Util.Design.Floaties;

namespace C1.Win.C1Ribbon.Design
{
	internal interface IRibbonDesigner
	{
		bool FloatieFormShown { get; set; }
		bool DropDownVisible { get; set; }
		bool InplaceFormVisible { get; set; }
		InplaceTextForm InplaceForm { get; }
		void UpdateFloatieDeactivated();
		void HideMainFloatie();
		void ShowError(Exception e);

		/// <summary>
		/// Takes the floatie, the tool strip item it belongs to and the form that hosts it.
		/// </summary>
		void ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form);
		void CloseFloatieForm();
		void BeforeShowFloatieForm();
		void AfterHideFloatieForm();
	}
}
