// The group panel's element layer names ImageScaling and Alignment of C1.Framework; the theme
// layer (C1.Win.Themes.Shared), imported beside it, has enums of the same names.
global using ImageScaling = C1.Framework.ImageScaling;
global using Alignment = C1.Framework.Alignment;
