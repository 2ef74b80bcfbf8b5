/*
 * Shows the entries of a chosen color book in a Telerik list box, filtered by a search box, next
 * to a one-pixel-wide bitmap strip with one band per filtered color. An adorner over the strip
 * marks the visible part of the list and the selected entry, and clicking or dragging on the strip
 * scrolls the list to the matching place. OnInitialized wires the ItemsSource watcher and the
 * adorner, so those exist only after initialization. Setting Books selects the first book, which
 * moves the filter handler onto that book's entries. Picking an entry sets SelectedColor, which
 * raises SelectedColorChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bentley.UI.Drawing;
using Bentley.UI.Mvvm;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// An ColorBook usercontrol used to display color books in the color picker.
    /// </summary>
    public partial class ColorBook : UserControl, IDisposable
        {
        /// <summary>
        /// Changes go through OnSelectedColorPropertyChanged to OnSelectedColorChanged, which
        /// raises SelectedColorChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(DgnColor), typeof(ColorBook), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnSelectedColorPropertyChanged));
                
        public static readonly DependencyProperty ColorBookDataProviderProperty =
            DependencyProperty.Register("ColorBookDataProvider", typeof(IColorBookDataProvider), typeof(ColorBook));

        /// <summary>
        /// The change callback moves the FilterColor handler from the previous book's Entries to
        /// the new one.
        /// </summary>
        public static readonly DependencyProperty SelectedBookProperty =
            DependencyProperty.Register("SelectedBook", typeof(ColorBookViewModel), typeof(ColorBook), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnSelectedBookPropertyChanged));

        public static readonly DependencyProperty BooksProperty =
            DependencyProperty.Register("BooksProperty", typeof(ObservableCollection<ColorBookViewModel>), typeof(ColorBook), new FrameworkPropertyMetadata(OnBooksPropertyChanged));



        /// <summary>
        /// Created in AddAdorner during OnInitialized; the scroll and selection handlers write its
        /// percentages and redraw it.
        /// </summary>
        private ColorBookOverlay overlay;
        /// <summary>
        /// Visible item count from the last ScrollChanged; MoveList uses it to map the strip to a
        /// top index, and RebuildColourStack resets it to 0.
        /// </summary>
        private double maxVis;
        /// <summary>
        /// Watches BookEntriesListBox.ItemsSource so the strip is rebuilt when the list gets a new
        /// source; released in Dispose.
        /// </summary>
        private PropertyChangeNotifier m_bookEntriesListBoxItemsSourceNotifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorBook"/> class.
        /// </summary>
        public ColorBook()
            {
            InitializeComponent();
            }

        /// <summary>
        /// Releases all unmanaged and managed resources used by this control.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Override for releasing out-of-memory resources.
        /// </summary>
        /// <param name="disposing">true if Dispose was called directly, false otherwise.</param>
        protected virtual void Dispose(bool disposing)
            {
            // Only the ItemsSource watcher is released, and only on an explicit Dispose.
            if (!disposing)
                return;
            if (m_bookEntriesListBoxItemsSourceNotifier != null)
                m_bookEntriesListBoxItemsSourceNotifier.Dispose();
            }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        /// <value>
        /// The selected color.
        /// </value>
        public DgnColor SelectedColor
            {
            get { return (DgnColor)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
            }

        /// <summary>
        /// References a class that inherits from IColorBookDataProvider. This class is used for the ancillary functions
        /// like reading and writing color books from external files.
        /// </summary>
        /// <value>
        /// The color book data provider for IO functions.
        /// </value>
        public IColorBookDataProvider ColorBookDataProvider
            {
            get { return (IColorBookDataProvider)GetValue(ColorBookDataProviderProperty); }
            set { SetValue(ColorBookDataProviderProperty, value); }
            }

        /// <summary>
        /// Gets or sets the books.
        /// </summary>
        /// <value>
        /// The books.
        /// </value>
        public ObservableCollection<ColorBookViewModel> Books
            {
            get { return (ObservableCollection<ColorBookViewModel>)GetValue(BooksProperty); }
            set { SetValue(BooksProperty, value); }
            }

        /// <summary>
        /// Gets or sets the selected book.
        /// </summary>
        /// <value>
        /// The selected book.
        /// </value>
        public ColorBookViewModel SelectedBook
            {
            get { return (ColorBookViewModel)GetValue(SelectedBookProperty); }
            set { SetValue(SelectedBookProperty, value); }
            }

        private static void OnBooksPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            ColorBook ctl = d as ColorBook;
            if (ctl != null)
                ctl.OnBooksChanged();
            }

        private static void OnSelectedBookPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            ColorBook ctl = d as ColorBook;
            if (ctl != null)
                {
                // Detaching from the old book stops its view from still filtering through this
                // control's search box.
                ColorBookViewModel oldBook = e.OldValue as ColorBookViewModel;
                if (oldBook != null)
                    oldBook.Entries.Filter -= ctl.FilterColor;
                ctl.OnSelectedBookChanged();
                }
            }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            ColorBook ctl = d as ColorBook;
            if (ctl != null)
                ctl.OnSelectedColorChanged();
            }

        /// <summary>
        /// Notification that the Selected Color has changed.
        /// </summary>
        public event EventHandler SelectedColorChanged;
        /// <summary>
        /// Called when the Selected Color has changed.
        /// </summary>
        protected virtual void OnSelectedColorChanged()
            {
            if (SelectedColorChanged != null)
                SelectedColorChanged(this, EventArgs.Empty);
            }

        /// <summary>
        /// Called when the Books property has changed.
        /// </summary>
        protected virtual void OnBooksChanged()
            {
            // A null or empty collection clears the combo box source but leaves SelectedBook as it
            // was.
            BookListComboBox.ItemsSource = Books;

            if (Books != null && Books.Count > 0)
                SelectedBook = Books[0];
            }

        /// <summary>
        /// Called when the SelectedBook property has changed.
        /// </summary>
        protected virtual void OnSelectedBookChanged()
            {
            if (SelectedBook != null)
                {
                // Removing before adding keeps the handler attached once, even if the same book is
                // selected again.
                SelectedBook.Entries.Filter -= FilterColor;
                SelectedBook.Entries.Filter += FilterColor;
                }
            }

        private void FilterColor(object sender, FilterEventArgs e)
            {
            e.Accepted = FilterColor(e.Item);
            }

        /// <summary>
        /// Case-insensitive substring match of the color name against the search text under the
        /// current culture. An empty search accepts every DgnColor, and any item that is not a
        /// DgnColor is rejected.
        /// </summary>
        private bool FilterColor(object item)
            {
            DgnColor color = item as DgnColor;
            return color != null && color.ColorName.ToLower(CultureInfo.CurrentCulture).Contains(SearchBox.Text.ToLower(CultureInfo.CurrentCulture));
            }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.FrameworkElement.Initialized" /> event.
        /// This method is invoked whenever <see cref="P:System.Windows.FrameworkElement.IsInitialized" /> is set to true internally.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
        protected override void OnInitialized(EventArgs e)
            {
            base.OnInitialized(e);
            // Nearest-neighbor scaling keeps each one-pixel band a sharp solid block when the
            // strip is stretched to the control's height.
            RenderOptions.SetBitmapScalingMode(ColorStack, BitmapScalingMode.NearestNeighbor);

            m_bookEntriesListBoxItemsSourceNotifier = new PropertyChangeNotifier(BookEntriesListBox, "ItemsSource");
            m_bookEntriesListBoxItemsSourceNotifier.ValueChanged += ListView_ItemsSourceChanged;
            AddAdorner();
            }

        private void AddAdorner()
            {
            // The overlay is drawn in the adorner layer above ColorStackOverlay, so one must exist
            // when OnInitialized runs.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(ColorStackOverlay);

            overlay = new ColorBookOverlay(ColorStackOverlay);
            layer.Add(overlay);
            }

        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
            {
            // Refreshing the view re-runs FilterColor for every entry with the new text; the strip
            // is rebuilt afterwards because the filtered items have changed.
            if (SelectedBook != null)
                SelectedBook.Entries.View.Refresh();

            RebuildColourStack();
            }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
            {
            RebuildColourStack();
            }

        private void RebuildColourStack()
            {
            // A source that is not a ListCollectionView, or a list with no items, clears the strip
            // image.
            ListCollectionView collectionView = BookEntriesListBox.ItemsSource as ListCollectionView;
            if (collectionView == null)
                {
                //clear it if null;
                ColorStack.Source = null;
                return;
                }

            ItemCollection items = BookEntriesListBox.Items;

            if (items == null || items.Count == 0)
                {
                ColorStack.Source = null;
                return;
                }

            {
            // One pixel column and one row per filtered item, in list order.
            int countY = items.Count;
            int countX = 1;

            // Bgra32 uses 4 bytes per pixel, so with one column a row is 4 bytes. For example, 3
            // items give a 1×3 bitmap of 12 bytes, and item 1 fills bytes 4 to 7 as B, G, R, A.
            int stride = countX * 4; //* 32 / 8
            byte[] pixels = new byte[countY * 4];

            for (int i = 0; i < countY; i++)
                {
                Color c = ((DgnColor)items[i]).Color;
                //pixels I want to change
                int index = i * stride;
                pixels[index + 0] = c.B;
                pixels[index + 1] = c.G;
                pixels[index + 2] = c.R;
                pixels[index + 3] = c.A;
                }

            ColorStack.Source = BitmapSource.Create(countX, countY, 96, 96, PixelFormats.Bgra32, null, pixels, stride);
            }

            // Only reached after a successful rebuild; until the next ScrollChanged, MoveList
            // treats the whole list as scrollable.
            maxVis = 0;
            }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first VirtualizingStackPanel
        /// found, or null if there is none.
        /// </summary>
        private VirtualizingStackPanel GetInnerStackPanel(FrameworkElement element)
            {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                FrameworkElement child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;

                if (child != null)
                    {
                    VirtualizingStackPanel stackPanel = child as VirtualizingStackPanel;
                    if (stackPanel != null)
                        return stackPanel;

                    stackPanel = GetInnerStackPanel(child);
                    if (stackPanel != null)
                        return stackPanel;
                    }
                }

            return null;
            }
        private void ScrollChanged(object sender, ScrollChangedEventArgs e)
            {

            // The overlay maps the list onto the strip as fractions of the item count. For
            // example, 200 items with 20 visible and a top index of 50 give top 0.25 and height
            // 0.1.
            VirtualizingStackPanel panel = GetInnerStackPanel(BookEntriesListBox);
            double topIndex = TopIndex(BookEntriesListBox, panel);
            maxVis = MaxVisibleItems(panel);

            // If every item fits, nothing is measured yet, or the list is empty, the overlay
            // covers the whole strip.
            if (maxVis > BookEntriesListBox.Items.Count || maxVis == 0 || BookEntriesListBox.Items.Count == 0)
                {
                overlay.LeftPercentage = 0;
                overlay.TopPercentage = 0;
                overlay.WidthPercentage = 1;
                overlay.HeightPercentage = 1;
                }
            else
                {
                double totalSize = BookEntriesListBox.Items.Count;
                double visSize = maxVis / totalSize;
                double stackSizeBefore = topIndex / totalSize;

                overlay.LeftPercentage = 0;
                overlay.TopPercentage = stackSizeBefore;
                overlay.WidthPercentage = 1;
                overlay.HeightPercentage = visSize;
                }

            overlay.InvalidateVisual();
            }

        /// <summary>
        /// Uses the panel's scroll offset along its orientation as the index of the first visible
        /// item, truncated to a whole number. Returns -1 when the list is empty or no panel is
        /// found.
        /// </summary>
        private static double TopIndex(Telerik.Windows.Controls.RadListBox list, VirtualizingStackPanel panel)
            {
            if (list.Items.Count > 0 && panel != null)
                {
                int topIndex = panel.Orientation == Orientation.Horizontal ? (int)panel.HorizontalOffset : (int)panel.VerticalOffset;
                return topIndex;
                }

            return -1;
            }

        private static double MaxVisibleItems(VirtualizingStackPanel panel)
            {
            // The viewport height, treated as a count of visible items.
            return panel.ViewportHeight;
            }

        private void OnCanvasMouseDown(object sender, MouseButtonEventArgs e)
            {
            if (e.ChangedButton == MouseButton.Left)
                MoveList();
            }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
            {
            if (e.LeftButton == MouseButtonState.Pressed)
                MoveList();
            }

        private void MoveList()
            {
            if (BookEntriesListBox.Items.Count == 0)
                return;

            //Get the mouse position
            Point mousePosition = Mouse.GetPosition(ColorStackOverlay);
            // The pointer's height on the strip as a fraction from 0 at the top to 1 at the
            // bottom.
            double areaPos = mousePosition.Y / ColorStackOverlay.ActualHeight;

            VirtualizingStackPanel panel = GetInnerStackPanel(BookEntriesListBox);
            double topIndex = TopIndex(BookEntriesListBox, panel);

            // Maps that fraction onto the possible top indices. For example, 200 items with 20
            // visible at the middle of the strip gives (int)(0.5 × 181) = 90.
            int desired = (int)(areaPos * (BookEntriesListBox.Items.Count - maxVis + 1));
            if (desired > topIndex)
                {
                // Jumping to the end first means the next ScrollIntoView comes from below, which
                // leaves the desired item at the top of the viewport. UpdateLayout applies each
                // scroll before the next step.
                BookEntriesListBox.ScrollIntoView(BookEntriesListBox.Items[BookEntriesListBox.Items.Count - 1]);
                UpdateLayout();
                }

            // Skips the scroll when the computed index runs past the last item, which can happen
            // near the bottom of the strip while maxVis is 0.
            if (desired < BookEntriesListBox.Items.Count)
                {
                BookEntriesListBox.ScrollIntoView(BookEntriesListBox.Items[desired]);
                UpdateLayout();
                }
            }

        private void InListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
            {
            // Marks the centre of the selected item's band. For example, 4 items with index 2 give
            // 0.25 × 2 + 0.125 = 0.625.
            double areaSize = 1.0 / BookEntriesListBox.Items.Count;
            overlay.SelectedPercentage = areaSize * BookEntriesListBox.SelectedIndex + areaSize / 2;

            overlay.InvalidateVisual();

            // Clearing the selection leaves SelectedColor unchanged.
            if (BookEntriesListBox.SelectedItem != null)
                SelectedColor = (DgnColor)BookEntriesListBox.SelectedItem;
            }
        }
    }
