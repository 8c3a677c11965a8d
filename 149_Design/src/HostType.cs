/// <summary>
/// Names the two design hosts: Expression and Visual Studio.
/// </summary>
enum HostType
{
   Expression,
   VisualStudio
}
