/*
 * Wraps a Telerik color palette as a WPF control that exposes the chosen color, its palette index
 * and the color list as dependency properties. Each change to SelectedColor runs
 * OnSelectedColorChanged. That method raises SelectedColorChanged, works out a palette index
 * (taken directly from index colors, found by nearest weighted RGB match otherwise), marks
 * matching PaletteItems entries as selected and stores the index in SelectedIndex. The palette
 * comes from Colors, or from the inner selector's MainPaletteItemsSource when Colors is null.
 * ResetInitialColorSelection replays the first selection once a palette is available, and item
 * clicks are forwarded through ItemClicked.
 */
using Bentley.UI.Drawing;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    public partial class ColorIndexSelector : UserControl
    {
        /// <summary>
        /// Registered with a change callback so that every new value refreshes the highlight;
        /// SelectedIndex and Colors have no callback, so setting them refreshes nothing here.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register
        (
            "SelectedColor",
            typeof(DgnColor),
            typeof(ColorIndexSelector),
            new FrameworkPropertyMetadata(OnSelectedColorPropertyChanged)
        );

        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register
        (
            "SelectedIndex",
            typeof(Int32),
            typeof(ColorIndexSelector)
        );

        public static readonly DependencyProperty ColorsProperty = DependencyProperty.Register
        (
            "Colors",
            typeof(System.Collections.ObjectModel.ObservableCollection<DgnColor>),
            typeof(ColorIndexSelector)
        );

        /// <summary>
        /// Cleared by the first ResetInitialColorSelection call that finds a non-empty palette, so
        /// later calls return at once.
        /// </summary>
        private Boolean initialSelection = true;

        /// <summary>
        /// Read by position: item i is highlighted when colors[i] carries the chosen index. Null
        /// items and slots beyond the list's count are skipped.
        /// </summary>
        public List<RadColorPaletteViewItem> PaletteItems = new List<RadColorPaletteViewItem>(Byte.MaxValue + 1);
        
        public ColorIndexSelector()
        {
            InitializeComponent();
        }

        public DgnColor SelectedColor
        {
            get { return (DgnColor)this.GetValue(ColorIndexSelector.SelectedColorProperty); }
            set { this.SetValue(ColorIndexSelector.SelectedColorProperty, value); }
        }

        public Int32 SelectedIndex
        {
            get { return (Int32)this.GetValue(ColorIndexSelector.SelectedIndexProperty); }
            set { this.SetValue(ColorIndexSelector.SelectedIndexProperty, value); }
        }

        public System.Collections.ObjectModel.ObservableCollection<DgnColor> Colors
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<DgnColor>)this.GetValue(ColorIndexSelector.ColorsProperty); }
            set { this.SetValue(ColorIndexSelector.ColorsProperty, value); }
        }

        /// <summary>
        /// A non-index or null SelectedColor still clears initialSelection, then returns without
        /// reassigning anything.
        /// </summary>
        public void ResetInitialColorSelection()
        {
            if (!this.initialSelection)
                return;

            var colors = this.Colors;
            // The fallback cast expects the inner selector's items source to be an
            // ObservableCollection of DgnColor.
            if (colors == null)
                colors = (System.Collections.ObjectModel.ObservableCollection<DgnColor>)this.radColorSelector.MainPaletteItemsSource;
            if (colors == null || colors.Count == 0)
                return;
            
            this.initialSelection = false;

            DgnColor selectedColor = this.SelectedColor;
            if (selectedColor == null || selectedColor.DgnColorType != DgnColorType.Index)
                return;

            // Example: index 255 gives 256, which wraps to 0; index 3 with a 10-entry palette
            // picks colors[4]. The modulo keeps the position inside a shorter palette.
            int nextColorIndex = selectedColor.ColorIndex + 1;
            if (nextColorIndex > Byte.MaxValue)
                nextColorIndex = 0;

            // Another entry is assigned first so that assigning the original instance back raises
            // a change in the dependency property and refreshes the palette highlight.
            this.SelectedColor = colors[nextColorIndex % colors.Count];
            this.SelectedColor = selectedColor;
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorIndexSelector colorIndexSelector = d as ColorIndexSelector;
            if (null != colorIndexSelector)
                colorIndexSelector.OnSelectedColorChanged();
        }

        public event System.EventHandler SelectedColorChanged;
        protected virtual void OnSelectedColorChanged()
        {
            // The event fires before the highlight and SelectedIndex are updated, so handlers
            // reading SelectedIndex see the previous value.
            if (this.SelectedColorChanged != null)
                this.SelectedColorChanged(this, EventArgs.Empty);

            if (this.PaletteItems != null)
            {
                // 99999 marks that no index has been chosen. A null color keeps it, and any
                // non-index color goes through the nearest-color search below.
                Int32 colorIndex = 99999;

                if (this.SelectedColor != null && this.SelectedColor.DgnColorType == DgnColorType.Index)
                    colorIndex = this.SelectedColor.ColorIndex;
                if (this.SelectedColor != null && this.SelectedColor.DgnColorType == DgnColorType.TrueColor)
                    colorIndex = 99999;

                var colors = this.Colors;
                if (colors == null)
                    colors = (System.Collections.ObjectModel.ObservableCollection<DgnColor>)this.radColorSelector.MainPaletteItemsSource;

                if (colorIndex == 99999 && this.SelectedColor != null && colors != null)
                {
                    Int32 bestIndex = -1;

                    Double minDistance = 999999999.0;
                    for (Int32 i = 0; i < colors.Count; i++)
                    {
                        Double r = this.SelectedColor.R - colors[i].R;
                        Double g = this.SelectedColor.G - colors[i].G;
                        Double b = this.SelectedColor.B - colors[i].B;

                        // Example: selected (10,0,0) against entry (0,10,0) gives 3² + 5.9² = 9 +
                        // 34.81 = 43.81, so green differences weigh most. An exact match scores 0
                        // and ends the loop early.
                        Double distance = (r * 0.30) * (r * 0.30) + (g * 0.59) * (g * 0.59) + (b * 0.11) * (b * 0.11);

                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            bestIndex = i;
                            if (distance == 0.0)
                                break;
                        }
                    }

                    // With an empty list nothing is compared, so colorIndex stays 99999.
                    if (-1 != bestIndex)
                        colorIndex = bestIndex;
                }

                if (colors != null)
                {
                    // Every present item is either set or cleared, which removes a previous
                    // highlight. InvalidateVisual makes each item redraw its new state.
                    for (Int32 i = 0; i <= Byte.MaxValue; ++i)
                    {
                        if (i < this.PaletteItems.Count)
                        {
                            RadColorPaletteViewItem selector = this.PaletteItems[i];
                            if (selector != null)
                            {
                                selector.IsSelected = (colors[i].ColorIndex == colorIndex);
                                selector.InvalidateVisual();
                            }
                        }
                    }
                }

                // SelectedIndex keeps its old value when no index was found, for example for a
                // null color.
                if (colorIndex != 99999)
                    this.SelectedIndex = colorIndex; 
            }
        }

        public event EventHandler ItemClicked;

        /// <summary>
        /// Re-raises the inner palette's click with its original sender and arguments, not with
        /// this control as sender.
        /// </summary>
        private void radColorSelector_ItemClicked(object sender, RoutedEventArgs e)
        {
            if (this.ItemClicked != null)
                this.ItemClicked(sender, e);
        }
    }
}
