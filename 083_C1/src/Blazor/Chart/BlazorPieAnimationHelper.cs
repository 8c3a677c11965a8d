/*
 * Morphs pie slices between renders. The first SVG path seen for an id is stored, and each later
 * slice with that id gets an animate child that moves its d attribute from the stored path to the
 * new one over AnimationDuration milliseconds, 400 by default.
 */
using C1.Blazor.Chart;
using C1.Chart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace C1.Blazor.Chart
{
	internal class BlazorPieAnimationHelper : PieAnimationHelper
	{
		Dictionary<string, XElement> adict = new Dictionary<string, XElement>();

		public BlazorPieAnimationHelper(IAnimatedPieChart chart) : base(chart)
		{
			AnimationDuration = 400;
		}
		public int AnimationDuration { get; set; }
		public Dictionary<string, XElement> AnimationDict { get { return adict; } }

		public void AnimateSlice(string id, XElement last)
		{
			if(AnimationDict.TryGetValue(id, out var donor))
			{
				// The stored path is detached from its tree but stays in the dictionary, so it
				// remains the start shape for every later slice with this id.
				if(donor.Parent != null) donor.Remove();
				if(donor.Name.LocalName == "path")
					last.Add(CreateAnimation("d", donor, last));
			}
			else
			{
				if(last.Name.LocalName == "path")
					AnimationDict.Add(id, last);
			}
		}

		public XElement CreateAnimation(string name, XElement e1, XElement e2)
		{
			var animation = new XElement("animate");
			animation.SetAttributeValue("attributeName", name);
			animation.SetAttributeValue("from", e1.Attribute(name).Value);
			animation.SetAttributeValue("to", e2.Attribute(name).Value);
			animation.SetAttributeValue("dur", $"{AnimationDuration}ms");
			return animation;
		}
	}
}
