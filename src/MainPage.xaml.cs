/*
 * Shows the settings of one component or group, which the host web page's script holds, and sends
 * the user's edits back to that script. The control registers itself for script under the name
 * "Page", so the script can call PopulateFields and UpdateEngine, and then asks the script to push
 * its current state. Each combo box change or spawn radio check calls a named global script
 * function with a value taken from the chosen control. Setting selections and checks inside
 * PopulateFields can raise those same change events, so filling the fields can also send the
 * values back to the script.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Media.Imaging;

namespace ZalvoBex
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            // Registered before the two Invoke calls below, so a script that answers at once can
            // already reach the scriptable members.
            HtmlPage.RegisterScriptableObject("Page", this);
            current_selection.Text = "STATUS: Please select single component or group.";
            // Both names must exist as global functions on the host window.
            HtmlPage.Window.Invoke("ask_js_for_update");
            HtmlPage.Window.Invoke("ask_for_engine_update");
        }

        /// <summary>
        /// grpcomp chooses the mode: 0 disables the editors, 1 and 2 label the selection as a
        /// Component or a Group, and any other nonzero value fills and enables the fields but shows
        /// the prompt text. For example, grpcomp 2 with SUent "wall" shows "Current selection: wall
        /// (Group)".
        /// </summary>
        [ScriptableMember]
        public void PopulateFields(int SUcol, int SUphys, int SUlod, string SUlodp, bool SUspawn, string SUent, int grpcomp)
        {
            // no component/group so disable the fields 
            if (grpcomp == 0)
            {
                // Both spawn buttons end up unchecked, while the combo boxes and lod_parent keep
                // their last values.
                spawn_no.IsChecked = false;
                spawn_no.IsEnabled = false;
                spawn_yes.IsChecked = false;
                spawn_yes.IsEnabled = false;
                current_selection.Text = "Please select one component/group to view.";
                collision.IsEnabled = false;
                phys_ability.IsEnabled = false;
                lod.IsEnabled = false;
                
            }
            else
            {
                spawn_yes.IsEnabled = true;
                spawn_no.IsEnabled = true;
                collision.IsEnabled = true;
                phys_ability.IsEnabled = true;
                lod.IsEnabled = true;

                // SUcol, SUphys and SUlod are item positions, so each must lie within its combo
                // box's item count.
                this.collision.SelectedItem = collision.Items[SUcol];
                this.phys_ability.SelectedItem = phys_ability.Items[SUphys];
                this.lod.SelectedItem = lod.Items[SUlod];

                this.lod_parent.Text = SUlodp;

                // Exactly one spawn button is left checked.
                if (SUspawn == true)
                {
                    spawn_no.IsChecked = false;
                    spawn_yes.IsChecked = true;
                }
                else
                {
                    spawn_no.IsChecked = true;
                    spawn_yes.IsChecked = false;
                }

                if (grpcomp == 1)
                {
                    current_selection.Text = "Current selection: " + SUent + " (Component)";
                }
                else if(grpcomp == 2)
                {
                    current_selection.Text = "Current selection: " + SUent + " (Group)";
                }
                else
                {
                    current_selection.Text = "Please select one component/group to view.";
                }
            }

        }



        /// <summary>
        /// Codes 0 to 5 each set a label and an image packed in the assembly. Any other code leaves
        /// the label unchanged and assigns a BitmapImage with no source, which blanks the icon.
        /// </summary>
        [ScriptableMember]
        public void UpdateEngine(int e)
        {
            BitmapImage imageBitmap = new BitmapImage();
            switch (e)
            {
                case 0:
                    this.engine_name.Text = "Engine Not Selected";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-none.png", UriKind.Relative);
                    break;
                case 1:
                    this.engine_name.Text = "Current engine set to Orange Box";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-orangebox.png", UriKind.Relative);
                    break;
                case 2:
                    this.engine_name.Text = "Current engine set to Episode One";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-ep1.png", UriKind.Relative);
                    break;
                case 3:
                    this.engine_name.Text = "Current engine set to CryENGINE 2";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-cry2.png", UriKind.Relative);
                    break;
                case 4:
                    this.engine_name.Text = "Current engine set to CryENGINE 3";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-cry3.png", UriKind.Relative);
                    break;
                case 5:
                    this.engine_name.Text = "Current engine set to Unity 3D";
                    imageBitmap.UriSource = new Uri("/ZalvoBex;component/Images/icon-unity.png", UriKind.Relative);
                    break;

            }

            // finally set the engine icon
            this.engine_icon.Source = imageBitmap;

        }

        private void collision_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox so = sender as ComboBox;
            // The XAML Name of the chosen ComboBoxItem is the value sent to script. The cast
            // expects every item to be a ComboBoxItem and a selection to be present.
            string serialized = ((ComboBoxItem)so.SelectedItem).Name;

            if (serialized != null)
                HtmlPage.Window.Invoke("gp_collision_chg", serialized);
        }

        private void phys_ability_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox so = sender as ComboBox;
            string serialized = ((ComboBoxItem)so.SelectedItem).Name;

            if (serialized != null)
                HtmlPage.Window.Invoke("gp_phys_ability_chg", serialized);
        }

        private void lod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox so = sender as ComboBox;
            string serialized = ((ComboBoxItem)so.SelectedItem).Name;

            if (serialized != null)
            {
                HtmlPage.Window.Invoke("gp_lod_chg", serialized);
                // A level-of-detail change also asks the script for a refresh, which can
                // repopulate every field.
                HtmlPage.Window.Invoke("ask_js_for_update");
            }
        }

        private void spawn_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton so = sender as RadioButton;
            // Sends the button's visible content, not its Name, so changing a label in XAML
            // changes the value the script receives. Only Checked is handled, so an uncheck is
            // never reported.
            string serialized = so.Content.ToString();

            if (serialized != null)
                HtmlPage.Window.Invoke("gp_spawn_chg", serialized);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
