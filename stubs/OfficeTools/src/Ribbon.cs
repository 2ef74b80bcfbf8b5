// Stand-in for the VSTO ribbon runtime (Microsoft.Office.Tools.Ribbon in Microsoft.Office.Tools.Common), not served:
// a ribbon is a tree of tabs, groups and controls held in memory; nothing is drawn. Office's part, a click on a
// control, is PerformClick (check boxes and toggles flip their Checked state first, as Office does).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// Each ribbon built on a factory adds itself to that factory's list, which is how
    /// RibbonCollectionBase finds a ribbon by type; PerformClick and the OnClick overrides stand in
    /// for Office's clicks.
    /// </summary>
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public interface IRibbonExtension
    {
    }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
        public RibbonToggleButton CreateRibbonToggleButton() => new RibbonToggleButton();
        public RibbonMenu CreateRibbonMenu() => new RibbonMenu();
        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
    }

    public abstract class RibbonBase : Component, IRibbonExtension
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event RibbonUIEventHandler Load;
        /// <summary>
        /// Nothing in this stub raises Close, while Office raises it when the ribbon is unloaded.
        /// </summary>
        public event EventHandler Close;

        /// <summary>Office loaded the ribbon (called by the add-in base).</summary>
        internal void OnLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
    }

    /// <summary>The ribbons of an add-in, by type (Globals.Ribbons).</summary>
    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;
        protected RibbonCollectionBase(RibbonFactory factory) { _factory = factory; }
        protected T GetRibbon<T>() where T : RibbonBase => _factory.Ribbons.OfType<T>().FirstOrDefault();
    }

    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; }
        public object Tag { get; set; }
    }

    public class RibbonTab : RibbonComponent
    {
        public string Label { get; set; }
        public string ControlId { get; set; }
        public bool Visible { get; set; } = true;
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        /// <summary>The user clicks the control in Office (nothing happens when it is disabled or hidden).</summary>
        public void PerformClick()
        {
            if (!Enabled || !Visible) return;
            OnClick();
        }
        internal virtual void OnClick() { }
    }

    public class RibbonButton : RibbonControl
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public object ControlSize { get; set; }
        public event RibbonControlEventHandler Click;
        internal override void OnClick() => Click?.Invoke(this, new RibbonControlEventArgs(this));
    }

    public class RibbonCheckBox : RibbonControl
    {
        public string Label { get; set; }
        public string SuperTip { get; set; }
        public bool Checked { get; set; }
        public event RibbonControlEventHandler Click;
        internal override void OnClick() { Checked = !Checked; Click?.Invoke(this, new RibbonControlEventArgs(this)); }
    }

    public class RibbonToggleButton : RibbonCheckBox
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonMenu : RibbonControl
    {
        public string Label { get; set; }
        public string SuperTip { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public bool Dynamic { get; set; }
        /// <summary>
        /// Items can be changed at any time in this stub; VSTO lets them change after the ribbon
        /// has loaded only when Dynamic is true.
        /// </summary>
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }
}
