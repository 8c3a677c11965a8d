/*
 * Shows a themeable preview of a GaldaZoPanel that holds bound, unbound and disabled input items.
 * The constructor builds the designer controls, localizes them and overrides a few designer
 * defaults. It then binds a navigator, a progress bar and a text box to one BindingList of Item
 * rows. RefreshData clears that list and refills it with 24 fixed rows; it runs at construction
 * and again whenever the navigator's reload event fires. ApplyTheme passes the current Theme on to
 * the panel after the base class has handled it.
 */
using System.Windows.Forms;
using C1.Win.GaldaZoPanel;

namespace GardeRel.Controls.PreviewControls
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class GaldaZoPanelPreview : ThemePreviewBase
    {
        public GaldaZoPanelPreview()
        {
            InitializeComponent();

            // Localization runs after InitializeComponent, so the controls whose texts it may
            // replace already exist.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(GaldaZoPanelPreview));

            inputDatePicker1.Value = System.DateTime.Now;
            // Items[0] of this combo box is a group header, so index 1 selects the first real
            // option, "Option 1".
            inputComboBox1.SelectedItem = inputComboBox1.Items[1];
            inputComboBox2.SelectedIndex = 1;
            inputNumericBox1.Value = 123456;
            // The current time replaces the fixed time of day that the designer sets.
            inputTimePicker1.Value = System.DateTime.Now.TimeOfDay;

            // The list must exist before any binding below refers to it; it stays empty until
            // RefreshData runs at the end of the constructor.
            _bl = new System.ComponentModel.BindingList<Item>();
            inputDataNavigator1.SetDataBinding(_bl, string.Empty);
            // BoundValue of the progress bar follows Item.Value, and BoundValue of the text box
            // follows Item.Name.
            inputProgressBar1.DataBindings.Add(new Binding("BoundValue", _bl, "Value", true));
            inputTextBox1.DataBindings.Add(new Binding("BoundValue", _bl, "Name", true));

            RefreshData();
        }

        public static string Caption { get { return Strings.GaldaZoPanelPreview.Caption; } }
        public static string Tooltip { get { return Strings.GaldaZoPanelPreview.Tooltip; } }

        private void inputDataNavigator1_ReloadData(object sender, System.EventArgs e)
        {
            RefreshData();
        }

        public class Item : System.ComponentModel.INotifyPropertyChanged
        {
            private string _name;
            public Item(string name, int value)
            {
                _name = name;
                Value = value;
            }

            public string Name
            {
                get { return _name; }
                set
                {
                    // PropertyChanged is raised only when the name really changes; setting the
                    // same string raises nothing, and Value raises no notification at all.
                    if (_name != value)
                    {
                        _name = value;
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Name"));
                        }
                    }
                }
            }

            public int Value { get; set; }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        private void RefreshData()
        {
            // Clearing first means a reload leaves exactly these 24 rows instead of appending
            // duplicates; ResetBindings then makes bound controls re-read the whole list.
            _bl.Clear();
            _bl.Add(new Item("Chef Anton's Cajun Seasoning", 74));
            _bl.Add(new Item("Grandma's Boysenberry Spread", 10));
            _bl.Add(new Item("Uncle Bob's Organic Dried Pears", 30));
            _bl.Add(new Item("Northwoods Cranberry Sauce", 50));
            _bl.Add(new Item("Mishi Kobe Niku", 85));
            _bl.Add(new Item("Ikura", 10));
            _bl.Add(new Item("Queso Cabrales", 90));
            _bl.Add(new Item("Queso Manchego La Pastora", 100));
            _bl.Add(new Item("Konbu", 20));
            _bl.Add(new Item("Tofu", 60));
            _bl.Add(new Item("Genen Shouyu", 40));
            _bl.Add(new Item("Pavlova", 90));
            _bl.Add(new Item("Alice Mutton", 5));
            _bl.Add(new Item("Carnarvon Tigers", 30));
            _bl.Add(new Item("Teatime Chocolate Biscuits", 100));
            _bl.Add(new Item("Sir Rodney's Marmalade", 10));
            _bl.Add(new Item("Sir Rodney's Scones", 0));
            _bl.Add(new Item("Gustaf's Knäckebröd", 60));
            _bl.Add(new Item("Tunnbröd", 40));
            _bl.Add(new Item("Guaraná Fantástica", 80));
            _bl.Add(new Item("NuNuCa Nuß-Nougat-Creme", 20));
            _bl.Add(new Item("Gumbär Gummibärchen", 90));
            _bl.Add(new Item("Schoggi Schokolade", 30));
            _bl.Add(new Item("Rössle Sauerkraut", 60));
            _bl.ResetBindings();
        }

        public override void ApplyTheme()
        {
            base.ApplyTheme();
            galdaZoPanel1.ThemeChanged(Theme);
        }

        private System.ComponentModel.BindingList<Item> _bl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
