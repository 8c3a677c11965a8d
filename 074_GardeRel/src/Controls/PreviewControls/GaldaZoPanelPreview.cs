/*
 * Builds a theme preview control whose panel shows input items, three of them bound to one list of
 * sample records. The constructor runs the designer setup, hands the control to StringsManager for
 * localization, sets initial values, binds the data navigator, progress bar and text box to the
 * list, then fills it. Pressing reload on the navigator refills the same list. ApplyTheme forwards
 * the current theme to the panel after the base handling.
 */
using System;
using System.ComponentModel;
using C1.Win.Localization;
using GardeRel.Util;
using System.Reflection;
namespace GardeRel.Controls.PreviewControls
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class GaldaZoPanelPreview : ThemePreviewBase
    {
        #region Constructors

        /// <summary>
        /// The one list the navigator, progress bar and text box are bound to; RefreshData refills
        /// this same instance, so the bindings never need to be rebuilt.
        /// </summary>
        private BindingList<Item> _bl;

        public GaldaZoPanelPreview()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the child controls must already exist to be
            // localized.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(GaldaZoPanelPreview));
            inputDatePicker1.Value = DateTime.Now;
            // Index 1 is inputOption1 ("Option 1"), because Items[0] of this combo box is the
            // group header inputGroupHeader4.
            inputComboBox1.SelectedItem = inputComboBox1.Items[1];
            // This combo box has no header, so index 1 selects inputOption7, whose text is "Option
            // 2".
            inputComboBox2.SelectedIndex = 1;
            inputNumericBox1.Value = 123456;
            inputTimePicker1.Value = DateTime.Now.TimeOfDay;

            _bl = new BindingList<Item>();
            // The navigator is bound before the other controls, and all of them use the same _bl
            // object.
            inputDataNavigator1.SetDataBinding(_bl, string.Empty);
            // Maps the control's BoundValue to Item.Value and, below, the text box to Item.Name;
            // true turns on formatting.
            inputProgressBar1.DataBindings.Add(new System.Windows.Forms.Binding("BoundValue", _bl, "Value", true));
            inputTextBox1.DataBindings.Add(new System.Windows.Forms.Binding("BoundValue", _bl, "Name", true));

            RefreshData();
        }

        private void inputDataNavigator1_ReloadData(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Only Name raises PropertyChanged, and only when the new value differs; Value is an
        /// auto-property and raises nothing when set.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            string _name;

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
                    if (_name != value)
                    {
                        _name = value;
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                        }
                    }
                }
            }

            public int Value
            {
                get;
                set;
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }
        #endregion

        #region Ovverides

        public override void ApplyTheme()
        {
            base.ApplyTheme();
            // The panel gets the theme only after base.ApplyTheme has run.
            galdaZoPanel1.ThemeChanged(this.Theme);
        }

        #endregion

        #region Class's
        /// <summary>
        /// The caption for the sample.
        /// </summary>
        public static String Caption
        {
            get
            {
                return Strings.GaldaZoPanelPreview.Caption;
            }
        }

        /// <summary>
        /// The tooltip string for the sample.
        /// </summary>
        public static String Tooltip
        {
            get
            {
                return Strings.GaldaZoPanelPreview.Tooltip;
            }
        }


        #endregion
        #region Methods

        void RefreshData()
        {
            // Clearing first keeps a reload from duplicating rows; the list always ends with 24
            // items.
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
            // Tells the bound controls to re-read the whole list after the bulk change.
            _bl.ResetBindings();
        }

        #endregion
    }
}
