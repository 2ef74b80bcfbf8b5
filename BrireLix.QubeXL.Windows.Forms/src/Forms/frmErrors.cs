/*
 * Shows validation errors in a read-only, filterable grid and turns user actions on a row into two
 * events. Callers bind rows by assigning Errors. Double-clicking raises ErrorClicked with the
 * focused row. The row context menu adds a clipboard copy of the row's dependency item plus two
 * items that raise ItemNavigate, pairing that item with Value or Tree display. Both event backing
 * fields are swapped with Interlocked.CompareExchange, so subscribing needs no lock.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.QubeXL.Objects;
using static BrireLix.QubeXL.Objects.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms {
  public class frmErrors : Form {
    /// <summary>
    /// Backing delegate for ItemNavigate. It stays null until someone subscribes, which is why the
    /// menu actions invoke it with ?. and do nothing otherwise.
    /// </summary>
    private EventHandler<Pair<IDependencyItem, DisplayType>> m_itemNavigate;
    private EventHandler<ErrorInstance> m_errorClicked;

    public frmErrors() {
      InitializeComponent();
    }

    /// <summary>
    /// The add and remove accessors retry until no other thread has swapped the delegate between
    /// the read and the write, so concurrent subscriptions are never lost.
    /// </summary>
    public event EventHandler<Pair<IDependencyItem, DisplayType>> ItemNavigate {
      add {
        var prev = m_itemNavigate;
        EventHandler<Pair<IDependencyItem, DisplayType>> @event;
        do {
          @event = prev;
          // Delegate.Combine returns value itself when @event is null, so the first subscription
          // needs no special case.
          var newValue = (EventHandler<Pair<IDependencyItem, DisplayType>>)Delegate.Combine(@event, value);
          // CompareExchange returns the field as it was before the call. If that equals @event,
          // the swap took effect and the loop ends; otherwise prev now holds the newer delegate
          // and the combine is retried on it.
          prev = System.Threading.Interlocked.CompareExchange(ref m_itemNavigate, newValue, @event);
        } while (prev != @event);
      }
      remove {
        var prev = m_itemNavigate;
        EventHandler<Pair<IDependencyItem, DisplayType>> @event;
        do {
          @event = prev;
          // Delegate.Remove returns @event unchanged when value is not subscribed, and null once
          // the last handler is removed.
          var newValue = (EventHandler<Pair<IDependencyItem, DisplayType>>)Delegate.Remove(@event, value);
          prev = System.Threading.Interlocked.CompareExchange(ref m_itemNavigate, newValue, @event);
        } while (prev != @event);
      }
    }

    /// <summary>
    /// Returns null when the grid is bound to anything other than a BindingList of ErrorInstance; a
    /// BindingList lets the grid refresh as errors are added or removed.
    /// </summary>
    public BindingList<ErrorInstance> Errors {
      get => grdErrors.DataSource as BindingList<ErrorInstance>;
      set => grdErrors.DataSource = value;
    }

    /// <summary>
    /// Uses the same compare-and-swap retry as ItemNavigate, so concurrent subscribers are not
    /// lost.
    /// </summary>
    public event EventHandler<ErrorInstance> ErrorClicked {
      add {
        var prev = m_errorClicked;
        EventHandler<ErrorInstance> @event;
        do {
          @event = prev;
          var newValue = (EventHandler<ErrorInstance>)Delegate.Combine(@event, value);
          prev = System.Threading.Interlocked.CompareExchange(ref m_errorClicked, newValue, @event);
        } while (prev != @event);
      }
      remove {
        var prev = m_errorClicked;
        EventHandler<ErrorInstance> @event;
        do {
          @event = prev;
          var newValue = (EventHandler<ErrorInstance>)Delegate.Remove(@event, value);
          prev = System.Threading.Interlocked.CompareExchange(ref m_errorClicked, newValue, @event);
        } while (prev != @event);
      }
    }

    private void OpenPacket(object sender, EventArgs e) {
      // FocusedRowObject is null when no row has focus, so handlers can receive a null error.
      m_errorClicked?.Invoke(this, grdView.FocusedRowObject as ErrorInstance);
    }

    /// <summary>
    /// Items are added only for row menus, so column and footer menus stay unchanged.
    /// </summary>
    private void DisplayMenu(object sender, PopupMenuShowingEventArgs e) {
      // Tests the menu's kind before the cast below, because only row menus are assumed to be
      // DXSubMenuItem instances that accept added items.
      if (e.MenuType == GridMenuType.Row) {
        // The null-conditional chain copies null when no row is focused; SetDataObject is then
        // handed null.
        var oauthCachedTokenTemplateCopy = new DXMenuItem("Copy Model Element",
          (i, j) => Clipboard.SetDataObject((grdView.FocusedRowObject as ErrorInstance)?.DependencyItem?.ToString()), ImageResources.GetBitmap11());
        ((DXSubMenuItem)e.Menu).Items.Add(oauthCachedTokenTemplateCopy);

        var odata_kill_reloadTokenTemplateExecute = new DXMenuItem("Go to Object",
          (i, j) => {
            // Unlike the copy item, these navigation items dereference the focused row without a
            // null check.
            var selectedError = grdView.GetFocusedRow() as ErrorInstance;
            // The two navigation items differ only in the DisplayType they send: Value here, Tree
            // in the next item.
            m_itemNavigate?.Invoke(this, new Pair<IDependencyItem, DisplayType>(selectedError.DependencyItem, DisplayType.Value));
          }, ImageResources.GetBitmap09());
        ((DXSubMenuItem)e.Menu).Items.Add(odata_kill_reloadTokenTemplateExecute);

        var oauthCachedTokenNewProvider = new DXMenuItem("Go to Object in Tree",
          (i, j) => {
            var selectedError = grdView.GetFocusedRow() as ErrorInstance;
            m_itemNavigate?.Invoke(this, new Pair<IDependencyItem, DisplayType>(selectedError.DependencyItem, DisplayType.Tree));
          }, ImageResources.GetBitmap10());
        ((DXSubMenuItem)e.Menu).Items.Add(oauthCachedTokenNewProvider);
      }
    }

    /// <summary>
    /// Components may be null when the designer created no container.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      // Runs whether or not disposing is true, so the base form always releases its own resources.
      base.Dispose(disposing);
    }

    /// <summary>
    /// BeginInit and EndInit bracket the grid setup so the control applies the property changes as
    /// one batch. The Model Element column binds to the nested path Path.Item1 of each
    /// ErrorInstance, not to the DependencyItem that the menu items use.
    /// </summary>
    private void InitializeComponent() {
      this.grdErrors = new DevExpress.XtraGrid.GridControl();
      this.grdView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.col_type = new DevExpress.XtraGrid.Columns.GridColumn();
      this.col_msg = new DevExpress.XtraGrid.Columns.GridColumn();
      this.col_element = new DevExpress.XtraGrid.Columns.GridColumn();
      ((System.ComponentModel.ISupportInitialize)(this.grdErrors)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdView)).BeginInit();
      this.SuspendLayout();
      // 
      // grdErrors
      // 
      this.grdErrors.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grdErrors.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.grdErrors.Location = new System.Drawing.Point(0, 0);
      this.grdErrors.MainView = this.grdView;
      this.grdErrors.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.grdErrors.Name = "grdErrors";
      this.grdErrors.Size = new System.Drawing.Size(1659, 794);
      this.grdErrors.TabIndex = 0;
      this.grdErrors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdView});
      // 
      // grdView
      // 
      this.grdView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.col_type,
            this.col_msg,
            this.col_element});
      this.grdView.DetailHeight = 835;
      this.grdView.GridControl = this.grdErrors;
      this.grdView.Name = "grdView";
      this.grdView.OptionsBehavior.Editable = false;
      this.grdView.OptionsBehavior.ReadOnly = true;
      this.grdView.OptionsView.ShowAutoFilterRow = true;
      this.grdView.OptionsView.ShowFooter = true;
      this.grdView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.DisplayMenu);
      this.grdView.DoubleClick += new System.EventHandler(this.OpenPacket);
      // 
      // col_type
      // 
      this.col_type.Caption = "Type";
      this.col_type.FieldName = "Type";
      this.col_type.MinWidth = 53;
      this.col_type.Name = "col_type";
      this.col_type.Visible = true;
      this.col_type.VisibleIndex = 0;
      this.col_type.Width = 200;
      // 
      // col_msg
      // 
      this.col_msg.Caption = "Message";
      this.col_msg.FieldName = "Message";
      this.col_msg.MinWidth = 53;
      this.col_msg.Name = "col_msg";
      this.col_msg.Visible = true;
      this.col_msg.VisibleIndex = 1;
      this.col_msg.Width = 200;
      // 
      // col_element
      // 
      this.col_element.Caption = "Model Element";
      this.col_element.FieldName = "Path.Item1";
      this.col_element.MinWidth = 53;
      this.col_element.Name = "col_element";
      this.col_element.Visible = true;
      this.col_element.VisibleIndex = 2;
      this.col_element.Width = 200;
      // 
      // frmErrors
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1659, 794);
      this.Controls.Add(this.grdErrors);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.Name = "frmErrors";
      this.Text = "Validation results";
      ((System.ComponentModel.ISupportInitialize)(this.grdErrors)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grdView)).EndInit();
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.GridControl grdErrors;
    private DevExpress.XtraGrid.Views.Grid.GridView grdView;
    private DevExpress.XtraGrid.Columns.GridColumn col_type;
    private DevExpress.XtraGrid.Columns.GridColumn col_msg;
    private DevExpress.XtraGrid.Columns.GridColumn col_element;
  }
}
