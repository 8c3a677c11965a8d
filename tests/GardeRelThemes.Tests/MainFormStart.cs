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
