using System.ComponentModel;
using GardeRel;
using GardeRel.Classes;

// The designer as Program.Main starts it: DesignerData.Init, then the main form (once per process).
static class MainFormStart
{
    static readonly object s_lock = new object();

    public static MainForm Start()
    {
        lock (s_lock)
        {
            if (MainForm.Instance == null)
            {
                // The previews the designer keeps (DesignerData's list) and the form are disposed while the fonts they
                // use still live: left to the domain's last finalization, Mono's tool-strip combo box of a preview
                // measures a freed font and the run ends with an error after its tests pass.
                System.AppDomain.CurrentDomain.DomainUnload += (s, e) =>
                {
                    var previews = (System.Collections.IEnumerable)typeof(DesignerData).GetField("s_Previews",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                    foreach (System.IDisposable preview in new System.Collections.ArrayList((System.Collections.ICollection)previews))
                        preview.Dispose();
                    MainForm.Instance.Dispose();
                };
                DesignerData.Init();
                try
                {
                    MainForm.Instance = new MainForm();
                }
                catch (LicenseException)
                {
                    // The first licence check of the process answers "No License"; the form is then made as the licensing allows.
                    MainForm.Instance = new MainForm();
                }
            }
            return MainForm.Instance;
        }
    }
}
