/*
 * Describes the top-level rules view: options, layout and data refresh, focusable elements,
 * accessibility children, and a tooltip event raised before display.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using C1.Framework;

namespace C1.Win.RulesManager.View
{
	internal interface IRulesView : IStyledElement, IDisposable
	{
		IViewOptions Options { get; }
		void Update();
		void UpdateData();
		List<Element> GetFocusableElements();
		ArrayList GetAccChildren();
		event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
	}
}
