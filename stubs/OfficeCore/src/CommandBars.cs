// Stand-in for the Office core library (office.dll), not served: Office's command bars (the right-click menus of
// cells, rows and columns) as lists of controls in memory, and the COM add-in list. Nothing is drawn; Office's part,
// a click on a menu button, is CommandBarButton.Execute.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars : IEnumerable
    {
        private readonly Dictionary<string, CommandBar> _bars = new Dictionary<string, CommandBar>();
        /// <summary>A bar by its name; Office's built-in bars ("Cell", "Row", "Column", ...) exist from the start.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                var name = Index.ToString();
                if (!_bars.TryGetValue(name, out var bar)) _bars[name] = bar = new CommandBar(name);
                return bar;
            }
        }
        public int Count => _bars.Count;
        public IEnumerator GetEnumerator() => _bars.Values.GetEnumerator();
    }

    public class CommandBar
    {
        internal CommandBar(string name) { Name = name; Controls = new CommandBarControls(this); }
        public string Name { get; }
        public CommandBarControls Controls { get; }
    }

    public class CommandBarControls : IEnumerable
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();
        private readonly CommandBar _bar;
        internal CommandBarControls(CommandBar bar) { _bar = bar; }

        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl c = Type is MsoControlType t && t == MsoControlType.msoControlPopup ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            c.Parent = _bar;
            c.Owner = this;
            if (Before is int i && i >= 1 && i <= Items.Count) Items.Insert(i - 1, c); else Items.Add(c);
            return c;
        }
        public int Count => Items.Count;
        public CommandBarControl this[object Index] => Index is string s ? Items.Find(c => c.Caption == s) : Items[System.Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class CommandBarControl
    {
        internal CommandBarControls Owner;
        public CommandBar Parent { get; internal set; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string TooltipText { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public void Delete(object Temporary = null) => Owner?.Items.Remove(this);
    }

    public class CommandBarButton : CommandBarControl
    {
        public int FaceId { get; set; }
        public MsoButtonStyle Style { get; set; }
        public stdole.IPictureDisp Picture { get; set; }
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>The user clicks the button (Office's part).</summary>
        public void Execute()
        {
            bool cancel = false;
            if (Enabled) Click?.Invoke(this, ref cancel);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls => _controls ?? (_controls = new CommandBarControls(Parent));
        private CommandBarControls _controls;
    }

    /// <summary>A COM add-in loaded by the host: its program id and the object it hands out.</summary>
    public class COMAddIn
    {
        public COMAddIn(string progId, object obj) { ProgId = progId; Object = obj; }
        public string ProgId { get; }
        public object Object { get; set; }
        public bool Connect { get; set; } = true;
    }

    public class COMAddIns : List<COMAddIn>
    {
    }
}
