using SmartAssembly.Attributes;

[assembly: DoNotObfuscate]
