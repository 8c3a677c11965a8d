/*
 * Holds one read-only static date in a class with an internal constructor.
 */
using System;
using SmartAssembly.Attributes;

[DoNotObfuscateType]
[DoNotPruneType]
class Beta 
{
  internal Beta() { }

  static readonly DateTime _expirationDate = new DateTime(2011, 12, 15);
}
