// Stand-in for Silverlight's controls (System.Windows.Controls) and BitmapImage, with only what
// ZalvoBex and its XAML use.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    /// <summary>
    /// Unlike Silverlight, the only checks here are IsEnabled on a click and RadioButton grouping,
    /// and no Unchecked event is raised.
    /// </summary>
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control { }

    public class Grid : FrameworkElement { }

    public class StackPanel : FrameworkElement { }

    public class Border : FrameworkElement { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public BitmapImage Source { get; set; }
    }

    public class ComboBoxItem : ContentControl { }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class ComboBox : Control
    {
        object selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public List<FrameworkElement> Items => Kids;

        /// <summary>
        /// Setting a different item raises SelectionChanged; the same item raises nothing.
        /// </summary>
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (value == selectedItem)
                    return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class RadioButton : ContentControl
    {
        bool isChecked;

        public event EventHandler<RoutedEventArgs> Checked;

        public string GroupName { get; set; }

        /// <summary>
        /// Becoming true clears the other buttons of the group and raises Checked on this button alone.
        /// </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (value == isChecked)
                    return;
                isChecked = value;
                if (!value)
                    return;
                FrameworkElement root = this;
                while (root.Parent != null)
                    root = root.Parent;
                // Other buttons of the group are cleared without any event, and a null GroupName
                // groups every ungrouped button in the tree, where Silverlight raises Unchecked
                // and groups ungrouped buttons by parent.
                foreach (var other in root.Tree().OfType<RadioButton>().Where(b => b != this && b.GroupName == GroupName))
                    other.isChecked = false;
                Checked?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public Uri UriSource { get; set; }
    }
}
