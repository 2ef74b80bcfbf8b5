using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Bentley.UI.Drawing;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// A true color editor that hosts two linked color editors and a color eyedropper.
    /// </summary>
    public partial class TrueColorEditor : UserControl
        {
        /// <summary>
        /// The is alpha settings visible property.
        /// </summary>
        public static readonly DependencyProperty IsAlphaSettingsVisibleProperty =
            DependencyProperty.Register("IsAlphaSettingsVisible", typeof(bool), typeof(TrueColorEditor), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The is by level visible property.
        /// </summary>
        public static readonly DependencyProperty IsByLevelVisibleProperty =
            DependencyProperty.Register("IsByLevelVisible", typeof(bool), typeof(TrueColorEditor), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The is color dropper visible property.
        /// </summary>
        public static readonly DependencyProperty IsColorDropperVisibleProperty =
            DependencyProperty.Register("IsColorDropperVisible", typeof(bool), typeof(TrueColorEditor), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The selected color property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(DgnColor), typeof(TrueColorEditor), new FrameworkPropertyMetadata(DgnColor.CreateRGBColor(255, 255, 255), FrameworkPropertyMetadataOptions.AffectsRender, OnSelectedColorPropertyChanged));

        /// <summary>
        /// The ByLevelClicked routed event.
        /// </summary>
        public static readonly RoutedEvent ByLevelClickedEvent = EventManager.RegisterRoutedEvent("ByLevelClicked", RoutingStrategy.Bubble, typeof(EventHandler), typeof(TrueColorEditor));

        /// <summary>
        /// Initializes a new instance of the <see cref="TrueColorEditor"/> class.
        /// </summary>
        public TrueColorEditor()
            {
            InitializeComponent();

            // Each color editor stores its partner in Tag so that handlers in the template can
            // reach the other editor of the pair.
            radColorEditor1.Tag = radColorEditor2;
            radColorEditor2.Tag = radColorEditor1;

            // The eyedropper raises a custom routed event, so the handler is attached directly
            // with AddHandler.
            colorEyeDropper.AddHandler(TrueColorEyedropper.WorkingColorChangedEvent, new RoutedEventHandler(OnWorkingColorChanged));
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

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            TrueColorEditor ctl = d as TrueColorEditor;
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
        /// Gets or sets a value indicating whether alpha settings are visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; <c>false</c> if hidden.
        /// </value>
        public bool IsAlphaSettingsVisible
            {
            get { return (bool)GetValue(IsAlphaSettingsVisibleProperty); }
            set { SetValue(IsAlphaSettingsVisibleProperty, value); }
            }

        /// <summary>
        /// Gets or sets a value indicating whether By Level button is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; <c>false</c> if hidden.
        /// </value>
        public bool IsByLevelVisible
            {
            get { return (bool)GetValue(IsByLevelVisibleProperty); }
            set { SetValue(IsByLevelVisibleProperty, value); }
            }

        /// <summary>
        /// Gets or sets a value indicating whether color dropper button is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; <c>false</c> if hidden.
        /// </value>
        public bool IsColorDropperVisible
            {
            get { return (bool)GetValue(IsColorDropperVisibleProperty); }
            set { SetValue(IsColorDropperVisibleProperty, value); }
            }

        private void OnByLevelClick(object sender, RoutedEventArgs e)
            {
            // A bubbling event, so a parent picker can handle By Level without a reference to this
            // editor.
            RoutedEventArgs byLevelRoutedEventArgs = new RoutedEventArgs(ByLevelClickedEvent);
            RaiseEvent(byLevelRoutedEventArgs);
            }

        private void OnWorkingColorChanged(object sender, RoutedEventArgs e)
            {
            ColorChangedEventArgs colorArgs = e as ColorChangedEventArgs;
            // Skips the update when the picked color already equals the first editor's color, so
            // an unchanged pick raises no SelectedColorChanged. Only R, G and B are copied, so the
            // eyedropper result has no alpha of its own.
            if (colorArgs != null && colorArgs.NewColor != radColorEditor1.SelectedColor)
                SelectedColor = DgnColor.CreateRGBColor(colorArgs.NewColor.R, colorArgs.NewColor.G, colorArgs.NewColor.B);
            }
        }
    }
