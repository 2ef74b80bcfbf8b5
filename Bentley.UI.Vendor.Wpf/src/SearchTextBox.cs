/*
 * A watermark text box with search and clear routed commands. Each command focuses the box and
 * raises a bubbling routed event. The clear command empties the text first. HasText follows the
 * text length so a template can show or hide its clear image. Images, tooltips and DisplayAsButton
 * are plain dependency properties for the template to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf {
    public class SearchTextBox : RadWatermarkTextBox {

        static SearchTextBox() {
            SearchImageProperty = DependencyProperty.Register(
              "SearchImage", typeof( ImageSource ), typeof( SearchTextBox ) );
            ClearImageProperty = DependencyProperty.Register(
              "ClearImage", typeof( ImageSource ), typeof( SearchTextBox ) );
            ToolTipSearchProperty = DependencyProperty.Register(
              "ToolTipSearch", typeof( string ), typeof( SearchTextBox ),
              new PropertyMetadata( ) );
            ToolTipClearProperty = DependencyProperty.Register(
              "ToolTipClear", typeof( string ), typeof( SearchTextBox ),
              new PropertyMetadata( ) );
            HasTextProperty = DependencyProperty.Register(
              "HasText", typeof( bool ), typeof( SearchTextBox ),
              new PropertyMetadata( ) );
            DisplayAsButtonProperty = DependencyProperty.Register(
              "DisplayAsButton", typeof( bool ), typeof( SearchTextBox ) );
            SearchEvent = EventManager.RegisterRoutedEvent(
              "Search", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( SearchTextBox ) );
            ClearEvent = EventManager.RegisterRoutedEvent(
              "Clear", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( SearchTextBox ) );
            SearchCommand = new RoutedCommand( "SearchCommand", typeof( SearchTextBox ) );
            ClearCommand = new RoutedCommand( "ClearCommand", typeof( SearchTextBox ) );

            // The default style key is RadWatermarkTextBox, not this type, so the base control's
            // style applies unless a style is set elsewhere.
            DefaultStyleKeyProperty.OverrideMetadata( typeof( SearchTextBox ),
                new FrameworkPropertyMetadata( typeof( RadWatermarkTextBox ) ) );
        }

        /// <summary>
        /// Bindings are added per instance. SearchCommand and ClearCommand invoked from inside the
        /// template are handled by this box alone.
        /// </summary>
        public SearchTextBox() {
            CommandBindings.Add( new CommandBinding( SearchCommand,
                ExecutedSearchCommand, CanExecuteSearchCommand ) );
            CommandBindings.Add( new CommandBinding( ClearCommand,
                ExecutedClearCommand, CanExecuteClearCommand ) );
        }

        public static readonly DependencyProperty SearchImageProperty;
        public static readonly DependencyProperty ClearImageProperty;
        public static readonly DependencyProperty ToolTipSearchProperty;
        public static readonly DependencyProperty ToolTipClearProperty;

        public static readonly DependencyProperty HasTextProperty;
        public static readonly DependencyProperty DisplayAsButtonProperty;

        public static readonly RoutedEvent SearchEvent;
        public static readonly RoutedEvent ClearEvent;

        public static readonly RoutedCommand SearchCommand;
        public static readonly RoutedCommand ClearCommand;

        public bool DisplayAsButton {
            get { return (bool)GetValue( DisplayAsButtonProperty ); }
            set { SetValue( DisplayAsButtonProperty, value ); }
        }

        public bool HasText {
            get { return (bool)GetValue( HasTextProperty ); }
            // The private setter means only OnTextChanged updates HasText. Outside code can read
            // it or bind to it but cannot set it.
            private set { SetValue( HasTextProperty, value ); }
        }

        public ImageSource SearchImage {
            get { return (ImageSource)GetValue( SearchImageProperty ); }
            set { SetValue( SearchImageProperty, value ); }
        }

        public ImageSource ClearImage {
            get { return (ImageSource)GetValue( ClearImageProperty ); }
            set { SetValue( ClearImageProperty, value ); }
        }

        public string ToolTipSearch {
            get { return (string)GetValue( ToolTipSearchProperty ); }
            set { SetValue( ToolTipSearchProperty, value ); }
        }

        public string ToolTipClear {
            get { return (string)GetValue( ToolTipClearProperty ); }
            set { SetValue( ToolTipClearProperty, value ); }
        }

        public event RoutedEventHandler Search {
            add { AddHandler( SearchEvent, value ); }
            remove { RemoveHandler( SearchEvent, value ); }
        }

        /// <summary>
        /// Handlers added to Cancel are subscribed to ClearEvent, which the clear command raises.
        /// </summary>
        public event RoutedEventHandler Cancel {
            add { AddHandler( ClearEvent, value ); }
            remove { RemoveHandler( ClearEvent, value ); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e) {
            base.OnTextChanged( e );

            // For example, typing "a" into an empty box sets HasText to true, and deleting it sets
            // HasText back to false.
            HasText = (Text.Length != 0);
        }

        private void ExecutedSearchCommand(object sender, ExecutedRoutedEventArgs e) {
            // Focus moves to the box before Search is raised, so handlers run with the keyboard in
            // the box.
            Keyboard.Focus( this );
            RaiseEvent( new RoutedEventArgs( SearchEvent ) );
        }

        private void ExecutedClearCommand(object sender, ExecutedRoutedEventArgs e) {
            // Setting Text to empty runs OnTextChanged when the text was not empty. HasText is
            // therefore already false when Clear is raised.
            Text = string.Empty;
            Keyboard.Focus( this );
            RaiseEvent( new RoutedEventArgs( ClearEvent ) );
        }

        /// <summary>
        /// Both commands can always execute, so controls bound to them stay enabled even when the
        /// box is empty.
        /// </summary>
        private void CanExecuteSearchCommand(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void CanExecuteClearCommand(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }
    }
}
