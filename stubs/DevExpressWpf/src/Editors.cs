// Stand-in for DevExpress WPF's editor settings and the validation error type (outside code, not served).
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject { }

    public class ButtonEditSettings : BaseEditSettings
    {
        public bool IsTextEditable { get; set; } = true;
        public event RoutedEventHandler DefaultButtonClick;

        internal void RaiseDefaultButtonClick(object sender) => DefaultButtonClick?.Invoke(sender, new RoutedEventArgs());
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Critical }
}
