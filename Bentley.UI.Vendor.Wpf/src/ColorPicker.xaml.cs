/*
 * A drop-down colour picker: the user browses an index table, an RGB editor, a colour book and a
 * gradient tab, and the chosen value is committed on OK. Each tab's change handler writes
 * WorkingColor, and that property's change callback pushes the colour back into the control for
 * its type through VisualizeSelectedColor. OnOk copies WorkingColor into SelectedColor, whose
 * callback selects the matching tab, resyncs WorkingColor and raises SelectedColorChanged. An
 * IColorPickerViewModel DataContext supplies the book provider, index colours, background index
 * and by-level colour. The OK and Cancel buttons, Escape and Enter, and activated child items
 * close the hosting RadDropDownButton or Popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Bentley.UI.Drawing;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl
        {
        /// <summary>
        /// Becomes true after the first load of the colour book from the provider. Until then,
        /// ColorPicker_Loaded does not refresh the book, so the first load happens when the book
        /// tab is selected.
        /// </summary>
        bool m_colorBookInitialized;
        /// <summary>
        /// Backing field for GradientViewModel, created lazily on first read. DataContextChanged
        /// only updates the view model after it exists.
        /// </summary>
        ColorGradientViewModel m_gradientViewModel;

        public ColorPicker()
            {
            // Runs before InitializeComponent, which is possible because ValidateSelectedTab reads
            // only the visibility dependency properties. With their defaults (map, editor and book
            // visible, gradient hidden), Table is kept.
            SelectedTab = ValidateSelectedTab (ColorMode.Table);

            InitializeComponent();

            // DataContextChanged copies the view model's values into this control's dependency
            // properties.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler (ColorPicker_DataContextChanged);
            // The true argument (handledEventsToo) makes these handlers run even for activations a
            // child has already marked handled. HidePopupOnChildItemActivated then inspects
            // Handled itself.
            this.AddHandler (RadButton.ActivateEvent, new RoutedEventHandler (HidePopupOnChildItemActivated), true);
            this.AddHandler (RadSplitButton.ActivateEvent, new RoutedEventHandler (HidePopupOnChildItemActivated), true);
            this.AddHandler (RadMenuItem.ClickEvent, new RoutedEventHandler (HidePopupOnChildItemActivated), true);

            // Loaded re-checks the tab and focuses the index input once the control is in the
            // tree.
            Loaded += new RoutedEventHandler (ColorPicker_Loaded);
            }

        /// <summary>
        /// Does nothing when no provider is set. Otherwise it loads the book collection into
        /// colorBook on the first call, or whenever the provider reports dirty data. It then clears
        /// the dirty flag so later calls skip the reload until the provider sets the flag again.
        /// </summary>
        private void ValidateColorBookValues()
            {
            var colorTableProvider = ColorBookDataProvider;
            if (null == colorTableProvider)
                {
                return;
                }

            if (colorTableProvider.ColorBookDataIsDirty || ! m_colorBookInitialized)
                {
                colorBook.Books = colorTableProvider.GetBookCollection();
                colorTableProvider.ColorBookDataIsDirty = false;
                m_colorBookInitialized = true;
                }
            }

        /// <summary>
        /// Keeps the requested mode when its tab is visible. Otherwise it falls back to the first
        /// visible tab in the order Table, Editor, Book, Gradient. Example: Gradient requested
        /// while the gradient tab is hidden and the map tab is visible gives Table. If every tab is
        /// hidden, the requested mode is returned unchanged.
        /// </summary>
        private ColorMode ValidateSelectedTab (ColorMode mode)
            {
            if ((ColorMode.Table == mode && IsColorMapTabVisible) || (ColorMode.Editor == mode && IsColorEditorTabVisible) || (ColorMode.Book == mode && IsColorBookTabVisible) || (ColorMode.Gradient == mode && IsColorGradientTabVisible))
                {
                return mode;
                }

            if (IsColorMapTabVisible)
                {
                return ColorMode.Table;
                }
            else if (IsColorEditorTabVisible)
                {
                return ColorMode.Editor;
                }
            else if (IsColorBookTabVisible)
                {
                return ColorMode.Book;
                }
            else if (IsColorGradientTabVisible)
                {
                return ColorMode.Gradient;
                }

            return mode;
            }

        /// <summary>
        /// Re-validates because visibility flags set from XAML or bindings go straight to SetValue
        /// and never run the CLR setters that revalidate. The book is refreshed here only if it was
        /// loaded before, so a dirty provider is picked up on reopening.
        /// </summary>
        private void ColorPicker_Loaded (object sender, RoutedEventArgs e)
            {
            SelectedTab = ValidateSelectedTab (SelectedTab);
            if (ColorMode.Book == SelectedTab && m_colorBookInitialized)
                {
                ValidateColorBookValues();
                }

            // Deferred to ApplicationIdle so focusing and selecting the TextBox element happen
            // after loading and layout have finished.
            Application.Current.Dispatcher.BeginInvoke (new Action(()=>
                {
                TextBox.Focus();
                TextBox.SelectAll ();
                }), DispatcherPriority.ApplicationIdle);
            }

        /// <summary>
        /// Plain object property with no change callback; this class stores it but never reads it.
        /// </summary>
        public static readonly DependencyProperty CustomContentProperty =
                                           DependencyProperty.Register ("CustomContent",
                                                                        typeof (object),
                                                                        typeof (ColorPicker));

        public object CustomContent
            {
            get
                {
                return (object) GetValue (CustomContentProperty);
                }
            set
                {
                SetValue (CustomContentProperty, value);
                }
            }

        /// <summary>
        /// The view model is created on first read, seeded with SelectedColor as it is at that
        /// moment and linked to the current DataContext when that is an IColorPickerViewModel. A
        /// setter can replace it, and DataContextChanged then relinks the replacement.
        /// </summary>
        public ColorGradientViewModel GradientViewModel
            {
            get
                {
                if (null == m_gradientViewModel)
                    {
                    m_gradientViewModel = new ColorGradientViewModel (SelectedColor);
                    m_gradientViewModel.ColorPickerViewModel = DataContext as IColorPickerViewModel;
                    }

                return m_gradientViewModel;
                }
            set
                {
                m_gradientViewModel = value;
                }
            }

        /// <summary>
        /// Determines whether [Color Map] tab is shown in the control
        /// </summary>
        public static readonly DependencyProperty IsColorMapTabVisibleProperty =
                DependencyProperty.Register ("IsColorMapTabVisible",
                                             typeof (bool),
                                             typeof (ColorPicker),
                                             new FrameworkPropertyMetadata (true, FrameworkPropertyMetadataOptions.AffectsRender)
                                            );


        /// <summary>
        /// Is [Color Map] tab visible
        /// </summary>
        public bool IsColorMapTabVisible
            {
            get
                {
                return (bool) GetValue (IsColorMapTabVisibleProperty);
                }
            set
                {
                SetValue (IsColorMapTabVisibleProperty, value);

                // This revalidation runs only when the flag is assigned through this property. A
                // binding or a direct SetValue changes the flag without moving SelectedTab.
                SelectedTab = ValidateSelectedTab (SelectedTab);
                }
            }


        /// <summary>
        /// Determines whether [Color Editor] tab is shown in the control
        /// </summary>
        public static readonly DependencyProperty IsColorEditorTabVisibleProperty =
                DependencyProperty.Register ("IsColorEditorTabVisible",
                                             typeof (bool),
                                             typeof (ColorPicker),
                                             new FrameworkPropertyMetadata (true, FrameworkPropertyMetadataOptions.AffectsRender)
                                            );


        /// <summary>
        /// Is [Color Editor] tab visible
        /// </summary>
        public bool IsColorEditorTabVisible
            {
            get
                {
                return (bool) GetValue (IsColorEditorTabVisibleProperty);
                }
            set
                {
                SetValue (IsColorEditorTabVisibleProperty, value);

                SelectedTab = ValidateSelectedTab (SelectedTab);
                }
            }


        /// <summary>
        /// Determines whether [Color Book] tab is shown in the control
        /// </summary>
        public static readonly DependencyProperty IsColorBookTabVisibleProperty =
                DependencyProperty.Register ("IsColorBookTabVisible",
                                             typeof (bool),
                                             typeof (ColorPicker),
                                             new FrameworkPropertyMetadata (true, FrameworkPropertyMetadataOptions.AffectsRender)
                                            );


        /// <summary>
        /// Is [Color Book] tab visible
        /// </summary>
        public bool IsColorBookTabVisible
            {
            get
                {
                return (bool) GetValue (IsColorBookTabVisibleProperty);
                }
            set
                {
                SetValue (IsColorBookTabVisibleProperty, value);

                SelectedTab = ValidateSelectedTab (SelectedTab);
                }
            }


        /// <summary>
        /// Determines whether [Color Gradient] tab is shown in the control
        /// </summary>
        public static readonly DependencyProperty IsColorGradientTabVisibleProperty =
                DependencyProperty.Register ("IsColorGradientTabVisible",
                                             typeof (bool),
                                             typeof (ColorPicker),
                                             new FrameworkPropertyMetadata (false, FrameworkPropertyMetadataOptions.AffectsRender)
                                            );


        /// <summary>
        /// Is [Color Gradient] tab visible
        /// </summary>
        public bool IsColorGradientTabVisible
            {
            get
                {
                return (bool) GetValue (IsColorGradientTabVisibleProperty);
                }
            set
                {
                SetValue (IsColorGradientTabVisibleProperty, value);

                // Same revalidation as the other tab flags; this flag is the only one whose
                // default is false.
                SelectedTab = ValidateSelectedTab (SelectedTab);
                }
            }


        /// <summary>
        /// Gets or sets the selected color
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty
                                        = DependencyProperty.Register ("SelectedColor",
                                                                        typeof (Bentley.UI.Drawing.DgnColor),
                                                                        typeof (ColorPicker),
                                                                        new FrameworkPropertyMetadata (OnSelectedColorPropertyChanged));


        /// <summary>
        /// Gets or sets the selected color
        /// </summary>
        public DgnColor SelectedColor
            {
            get
                {
                return (DgnColor)GetValue(SelectedColorProperty);
                }
            set
                {
                SetValue (SelectedColorProperty, value);
                }
            }


        /// <summary>
        /// Gets or sets the working color for the current picker tab visible
        /// </summary>
        public static readonly DependencyProperty WorkingColorProperty
                                        = DependencyProperty.Register ("WorkingColor",
                                                                        typeof (Bentley.UI.Drawing.DgnColor),
                                                                        typeof (ColorPicker),
                                                                        new FrameworkPropertyMetadata (OnWorkingColorPropertyChanged));


        /// <summary>
        /// Gets or sets the working color for the current picker tab visible
        /// </summary>
        public DgnColor WorkingColor
            {
            get
                {
                return (DgnColor) GetValue (WorkingColorProperty);
                }
            set
                {
                SetValue (WorkingColorProperty, value);
                }
            }


        /// <summary>
        ///  Gets or sets wich tab in the control is currently selected
        /// </summary>
        public static readonly DependencyProperty SelectedTabProperty
                                        = DependencyProperty.Register ("SelectedTab",
                                                                        typeof (ColorMode),
                                                                        typeof (ColorPicker));


        /// <summary>
        ///  Gets or sets wich tab in the control is currently selected
        /// </summary>
        public ColorMode SelectedTab
            {
            get
                {
                return (ColorMode) GetValue (SelectedTabProperty);
                }
            set
                {
                // The setter coerces the requested tab to a visible one. Values written by a
                // binding or by SetValue skip this coercion.
                value = ValidateSelectedTab (value);
                SetValue (SelectedTabProperty, value);
                }
            }


        /// <summary>
        ///  Gets or sets the index color collection
        /// </summary>
        public static readonly DependencyProperty IndexColorsProperty
                                        = DependencyProperty.Register ("IndexColors",
                                                                        typeof (ObservableCollection<DgnColor>),
                                                                        typeof (ColorPicker));


        /// <summary>
        ///  Gets or sets the index color collection
        /// </summary>
        public ObservableCollection<DgnColor> IndexColors
            {
            get
                {
                return (ObservableCollection<DgnColor>) GetValue (IndexColorsProperty);
                }
            set
                {
                SetValue (IndexColorsProperty, value);

                // Keeps BackgroundColor in step with the palette. When the current
                // BackgroundColorIndex lies inside the new collection, that entry becomes the
                // background. Example: index 0 with 256 colours gives value[0]. A null or too
                // short collection leaves BackgroundColor as it was.
                int backgroundColorIndex = BackgroundColorIndex;
                if (null != value && backgroundColorIndex >= 0 && backgroundColorIndex < value.Count)
                    {
                    BackgroundColor = value[backgroundColorIndex];
                    }
                }
            }


        /// <summary>
        /// Gets or sets the color book data provider
        /// </summary>
        public static readonly DependencyProperty ColorBookDataProviderProperty
                                        = DependencyProperty.Register ("ColorBookDataProvider",
                                                                        typeof (IColorBookDataProvider),
                                                                        typeof (ColorPicker));


        /// <summary>
        /// Gets or sets the color book data provider
        /// </summary>
        public IColorBookDataProvider ColorBookDataProvider
            {
            // Read by ValidateColorBookValues. Replacing the provider does not reload the book
            // unless the new provider reports dirty data or the book was never loaded.
            get
                {
                return (IColorBookDataProvider)GetValue(ColorBookDataProviderProperty);
                }
            set
                {
                SetValue (ColorBookDataProviderProperty, value);
                }
            }


        /// <summary>
        /// Gets or sets the current level color
        /// </summary>
        public static readonly DependencyProperty ByLevelColorProperty
                                        = DependencyProperty.Register ("ByLevelColor",
                                                                        typeof (Bentley.UI.Drawing.DgnColor),
                                                                        typeof (ColorPicker));


        /// <summary>
        /// Gets or sets the current level color
        /// </summary>
        public DgnColor ByLevelColor
            {
            // Used to build the by-level colour shown in the table and the one committed by the
            // by-level button. It is replaced by white when it is null at those points.
            get
                {
                return (DgnColor)GetValue (ByLevelColorProperty);
                }
            set
                {
                SetValue (ByLevelColorProperty, value);
                }
            }


        /// <summary>
        /// Gets or sets the cell color
        /// </summary>
        public static readonly DependencyProperty ByCellColorProperty
                                        = DependencyProperty.Register ("ByCellColor",
                                                                        typeof (Bentley.UI.Drawing.DgnColor),
                                                                        typeof (ColorPicker));


        /// <summary>
        /// Gets or sets the cell color
        /// </summary>
        public DgnColor ByCellColor
            {
            // Wrapped as a by-cell colour for display; VisualizeSelectedColor replaces a null
            // value with white.
            get
                {
                return (DgnColor) GetValue (ByCellColorProperty);
                }
            set
                {
                SetValue (ByCellColorProperty, value);
                }
            }


        /// <summary>
        /// Registered without metadata, so it defaults to 0 and has no change callback. Only the
        /// CLR setter below refreshes BackgroundColor.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorIndexProperty
                                        = DependencyProperty.Register ("BackgroundColorIndex",
                                                                        typeof (byte),
                                                                        typeof (ColorPicker));


        /// <summary>
        /// Setting the index picks BackgroundColor from IndexColors when that collection is set and
        /// long enough. Together with the IndexColors setter, this gives a consistent background
        /// whichever of the two is assigned last.
        /// </summary>
        public byte BackgroundColorIndex
            {
            get
                {
                return (byte)GetValue (BackgroundColorIndexProperty);
                }
            set
                {
                SetValue (BackgroundColorIndexProperty, value);

                if (null != IndexColors)
                    {
                        // The byte widens to an int in the range 0 to 255, so only the upper bound
                        // can fail. Example: index 200 with a 16-entry palette leaves
                        // BackgroundColor unchanged.
                        int backgroundColorIndex = value;
                        if (backgroundColorIndex >= 0 && backgroundColorIndex < IndexColors.Count)
                        {
                        BackgroundColor = IndexColors[backgroundColorIndex];
                        }
                    }
                }
            }


        public static readonly DependencyProperty BackgroundColorProperty
                                        = DependencyProperty.Register ("BackgroundColor",
                                                                        typeof (Bentley.UI.Drawing.DgnColor),
                                                                        typeof (ColorPicker));


        /// <summary>
        /// Normally derived from IndexColors and BackgroundColorIndex by their setters, but it can
        /// also be assigned directly.
        /// </summary>
        public DgnColor BackgroundColor
            {
            get
                {
                return (DgnColor)GetValue (BackgroundColorProperty);
                }
            set
                {
                SetValue (BackgroundColorProperty, value);
                }
            }

        public static readonly DependencyProperty ByLevelVisibilityProperty =
                                           DependencyProperty.Register ("ByLevelVisibility", 
                                                                        typeof (Visibility), 
                                                                        typeof (ColorPicker));

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public Visibility ByLevelVisibility
            {
            get
                {
                return (Visibility) GetValue (ByLevelVisibilityProperty);
                }
            set
                {
                SetValue (ByLevelVisibilityProperty, value);
                }
            }


        /// <summary>
        /// Acts only when the new context implements IColorPickerViewModel. Any other context,
        /// including null, leaves the previously copied values in place. IndexColors is set before
        /// BackgroundColorIndex, so the final BackgroundColor comes from the new index applied to
        /// the new palette.
        /// </summary>
        void ColorPicker_DataContextChanged (object sender, DependencyPropertyChangedEventArgs e)
            {
            if (e.NewValue is IColorPickerViewModel)
                {
                var vm = e.NewValue as IColorPickerViewModel;

                ColorBookDataProvider = vm.ColorBookDataProvider;
                IndexColors = vm.IndexColors;
                BackgroundColorIndex = vm.BackgroundColorIndex;
                ByLevelColor = vm.ByLevelColor;

                if (null != m_gradientViewModel)
                    {
                    m_gradientViewModel.ColorPickerViewModel = vm;
                    }
                }
            }

        #region Event handling

        /// <summary>
        /// Each tab handler below updates WorkingColor only when its own tab is visible, so a
        /// hidden tab's control cannot change the working colour.
        /// </summary>
        private void colorEditor_SelectedColorChanged (object sender, EventArgs e)
            {
            if (IsColorEditorTabVisible)
                {
                WorkingColor = colorEditor.SelectedColor;
                }
            }

        private void colorGradient_SelectedColorChanged (object sender, EventArgs e)
            {
            if (IsColorGradientTabVisible)
                {
                WorkingColor = GradientViewModel.Color;
                }
            }

        /// <summary>
        /// Besides updating WorkingColor, a colour picked from the book is also loaded into the RGB
        /// editor.
        /// </summary>
        private void colorBook_SelectedColorChanged (object sender, EventArgs e)
            {
            if (IsColorBookTabVisible)
                {
                WorkingColor = colorBook.SelectedColor;
                colorEditor.SelectedColor = colorBook.SelectedColor;
                }
            }

        private void colorSelector_SelectedColorChanged (object sender, EventArgs e)
            {
            if (IsColorMapTabVisible)
                {
                WorkingColor = colorSelector.SelectedColor;
                }
            }

        /// <summary>
        /// Clicking a table item commits at once, without waiting for the OK button.
        /// </summary>
        private void colorSelector_ItemClicked (object sender, EventArgs e)
            {
            OnOk();
            }

        #endregion // Event handling


        #region Event source

        /// <summary>
        /// Cancel is raised by OnCancel, Ok by OnOk, and SelectedColorChanged by
        /// OnSelectedColorChanged after the tab and working colour are synchronised.
        /// </summary>
        public event EventHandler Cancel;
        public event EventHandler Ok;
        public event EventHandler SelectedColorChanged;

        #endregion // Event source


        /// <summary>
        /// Null values and values equal to the old one are ignored. So assigning SelectedColor
        /// null, or assigning it an equal colour, neither switches tabs nor raises
        /// SelectedColorChanged.
        /// </summary>
        private static void OnSelectedColorPropertyChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var picker = d as ColorPicker;
            if ((null != picker) && (null != e.NewValue) && ! e.NewValue.Equals (e.OldValue))
                {
                picker.OnSelectedColorChanged ((DgnColor) e.NewValue);
                }
            }

        /// <summary>
        /// A null WorkingColor, as set by the by-level button, is not visualised. This keeps
        /// VisualizeSelectedColor from receiving null.
        /// </summary>
        private static void OnWorkingColorPropertyChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var picker = d as ColorPicker;
            if ((null != picker) && (null != e.NewValue) && ! e.NewValue.Equals (e.OldValue))
                {
                picker.VisualizeSelectedColor ((DgnColor) e.NewValue);
                }
            }

        /// <summary>
        /// Maps the colour type to a tab index: index, level and cell colours use 0, RGB uses 1,
        /// palette uses 2 and gradient uses 3. If WorkingColor differs, assigning it lets the
        /// WorkingColor callback update the tab's control. Otherwise the colour is visualised
        /// directly, so the control still shows it. Subscribers are notified last.
        /// </summary>
        protected virtual void OnSelectedColorChanged (DgnColor newColor)
            {
            switch (newColor.DgnColorType)
                {
                case DgnColorType.IndexBased:
                case DgnColorType.Level:
                case DgnColorType.Cell:
                    if (radTabControl.SelectedIndex != 0)
                        {
                        radTabControl.SelectedIndex = 0;
                        }
                    break;

                case DgnColorType.RGB:
                    if (radTabControl.SelectedIndex != 1)
                        {
                        radTabControl.SelectedIndex = 1;
                        }
                    break;

                case DgnColorType.PaletteBased:
                    if (radTabControl.SelectedIndex != 2)
                        {
                        radTabControl.SelectedIndex = 2;
                        }
                    break;

                case DgnColorType.Gradient:
                    if (radTabControl.SelectedIndex != 3)
                        {
                        radTabControl.SelectedIndex = 3;
                        }
                    break;
                }

            if (WorkingColor != newColor)
                {
                WorkingColor = newColor;
                }
            else
                {
                VisualizeSelectedColor (newColor);
                }

            if (null != SelectedColorChanged)
                {
                SelectedColorChanged (this, EventArgs.Empty);
                }
            }

        /// <summary>
        /// The base handler runs first. Escape cancels. Enter first moves focus to the OK button,
        /// so a focused input's LostFocus handler such as TextBox_LostFocus can apply its value
        /// before OnOk reads WorkingColor. It then raises the button's Activate event and commits.
        /// </summary>
        protected override void OnPreviewKeyDown (KeyEventArgs e)
            {
            base.OnPreviewKeyDown (e);

            if (e.Key == Key.Escape)
                {
                OnCancel();
                }
            else if (e.Key == Key.Enter)
                {
                buttonOk.Focus();
                buttonOk.RaiseEvent (new RoutedEventArgs (RadButton.ActivateEvent, buttonOk));
                OnOk();
                }
            }

        /// <summary>
        /// Tab 0 refocuses the index input once the application is idle. Tab 2 refreshes the colour
        /// book unless the working colour is palette-based. The working colour is then shown on the
        /// newly selected tab, and the preview elements are swapped. The null checks cover calls
        /// made before the named elements are assigned.
        /// </summary>
        private void OnRadTabControlSelectionChanged (object sender, RadSelectionChangedEventArgs e)
            {
            switch (radTabControl.SelectedIndex)
                {
                case 0:
                    Application.Current.Dispatcher.BeginInvoke (new Action(()=>
                        {
                        TextBox.Focus();
                        TextBox.SelectAll ();
                        }), DispatcherPriority.ApplicationIdle);
                    break;

                case 2:
                    if (null == WorkingColor || DgnColorType.PaletteBased != WorkingColor.DgnColorType)
                        {
                        ValidateColorBookValues();
                        }
                    break;
                }

            // With no working colour there is nothing to show, and the preview visibility is left
            // unchanged.
            if (null == WorkingColor)
                {
                return;
                }

            VisualizeSelectedColor (WorkingColor);

            // If selected tab its Gradient tab, display gradient in "LABEL COLOR" ctrl of Gradient OverFlow Form
            if (3 == radTabControl.SelectedIndex)
                {
                if (null != colorGradientPreview)
                    {
                    colorGradientPreview.Visibility = Visibility.Visible;
                    }
                if (null != colorPreview)
                    {
                    colorPreview.Visibility = Visibility.Collapsed;
                    }
                if (null != labelRGB)
                    {
                    // Hidden rather than Collapsed keeps the RGB label's layout space while the
                    // gradient preview is shown.
                    labelRGB.Visibility = Visibility.Hidden;
                    }
                }
            else
                {
                if (null != colorGradientPreview)
                    {
                    colorGradientPreview.Visibility = Visibility.Collapsed;
                    }
                if (null != colorPreview)
                    {
                    colorPreview.Visibility = Visibility.Visible;
                    }
                if (null != labelRGB)
                    {
                    labelRGB.Visibility = Visibility.Visible;
                    }
                }
            }

        /// <summary>
        /// Leaves SelectedColor untouched, so browsing done since opening is not committed.
        /// Subscribers run before the drop-down closes.
        /// </summary>
        protected virtual void OnCancel()
            {
            if (null != Cancel)
                {
                Cancel (this, EventArgs.Empty);
                }

            CloseDropDown();
            }

        /// <summary>
        /// Copies WorkingColor into SelectedColor only when it is non-null and different. The
        /// SelectedColor callback then switches tabs and raises SelectedColorChanged before Ok
        /// fires and the drop-down closes.
        /// </summary>
        protected virtual void OnOk()
            {
            if ((SelectedColor != WorkingColor) && null != WorkingColor)
                {
                SelectedColor = WorkingColor;
                }

            if (null != Ok)
                {
                Ok (this, EventArgs.Empty);
                }

            CloseDropDown();
            }

        private void buttonCancel_Click (object sender, RoutedEventArgs e)
            {
            OnCancel();
            }

        private void buttonOK_Click (object sender, RoutedEventArgs e)
            {
            OnOk();
            }

        /// <summary>
        /// WorkingColor is cleared first and ByLevelColor defaults to white if unset. SelectedColor
        /// becomes a Level-typed colour, wrapped when needed. Its callback then finds WorkingColor
        /// null and assigns it the new colour, so OnOk only raises Ok. If SelectedColor already
        /// equalled that colour, no callback runs, WorkingColor stays null and OnOk skips the copy.
        /// </summary>
        private void ByLevelButton_Click (object sender, RoutedEventArgs e)
            {
            WorkingColor = null;

            if (null == ByLevelColor)
                ByLevelColor = DgnColor.CreateRGBColor (0xff, 0xff, 0xff);
            if (DgnColorType.Level == ByLevelColor.DgnColorType)
                SelectedColor = ByLevelColor;
            else
                SelectedColor = DgnColor.CreateByLevelColor (ByLevelColor);

            OnOk();
            }

        /// <summary>
        /// Routes a colour to the control of its type; level and cell colours both go to the table
        /// selector. Expects a non-null colour: the property callbacks and the tab handler check
        /// for null before calling it. Defaults written here to ByLevelColor or ByCellColor persist
        /// in those properties.
        /// </summary>
        internal void VisualizeSelectedColor (DgnColor selectedColor)
            {
            switch (selectedColor.DgnColorType)
                {
                case DgnColorType.IndexBased:
                    colorSelector.SelectedColor = selectedColor;
                    break;

                case DgnColorType.RGB:
                    colorEditor.SelectedColor = selectedColor;
                    break;

                case DgnColorType.PaletteBased:
                    colorBook.SelectedColor = selectedColor;
                    break;

                case DgnColorType.Gradient:
                    GradientViewModel.Color = selectedColor;
                    break;

                // A by-level colour is shown by wrapping ByLevelColor, which becomes white when
                // unset, not by showing the incoming colour.
                case DgnColorType.Level:
                    if (null == ByLevelColor)
                        {
                        ByLevelColor = DgnColor.CreateRGBColor (0xff, 0xff, 0xff);
                        }
                    colorSelector.SelectedColor = DgnColor.CreateByLevelColor (ByLevelColor);
                    break;

                case DgnColorType.Cell:
                    if (null == ByCellColor)
                        {
                        ByCellColor = DgnColor.CreateRGBColor (0xff, 0xff, 0xff);
                        }
                    // A by-cell colour is shown through a by-cell wrapper of ByCellColor, with
                    // white used when none is set.
                    colorSelector.SelectedColor = DgnColor.CreateByCellColor (ByCellColor);
                    break;
                }
            }

        /// <summary>
        /// Turns the typed index into a colour for the table selector. The value is converted with
        /// the invariant culture; a null value converts to 0, and a fractional value is rounded. -1
        /// means by-level and -2 means by-cell on white. An index inside IndexColors picks that
        /// entry, and any other number changes nothing.
        /// </summary>
        private void TextBox_LostFocus (object sender, RoutedEventArgs e)
            {
            var indexTextBox = (RadMaskedNumericInput) sender;

            int index = System.Convert.ToInt32 (indexTextBox.Value, System.Globalization.CultureInfo.InvariantCulture);
            DgnColor indexColor = null;

            //If the user inputs -1 to the RadMaskedNumericInput textbox, such index is considered as a ByLevel index.
            if (index == -1)
                {
                indexColor = DgnColor.CreateByLevelColor (ByLevelColor);
                }
            //If the user inputs -2 to the RadMaskedNumericInput textbox, such index is considered as a ByCell index.
            else if (index == -2)
                {
                indexColor = DgnColor.CreateByCellColor (DgnColor.CreateRGBColor (0xff, 0xff, 0xff));
                }
            else if (null != IndexColors && index >= 0 && index < IndexColors.Count)
                {
                indexColor = IndexColors[index];
                }

            //If the indexed color is different that the one in the current item, update it accordingly.
            if ((null != indexColor) && colorSelector.SelectedIndex != index)
                {
                colorSelector.SelectedColor = indexColor;
                }
            }

        /// <summary>
        /// Closes the nearest RadDropDownButton ancestor, or the nearest Popup when there is no
        /// drop-down button. When hosted in neither, nothing happens.
        /// </summary>
        private void CloseDropDown()
            {
            RadDropDownButton button = this.ParentOfType<RadDropDownButton>();

            if (null != button)
                {
                button.IsOpen = false;
                }
            else
                {
                Popup popup = this.ParentOfType<Popup>();
                if (null != popup)
                    {
                    popup.IsOpen = false;
                    }
                }
            }

        /// <summary>
        /// Closes the drop-down when a button, split button or menu item inside its popup content
        /// is activated. The handler returns early when not hosted in a RadDropDownButton, or when
        /// the event is already handled or came from the drop-down button itself. With KeepOpen
        /// set, the event is marked handled and the drop-down stays open.
        /// </summary>
        protected void HidePopupOnChildItemActivated (Object sender, RoutedEventArgs e)
            {
            RadDropDownButton button = this.ParentOfType<RadDropDownButton>();
            if (null == button)
                {
                return;
                }

            RoutedEventArgs routedEventArgs = e;
            if (null != routedEventArgs)
                {
                Object origSource = routedEventArgs.OriginalSource;

                // The event that led to this handler triggered was a selection triggered by user on the combobox(eg. changing the combobox's selection item). We're not consider it as a button activated.
                if (origSource is RadComboBox)
                    {
                    return;
                    }

                if (!routedEventArgs.Handled && origSource != button)
                    {
                    if (button.KeepOpen)
                        {
                        e.Handled = true;
                        return;
                        }

                    Popup popup = this.ParentOfType<Popup>();
                    if (null != popup)
                        {
                        // skipParent true means popup.Child itself does not count; only elements
                        // below it close the drop-down.
                        bool hasChildOf = HasChildOf (popup.Child, origSource as DependencyObject, true);
                        if (hasChildOf)
                            {
                            if (button.IsOpen)
                                {
                                // Deferred through the dispatcher so the current activation
                                // finishes before the drop-down closes.
                                Dispatcher.BeginInvoke ( new Action(()=>
                                                                      {
                                                                      button.IsOpen = false;
                                                                      }));
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Walks upward from child one parent per recursive call until it reaches parent (true) or
        /// runs out of ancestors (false). It uses the visual parent, falling back to the logical
        /// Parent for a FrameworkElement with no visual parent. skipParent affects only the first
        /// comparison. Example: a button inside a grid gives true for that grid when skipParent is
        /// false, and true also when skipParent is true.
        /// </summary>
        internal static bool HasChildOf (DependencyObject parent, DependencyObject child, bool skipParent)
            {
            if (null != parent && null != child)
                {
                if (!skipParent && parent == child)
                    {
                    return true;
                    }

                FrameworkElement element = child as FrameworkElement;

                DependencyObject crtParent = System.Windows.Media.VisualTreeHelper.GetParent (child);
                if (null == crtParent && null != element)
                    {
                    crtParent = element.Parent;
                    }
                return HasChildOf (parent, crtParent, false);
                }

            return false;
            }
        }
    }
