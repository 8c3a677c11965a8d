/*
 * An attribute with no members, allowed once per class and inherited.
 */
using System;

namespace C1.LiveLinq.LiveViews.Xml
{
  [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
  internal sealed class ProvidesNodeChangesAttribute : Attribute
  {
  }
}
