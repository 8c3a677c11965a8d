/*
 * Wraps another UITypeEditor for chart collections: it delegates the edit style and the editing to
 * the wrapped editor. Around the edit it sets the value's IChartEditingNotify.OnEditing to true,
 * then back to false. Subclasses add a change notification after the edit.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// Chart collections editor.
	/// </summary>
	class ChartCollectionEditor : UITypeEditor
	{
		readonly UITypeEditor _baseEditor;

		public ChartCollectionEditor(UITypeEditor baseEditor)
		{
			_baseEditor = baseEditor;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return _baseEditor.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IChartEditingNotify iceNotify = value as IChartEditingNotify;
			iceNotify.OnEditing = true;
			object result = _baseEditor.EditValue(context, provider, value);
			iceNotify.OnEditing = false;
			return result;
		}
	}
}
