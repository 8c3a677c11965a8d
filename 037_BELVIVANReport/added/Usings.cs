// 037's files name the obfuscator's DoNotObfuscate attribute (SmartAssembly.Attributes) where their using directives
// do not import it (FontHolder, PictureHolder: the WPF edition had it in sight through another namespace); an alias
// takes precedence over imported namespaces, so files that import SmartAssembly.Attributes see the same class.
global using DoNotObfuscateAttribute = SmartAssembly.Attributes.DoNotObfuscateAttribute;
