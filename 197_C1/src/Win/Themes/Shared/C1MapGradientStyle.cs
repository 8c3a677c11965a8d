/*
 * Internal gradient style choices whose members each have the same name and numeric value as the
 * public GradientStyle enum, so a cast between them maps every member to its namesake.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
  internal enum C1MapGradientStyle
{
    None = 0x00000000,         
    Horizontal = 0x00000001,   
    HorizontalCenter = 0x00000002,   
    Vertical = 0x00000003,     
    VerticalCenter = 0x00000004,     
    Diagonal = 0x00000005,    
    DiagonalCenter = 0x00000006,    
    DiagonalBack = 0x00000007,    
    DiagonalBackCenter = 0x00000008,    
    Radial = 0x00000009,    
    FromCenter = 0x0000000a,    
};
}
