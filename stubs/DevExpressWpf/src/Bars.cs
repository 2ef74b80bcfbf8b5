// Stand-in for DevExpress WPF's bar items (outside code, not served): buttons, toggles, menus and content
// controls that raise the item events the window handles. Values set while the XAML loads raise nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(object item) => Item = item;
        public object Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarButtonItem : Button
    {
        public event ItemClickEventHandler ItemClick;

        protected override void OnClick()
        {
            base.OnClick();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarCheckItem : ToggleButton
    {
        public event ItemClickEventHandler CheckedChanged;

        protected override void OnChecked(RoutedEventArgs e) { base.OnChecked(e); RaiseCheckedChanged(); }

        protected override void OnUnchecked(RoutedEventArgs e) { base.OnUnchecked(e); RaiseCheckedChanged(); }

        private void RaiseCheckedChanged()
        {
            if (IsInitialized)
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarStaticItem : ContentControl { }

    /// <summary>An editor in a bar: Content is its caption, EditValue its value; a click stands for its button.</summary>
    public class BarEditItem : ContentControl
    {
        private object editValue;

        public double EditWidth { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public event RoutedEventHandler EditValueChanged;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value))
                    return;
                editValue = value;
                if (IsInitialized)
                    EditValueChanged?.Invoke(this, new RoutedEventArgs());
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            (EditSettings as ButtonEditSettings)?.RaiseDefaultButtonClick(this);
        }
    }

    public class BarSubItem : MenuItem
    {
        public object Content { get => Header; set => Header = value; }
    }

    public class PopupMenu : ContextMenu { }

    /// <summary>A button whose click opens its popup menu.</summary>
    public class BarSplitButtonItem : Button
    {
        public object PopupControl { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            if (PopupControl is ContextMenu menu)
            {
                menu.PlacementTarget = this;
                menu.IsOpen = true;
            }
        }
    }
}
