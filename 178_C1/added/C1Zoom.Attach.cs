// Handlers C1Zoom and C1ZoomCommandProvider subscribe and no part holds, written from their callers.
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public partial class C1Zoom
    {
        /// <summary>
        /// Once the target form has loaded (or at once when it is already open), its contents are put in
        /// the zoom host and its control bars and full-screen handling are attached.
        /// </summary>
        private void _form_Load(object sender, EventArgs e)
        {
            if (_form == null)
                return;
            _coreImp.AttachContent(_form);
            _controlBars.AttachForm(_form);
            _fullScreenZoom.SetForm(_form);
        }
    }

    public partial class C1ZoomCommandProvider
    {
        /// <summary>A linked button's click runs the zoom command set for it, when the bar's owner form has a zoom.</summary>
        private void OnExecute(object sender, EventArgs e)
        {
            IButtonControl button = sender as IButtonControl;
            ZoomCommands command;
            if (button != null && OwnerGcZoom != null && _dicControlCommandConnection.TryGetValue(button, out command))
                OnExecute(command);
        }
    }
}
