// Stand-in for outside code: the CAD host's dialog attributes (Bentley.UI.Attributes), lifetime lists (Bentley.ResourceManagement)
// and the MDL library handle of its COM model; only what 005's window adapter and 050's dockable window name.
using System;
using System.Collections.Generic;

namespace Bentley.ResourceManagement
{
    /// <summary>Something whose lifetime the host matches, such as an add-in: what it owns is disposed with it.</summary>
    public interface IMatchLifetime { DisposableList Disposables { get; } }

    public class DisposableList
    {
        readonly List<WeakReference> weak = new List<WeakReference>();
        public int Count => weak.FindAll(w => w.IsAlive).Count;
        public void AddWeak(IDisposable item) { weak.Add(new WeakReference(item)); }
        public void RemoveWeak(IDisposable item) { weak.RemoveAll(w => !w.IsAlive || ReferenceEquals(w.Target, item)); }
    }
}

namespace Bentley.UI.Attributes
{
    [Flags]
    public enum DialogInformationStatus { Informational = 1, Broken = 2, Undocumented = 4 }

    [AttributeUsage(AttributeTargets.Class)]
    public class DialogInformationAttribute : Attribute
    {
        public string EnglishTitle { get; set; }
        public string SourceFile { get; set; }
        public string OpenKeyin { get; set; }
        public string CloseKeyin { get; set; }
        public string FeatureTrackingId { get; set; }
        public DialogInformationStatus Status { get; set; }
    }

    /// <summary>What the host knows about an open dialog; opening one is counted for feature tracking.</summary>
    public class DialogInformation
    {
        public DialogInformation(object dialog) { Dialog = dialog; }
        public object Dialog { get; }
        public static int OpenedCount { get; private set; }
        public static void FeatureTrackOpen(object dialog) { OpenedCount++; }
    }
}

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>The host's WinForms controls take the same dialog attribute.</summary>
    public class DialogInformationAttribute : Bentley.UI.Attributes.DialogInformationAttribute { }
}

namespace Bentley.Interop.MicroStationDGN
{
    public class MdlLibrary { }

    public partial class Application { public MdlLibrary MdlLib { get; } = new MdlLibrary(); }
}

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>The host's theme for WinForms dialogs: the stand-in host has one plain theme, so forms keep their look.</summary>
    public class ThemeManager
    {
        public static ThemeManager Instance { get; } = new ThemeManager();
        public void ApplyActiveTheme(System.Windows.Forms.Control control) { }
    }
}

namespace Bentley.MicroStation
{
    public enum DialogButton { DIALOGBUTTON_OK = 1, DIALOGBUTTON_CANCEL = 2, DIALOGBUTTON_YES = 5, DIALOGBUTTON_NO = 6, DIALOGBUTTON_YESTOALL = 10, DIALOGBUTTON_RETRY = 4 }
}

namespace Bentley.UI.Drawing
{
    /// <summary>The host's colour schemes for its user interface.</summary>
    public enum ColorScheme { System, BlackOnGray, WhiteOnBlack }
}
