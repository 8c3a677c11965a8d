// ValuesStore and its helpers are shared theme utilities (122_C1Win/src/Themes/Shared/Utils).
global using C1.Win.Themes.Shared.Utils;
global using C1.Win.Themes.Shared;
