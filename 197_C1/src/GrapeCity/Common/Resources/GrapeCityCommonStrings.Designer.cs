namespace GrapeCity.Common.Resources
{
}
