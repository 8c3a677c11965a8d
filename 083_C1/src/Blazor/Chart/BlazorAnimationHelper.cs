/*
 * Adds SVG animate children so a chart element moves from its geometry in an earlier render to its
 * new one. Elements are keyed by id in a shared dictionary. The first call for an id stores the
 * element, and later calls with that id use the stored element's attribute values as the start of
 * each animation.
 */
using C1.Blazor.Chart;
using C1.Chart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace C1.Blazor.Chart
{
	internal class BlazorAnimationHelper : AnimationHelper
	{
		Dictionary<string, XElement> adict = new Dictionary<string, XElement>();
		
		public BlazorAnimationHelper(IChart chart) : base(chart)
		{
			AnimationDuration = 400;
		}

		public void AnimateElement(string id, XElement node)
		{
			if(AnimationDict.TryGetValue(id, out var last))
				node.Add(CreateAnimation("points", last, node));
			else
				AnimationDict.Add(id, node);
		}

		public void AnimateSymbol(string id, XElement last)
		{
			if(AnimationDict.TryGetValue(id, out var donor))
			{
				if(donor.Parent != null) donor.Remove();
				// Animations are added only when the stored and new elements have the same tag. A
				// rect moves and resizes, an ellipse moves only its centre, and any other or
				// mismatched pair gets nothing.
				var lastName = donor.Name.LocalName == last.Name.LocalName ? donor.Name.LocalName : null;
				if(lastName == "rect")
				{
					last.Add(CreateAnimation("x", donor, last));
					last.Add(CreateAnimation("width", donor, last));
					last.Add(CreateAnimation("y", donor, last));
					last.Add(CreateAnimation("height", donor, last));
				}
				else if(lastName == "ellipse")
				{
					last.Add(CreateAnimation("cx", donor, last));
					last.Add(CreateAnimation("cy", donor, last));
				}
			}
			else
			{
				var currName = last.Name.LocalName;
				if(currName == "rect" || currName == "ellipse")
					AnimationDict.Add(id, last);
			}
		}

		public XElement CreateAnimation(string name, XElement e1, XElement e2)
		{
			var animation = new XElement("animate");
			animation.SetAttributeValue("attributeName", name);
			// Both elements must carry the attribute, because XElement.Attribute returns null when
			// it is missing and reading Value would then throw.
			animation.SetAttributeValue("from", e1.Attribute(name).Value);
			animation.SetAttributeValue("to", e2.Attribute(name).Value);
			animation.SetAttributeValue("dur", $"{AnimationDuration}ms");
			return animation;
		}

		public int AnimationDuration { get; set; }
		public Dictionary<string, XElement> AnimationDict { get { return adict; } }
	}
}
