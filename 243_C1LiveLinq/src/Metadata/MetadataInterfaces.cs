/*
 * Declares metadata contracts: an on-demand property collection delegate, and providers of an
 * element type or of a lambda form. It also declares property descriptors that report whether they
 * are public and create change listeners.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.LiveLinq.Listeners;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Metadata
{
	internal delegate PropertyDescriptorCollection CustomPropertyCollectionSource();

	[DoNotObfuscateType]
	internal interface IElementTypeProvider
	{
		Type ElementType { get; }
	}

	/// <summary>
	/// The DataRow column descriptors implement this to expose their column access as a lambda.
	/// </summary>
	internal interface IExpressionProvider
	{
		LambdaExpression AsExpression();
	}

	internal interface IPropertyDescriptor
	{
		bool IsPublic { get; }
		PropertyChangeListener<object> CreateListener();
	}
}
