/*
 * Hosts an editor for a colour gradient whose data lives in a ColorGradientViewModel taken from
 * DataContext. The user picks a gradient type and colour mode from combo boxes, drags thumbs bound
 * to stops along a grid, clicks the grid to add stops in multiple-colour mode, and deletes or
 * recolours stops by key, context menu or a modal colour dialog. Most edits end in Refresh, which
 * re-derives the second stop's colour in single-colour mode and then raises SelectedColorChanged;
 * text and selection changes raise that event directly. A shared dragged flag lets a thumb's
 * mouse-up tell a click, which opens the dialog, from a drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Bentley.UI.Drawing;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
#pragma warning disable 0419
    public partial class ColorGradient : UserControl
    {
        /// <summary>
        /// Cleared on thumb mouse-down and set by a drag or by adding a stop, so OnThumbMouseUp
        /// opens the colour dialog only for a plain left click.
        /// </summary>
        bool dragged = false;
        /// <summary>
        /// Read-only registrations: the keys stay internal so only code holding them can set
        /// IsSingleColor, IsMultipleColors and IsNotCentered, while the public properties below
        /// expose them for binding.
        /// </summary>
        internal static readonly DependencyPropertyKey IsSingleColorPropertyKey = DependencyProperty.RegisterReadOnly("IsSingleColor",
            typeof(bool), typeof(ColorGradient), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        internal static readonly DependencyPropertyKey IsMultipleColorsPropertyKey = DependencyProperty.RegisterReadOnly("IsMultipleColors",
            typeof(bool), typeof(ColorGradient), new FrameworkPropertyMetadata(false));

        internal static readonly DependencyPropertyKey IsNotCenteredPropertyKey = DependencyProperty.RegisterReadOnly("IsNotCentered",
            typeof(bool), typeof(ColorGradient), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsSingleColorProperty = IsSingleColorPropertyKey.DependencyProperty;

        public static readonly DependencyProperty IsMultipleColorsProperty = IsMultipleColorsPropertyKey.DependencyProperty;

        public static readonly DependencyProperty IsNotCenteredProperty = IsNotCenteredPropertyKey.DependencyProperty;

        /// <summary>
        /// Plain read-write flags, all defaulting to true, that callers set to show or hide parts
        /// of the editor.
        /// </summary>
        public static readonly DependencyProperty IsTypeVisibleProperty = DependencyProperty.Register("IsTypeVisible", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsColorModeVisibleProperty = DependencyProperty.Register("IsColorModeVisible", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsAngleVisibleProperty = DependencyProperty.Register("IsAngleVisible", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsShiftVisibleProperty = DependencyProperty.Register("IsShiftVisible", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsInvertVisibleProperty = DependencyProperty.Register("IsInvertVisible", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsScrollBarAllowedProperty = DependencyProperty.Register("IsScrollBarAllowed", typeof(bool), typeof(ColorGradient),
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Defaults to 40 until the grid's first SizeChanged overwrites it.
        /// </summary>
        public static readonly DependencyProperty MarkerHeightProperty = DependencyProperty.Register("MarkerHeight", typeof( double ), typeof( ColorGradient ), 
            new FrameworkPropertyMetadata(40.0) );

        /// <summary>
        /// Raised by OnSelectedColorChanged after Refresh and on any text or selection change, with
        /// empty arguments.
        /// </summary>
        public event EventHandler SelectedColorChanged;

        public ColorGradient()
        {
            InitializeComponent();

            // The colour-mode handler reads SelectedIndex as 0 single, 1 dual, 2 and up multiple,
            // so the order of these display values matters.
            var gradientTypesHelper = new EnumHelper<GradientMode>();

            foreach (var value in gradientTypesHelper.DisplayValues())
                comboBoxGradientTypes.Items.Add(value);

            var colorModesHelper = new EnumHelper<GradientColorType>();

            foreach (var value in colorModesHelper.DisplayValues())
                comboBoxColorModes.Items.Add(value);

            // A new DataContext triggers Refresh, so the second stop is re-derived as soon as a
            // view model arrives.
            DataContextChanged += this.ColorGradient_DataContextChanged;
            gradientGrid.SizeChanged += gradientGrid_SizeChanged;
            }

        /// <summary>
        /// Null whenever DataContext is not a ColorGradientViewModel; every handler that uses it
        /// returns early in that case.
        /// </summary>
        public ColorGradientViewModel Gradient
            {
            get
                {
                return DataContext as ColorGradientViewModel;
                }
            }

        public double  MarkerHeight 
            {
            get
                {
                return (double) GetValue(MarkerHeightProperty);
                }
            set
                {
                SetValue(MarkerHeightProperty, value);
                }
            }   

        public bool IsTypeVisible
            {
            get
                {
                return (bool) GetValue(IsTypeVisibleProperty);
                }
            set
                {
                SetValue(IsTypeVisibleProperty, value);
                }
            }

        public bool IsColorModeVisible
            {
            get
                {
                return (bool) GetValue(IsColorModeVisibleProperty);
                }
            set
                {
                SetValue(IsColorModeVisibleProperty, value);
                }
            }

        public bool IsAngleVisible
            {
            get
                {
                return (bool) GetValue(IsAngleVisibleProperty);
                }
            set
                {
                SetValue(IsAngleVisibleProperty, value);
                }
            }

        public bool IsShiftVisible
            {
            get
                {
                return (bool) GetValue(IsShiftVisibleProperty);
                }
            set
                {
                SetValue(IsShiftVisibleProperty, value);
                }
            }

        public bool IsScrollBarAllowed
            {
            get
                {
                return (bool) GetValue(IsScrollBarAllowedProperty);
                }
            set
                {
                SetValue(IsScrollBarAllowedProperty, value);
                }
            }

        public bool IsInvertVisible
            {
            get
                {
                return (bool) GetValue(IsInvertVisibleProperty);
                }
            set
                {
                SetValue(IsInvertVisibleProperty, value);
                }
            }

        /// <summary>
        /// Only the colour-mode handler sets this; defaults to true.
        /// </summary>
        public bool IsSingleColor
            {
            get
                {
                return (bool) GetValue(IsSingleColorProperty);
                }
            private set
                {
                SetValue(IsSingleColorPropertyKey, value);
                }
            }

        /// <summary>
        /// Set to the inverse of IsSingleColor, so dual mode also counts as multiple colours here.
        /// </summary>
        public bool IsMultipleColors
            {
            get
                {
                return (bool) GetValue(IsMultipleColorsProperty);
                }
            private set
                {
                SetValue(IsMultipleColorsPropertyKey, value);
                }
            }

        /// <summary>
        /// Keeps the markers 4 units shorter than the grid, e.g. a grid 30 high gives markers 26
        /// high.
        /// </summary>
        void gradientGrid_SizeChanged(object sender, SizeChangedEventArgs e)
            {
            MarkerHeight = gradientGrid.ActualHeight - 4;    
            }

        void ColorGradient_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
            Refresh( );
            }

        static void OnSelectedColorPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
            {
            var colorGradient = d as ColorGradient;

            if (colorGradient != null)
                colorGradient.OnSelectedColorChanged( );
            }

        /// <summary>
        /// Raises SelectedColorChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnSelectedColorChanged( )
            {
            if (SelectedColorChanged != null)
                SelectedColorChanged( this, EventArgs.Empty );
            }

        /// <summary>
        /// Reshapes the stop list to match the chosen colour mode, then updates the mode flags and
        /// refreshes.
        /// </summary>
        void OnComboBoxColorModesSelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (Gradient == null)
                return;

            var simple = comboBoxColorModes.SelectedIndex == 0;
            var dual = comboBoxColorModes.SelectedIndex == 1;
            var multiple = comboBoxColorModes.SelectedIndex >= 2;

            var colors = null as System.Collections.ObjectModel.ObservableCollection<ColorGradientStopViewModel>;

            if (Gradient.Stops != null)
                colors = Gradient.Stops;

            if (colors == null)
                return;

            // Single mode keeps exactly two stops, with the second hidden and its colour computed
            // from the first.
            if (simple)
                {
                // Removing index 1 repeatedly drops the inner stops and keeps the first and last,
                // e.g. five stops lose their second entry three times.
                while (colors.Count > 2)
                    colors.RemoveAt(1);

                // Marking the stop automatic keeps it out of dragging and deletion.
                colors[1].Automatic = true;
                colors[1].Visible = false;

                AdjustSecondColor(colors, Gradient.SingleColorOffset);
                }

            else if (dual)
                {
                // Dual mode trims to two stops the same way but leaves the second visible.
                while (colors.Count > 2)
                    colors.RemoveAt(1);

                colors[1].Automatic = true;
                colors[1].Visible = true;
                }

            else if (multiple)
                {
                // Multiple mode keeps the current stops and only makes the last one visible.
                colors[colors.Count-1].Visible = true;
                }

            IsSingleColor = simple;
            IsMultipleColors = !simple;

            Refresh( );
            }

        /// <summary>
        /// The scroll bar's value is used only in single-colour mode, so other modes skip the
        /// refresh.
        /// </summary>
        void OnScrollBarScroll(object sender, ScrollEventArgs e)
            {
            if (Gradient == null)
                return;

            if (IsSingleColor)
                Refresh( );
            }

        /// <summary>
        /// Derives the second stop from the first by moving toward black for a negative value and
        /// toward white otherwise, with the magnitude as the amount, then stores the signed value
        /// in SingleColorOffset.
        /// </summary>
        void AdjustSecondColor( System.Collections.ObjectModel.ObservableCollection<ColorGradientStopViewModel> colors, double value )
            {
            if (Gradient == null)
                return;

            DgnColor white;

            // Despite its name, the target holds black when value is negative.
            if (value < 0)
                white = DgnColor.CreateRGBColor( 0, 0, 0);
            else
                white = DgnColor.CreateRGBColor( 0xFF, 0xFF, 0xFF);

            // E.g. value -0.3 passes 0.3 and black to Interpolate along with the first stop's
            // colour.
            var  amount = System.Math.Abs( value );

            colors[1].DgnColor = ColorGradientViewModel.Interpolate( colors[0].DgnColor, amount, white );
            Gradient.SingleColorOffset = value;
            }

        /// <summary>
        /// Moves a non-automatic stop by the horizontal drag distance, converted from pixels to a
        /// 0..1 offset and clamped between its neighbours.
        /// </summary>
        void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
            {
            dragged = true;

            if (Gradient == null)
                return;

            var thumb = (Thumb)sender;
            var colorStop = (ColorGradientStopViewModel)thumb.DataContext;

            // Automatic stops are never moved by dragging.
            if (!colorStop.Automatic)
                {
                // E.g. grid width 200, offset 0.25 and a change of 10 give x 60 and a new offset
                // of 0.3.
                var position = gradientGrid.ActualWidth * colorStop.Offset;
                var x = position + e.HorizontalChange;
                var offset = x / gradientGrid.ActualWidth;

                var colors = Gradient.Stops;
                // The neighbour lookup uses index-1 and index+1, so the dragged stop must lie
                // strictly inside the list.
                var index = colors.IndexOf(colorStop);
                var begin = colors[index-1].Offset;
                var end = colors[index+1].Offset;

                // Clamping to the neighbours' offsets keeps the stop list ordered by offset, which
                // OnGridMouseDown relies on.
                offset = Math.Max(begin, offset);
                offset = Math.Min(end, offset);

                colorStop.Offset = offset;

                Refresh();
                }
            }

        /// <summary>
        /// Focuses the Canvas above the thumb in the logical tree, so the thumb's key events, such
        /// as Delete, can reach the handlers.
        /// </summary>
        void OnThumbMouseDown(object sender, MouseButtonEventArgs e)
            {
            var child = sender as DependencyObject;
            var parent = FindParent<Canvas>(child);

            if (parent != null)
                parent.Focus();

            dragged = false;
            }

        /// <summary>
        /// Only a left click that did not drag opens the colour dialog.
        /// </summary>
        void OnThumbMouseUp(object sender, MouseButtonEventArgs e)
            {
            if (!dragged && e.ChangedButton == MouseButton.Left)
                ShowPopup(sender);
            }

        void OnThumbKeyDown(object sender, KeyEventArgs e)
            {
            if (Gradient == null)
                return;

            if (e.Key == Key.Delete)
                DeleteStop(sender);
            }

        /// <summary>
        /// A non-automatic stop dropped within 0.001 of either end merges into that end: its colour
        /// is copied onto the first or last stop and the stop is removed.
        /// </summary>
        void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
            {
            if (Gradient == null)
                return;

            var thumb = (Thumb)sender;
            var colorStop = (ColorGradientStopViewModel)thumb.DataContext;

            if (!colorStop.Automatic)
                {
                if (colorStop.Offset < 0.001)
                    {
                    Gradient.Stops[0].DgnColor = colorStop.DgnColor;
                    DeleteStop(sender);
                    }

                else if (colorStop.Offset > 0.999)
                    {
                    Gradient.Stops[Gradient.Stops.Count-1].DgnColor = colorStop.DgnColor;
                    DeleteStop(sender);
                    }
                }
            }

        /// <summary>
        /// Removes the stop bound to the sender's DataContext; automatic stops and senders that are
        /// not FrameworkElements are ignored.
        /// </summary>
        void DeleteStop(object sender)
            {
            var fe = sender as FrameworkElement;

            if (fe == null)
                return;

            var colorStop = fe.DataContext as ColorGradientStopViewModel;

            if (colorStop != null && !colorStop.Automatic)
                {
                Gradient.Stops.Remove(colorStop);
                Refresh();
                }
            }

        /// <summary>
        /// Walks up the logical tree recursively and returns the first ancestor of type T, or null
        /// on reaching the root or for a null child.
        /// </summary>
        static T FindParent<T>(DependencyObject child) where T : DependencyObject
            {
            if (child == null)
                return null;

            var parent = LogicalTreeHelper.GetParent(child);

            if (parent == null)
                return null;

            var asT = parent as T;

            if (asT != null)
                return asT;

            return FindParent<T>(parent);
            }

        /// <summary>
        /// Context-menu delete: resolves the thumb the menu was opened on and deletes its stop.
        /// </summary>
        void OnDeleteItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
            {
            var menuItem = sender as RadMenuItem;

            if (menuItem == null)
                return;

            var menu = menuItem.Menu as RadContextMenu;

            if (menu == null)
                return;

            var thumb = menu.GetClickedElement<Thumb>();

            if (thumb == null)
                return;

            DeleteStop(thumb);
            }

        /// <summary>
        /// Context-menu edit: resolves the clicked thumb and opens the colour dialog for its stop.
        /// </summary>
        void OnEditItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
            {
            var menuItem = sender as RadMenuItem;

            if (menuItem == null)
                return;

            var menu = menuItem.Menu as RadContextMenu;

            if (menu == null)
                return;

            var thumb = menu.GetClickedElement<Thumb>();

            if (thumb == null)
                return;

            ShowPopup(thumb);
            }

        /// <summary>
        /// In multiple-colour mode a left click on the grid inserts a stop at the click position,
        /// coloured by interpolating its neighbours, up to eight stops.
        /// </summary>
        void OnGridMouseDown(object sender, MouseButtonEventArgs e)
            {
            if (Gradient == null)
                return;

            if (Gradient.Mode == GradientColorType.MultipleColors && e.ChangedButton == MouseButton.Left)
                {
                // Eight stops is the cap; further clicks are ignored.
                if (Gradient.Stops.Count >= 8)
                    return;

                try
                    {
                    var position = e.GetPosition( gradientGrid );
                    var offset = position.X / gradientGrid.ActualWidth;
                    var begin = null as ColorGradientStopViewModel;
                    var end = null as ColorGradientStopViewModel;

                    // With stops ordered by offset, begin ends as the last stop before the click
                    // and end as the first at or after it; a click before the first stop leaves
                    // begin null and adds nothing.
                    foreach (var colorStop in Gradient.Stops)
                        {
                        if (colorStop.Offset < offset)
                            begin = colorStop;

                        if (colorStop.Offset >= offset)
                            {
                            end = colorStop;
                            break;
                            }
                        }

                    if (begin != null && end != null)
                        {
                        // Fraction of the way from begin to end, e.g. begin 0.2, end 0.6 and a
                        // click at 0.3 give 0.25.
                        var interpolation = (offset - begin.Offset) / (end.Offset - begin.Offset);

                        var newStop = new ColorGradientStopViewModel();
                        newStop.Offset = offset;
                        newStop.DgnColor = ColorGradientViewModel.Interpolate( begin.DgnColor, interpolation, end.DgnColor );

                        var colors = Gradient.Stops;
                        var index = colors.IndexOf(end);

                        // Inserting at end's index places the new stop between its neighbours,
                        // keeping the list ordered.
                        colors.Insert( index, newStop );
                        Refresh( );
                        // Counts the click as a drag, so a following thumb mouse-up does not open
                        // the colour dialog.
                        dragged = true;
                        }
                    }
                catch (System.DivideByZeroException)
                    {
                    }

                catch
                    {
                    throw;
                    }
                }
            }

        /// <summary>
        /// Common end of most edits: re-derives the second stop from the tint scroll bar in
        /// single-colour mode, otherwise writes SingleColorOffset back with its own value, then
        /// raises SelectedColorChanged.
        /// </summary>
        void Refresh()
            {
            if (Gradient == null)
                return;

            if (Gradient.Mode == GradientColorType.SingleColor)
                AdjustSecondColor( Gradient.Stops, scrollBarGradientTint.Value );
            else
                Gradient.SingleColorOffset = Gradient.SingleColorOffset;

            OnSelectedColorChanged();
            }

        /// <summary>
        /// Shows the angle with a trailing degree sign while the box is not focused.
        /// </summary>
        void OnTextBoxAngleLostFocus(object sender, RoutedEventArgs e)
            {
            if (!textBoxAngle.Text.EndsWith("°", true, System.Globalization.CultureInfo.CurrentCulture))
                textBoxAngle.Text += '°';
            }

        /// <summary>
        /// Strips the degree sign while editing so the user types only the number.
        /// </summary>
        void OnTextBoxAngleGotFocus(object sender, RoutedEventArgs e)
            {
            if (textBoxAngle.Text.EndsWith("°", true, System.Globalization.CultureInfo.CurrentCulture))
                textBoxAngle.Text = textBoxAngle.Text.Replace("°", "");
            }

        /// <summary>
        /// Centring resets the shift to 0 before refreshing.
        /// </summary>
        void OnCheckBoxCenterChecked(object sender, RoutedEventArgs e)
            {
            if (checkBoxCenter.IsChecked ?? false)
                {
                textBoxShift.Text = "0";
                Refresh();
                }
            }

        void OnTextChanged(object sender, TextChangedEventArgs e)
            {
            OnSelectedColorChanged( );
            }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            OnSelectedColorChanged();
            }

        /// <summary>
        /// Opens a modal colour dialog for the stop bound to the sender and applies the chosen
        /// colour only when the dialog is accepted.
        /// </summary>
        void ShowPopup(object sender)
            {
            // A hosting Popup is kept open while the modal dialog has focus and is released at the
            // end.
            var popup = FindParent<Popup>( this );

            if (popup != null)
                popup.StaysOpen = true;

            var dialog = new ColorSelectDialog();
            dialog.ShowIndex = false;
            dialog.ShowBooks = false;

            var colorStop = (ColorGradientStopViewModel)((FrameworkElement) sender).DataContext;
            var gradient = this.DataContext as  ColorGradientViewModel;

            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            dialog.DgnColor = colorStop.DgnColor;

            // The colour selector is preset only for RGB colours; other colour types rely on the
            // DgnColor set above.
            if( DgnColorType.RGB == colorStop.DgnColor.DgnColorType )
                dialog.colorPicker.colorSelector.SelectedColor = colorStop.DgnColor; 
            if( gradient != null )
                dialog.ColorPickerViewModel = gradient.ColorPickerViewModel;

            dialog.Topmost = true;
            dialog.ShowDialog();

            // A cancelled or closed dialog leaves the stop unchanged.
            if (dialog.DialogResult ?? false)
                {
                colorStop.DgnColor = dialog.DgnColor;
                Refresh();
                }

            if (popup != null)
                popup.StaysOpen = false;
            }
        }
#pragma warning restore 0419
}
