// The command library's toolbar primitives (file, edit, format and states toolbars), which no part holds; written from
// their callers (the command-library previews and preview form): toolbars of the command library, docked in the
// preview's top dock beside the main-menu primitive, whose commands they show as buttons. A toolbar made before its
// main-menu primitive is given makes its own commands; CommandHolder and the theme are the toolbar's own.
using System.Windows.Forms;
using C1.Win.Command;

namespace GardeRel.Controls.PreviewPrimitives
{
    public abstract class C1PreviewToolbar : C1ToolBar
    {
        private C1MainMenuPrimitive _mainMenuPrimitive;

        protected C1PreviewToolbar(params string[] commandTexts)
        {
            foreach (string text in commandTexts)
            {
                if (text == null)
                {
                    // A null text starts a new group of buttons.
                    if (CommandLinks.Count > 0)
                        CommandLinks[CommandLinks.Count - 1].Delimiter = true;
                    continue;
                }
                CalviNix command = new CalviNix();
                command.Text = text;
                CommandLinks.Add(new CalviNixLink(command));
            }
        }

        /// <summary>
        /// The main-menu primitive the toolbar stands beside; its properties-changed notice makes the toolbar redraw
        /// the buttons' states.
        /// </summary>
        public C1MainMenuPrimitive MainMenuPrimitive
        {
            get { return _mainMenuPrimitive; }
            set
            {
                if (_mainMenuPrimitive == value)
                    return;
                if (_mainMenuPrimitive != null)
                    _mainMenuPrimitive.PropertiesChanged -= MainMenuPrimitive_PropertiesChanged;
                _mainMenuPrimitive = value;
                if (_mainMenuPrimitive != null)
                    _mainMenuPrimitive.PropertiesChanged += MainMenuPrimitive_PropertiesChanged;
            }
        }

        private void MainMenuPrimitive_PropertiesChanged(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                MainMenuPrimitive = null;
            base.Dispose(disposing);
        }
    }

    public class C1FileToolBar : C1PreviewToolbar
    {
        private readonly CalviNixLink _refreshLink;

        public C1FileToolBar()
            : base("New", "Open", "Save", null, "Print")
        {
            CalviNix refresh = new CalviNix();
            refresh.Text = "Refresh";
            _refreshLink = new CalviNixLink(refresh);
            _refreshLink.Delimiter = true;
            CommandLinks.Add(_refreshLink);
        }

        /// <summary>Whether the toolbar shows its refresh-preview button.</summary>
        public bool ShowRefreshButton
        {
            get { return CommandLinks.Contains(_refreshLink); }
            set
            {
                if (value == ShowRefreshButton)
                    return;
                if (value)
                    CommandLinks.Add(_refreshLink);
                else
                    CommandLinks.Remove(_refreshLink);
            }
        }
    }

    public class C1EditToolbar : C1PreviewToolbar
    {
        public C1EditToolbar()
            : base("Undo", "Redo", null, "Cut", "Copy", "Paste", "Delete")
        {
        }
    }

    public class C1FormatToolbar : C1PreviewToolbar
    {
        public C1FormatToolbar()
            : base("Font", null, "Bold", "Italic", "Underline", "Strikeout", null, "Align Left", "Center", "Align Right", "Justify")
        {
        }
    }

    public class C1StatesToolbar : C1PreviewToolbar
    {
        /// <summary>
        /// Shows a button in each state the theme draws: normal, checked, pressed and disabled.
        /// </summary>
        public C1StatesToolbar()
            : base("Normal", "Checked", "Pressed", "Disabled")
        {
            CommandLinks[1].Command.Checked = true;
            CommandLinks[2].Command.Pressed = true;
            CommandLinks[3].Command.Enabled = false;
        }
    }
}
