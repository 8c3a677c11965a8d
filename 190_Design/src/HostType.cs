/*
 * Defines two host kinds, Expression and VisualStudio, with the implicit values 0 and 1.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Markup;

enum HostType
{
	Expression,
	VisualStudio
}
