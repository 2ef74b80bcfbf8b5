/*
 * Moves one hosted user control between an Office custom task pane and a floating window, and
 * saves and restores the layout of both as XML. Init puts the control into a ucTaskPane container
 * that the task pane wraps. SetCurrentView then moves it between that container and a HostForm,
 * raising a cancellable BeforeViewChanged first and ViewChanged after. GetXML and SetProperties
 * use the same element and attribute names, so the output of one can be read back by the other.
 * Pane size and dock position are kept both in static fields shared by every host and in per-host
 * copies.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Microsoft.Office.Tools;
using Office = Microsoft.Office.Core;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;

namespace BrireLix.OfficeTools
{
    public class TaskPaneHost
    {
        /// <summary>
        /// Both the container and the floating form are created once per host and reused for its
        /// lifetime. Closing the form is cancelled, so the same form instance keeps being reused.
        /// </summary>
        private ucTaskPane _uc = new ucTaskPane();
        private UserControl _hostedControl = null;
        private CustomTaskPane _taskPane = null;
        private HostForm _floatingForm = new HostForm();
        /// <summary>
        /// Starts as Pane, the first enum member, until SetProperties or a view change sets it.
        /// </summary>
        private ViewType _currentType;
        /// <summary>
        /// These copy the shared statics when the host is built, so a new host starts from the size
        /// and dock position last recorded by any host.
        /// </summary>
        private string _paneWidth = PaneWidth;
        private string _paneHeight = PaneHeight;
        private string _paneDockPosition = PaneDockPosition;

        /// <summary>
        /// Docked and Floating share the values of Pane and Window, so every comparison treats each
        /// alias exactly like its partner.
        /// </summary>
        public enum ViewType { Pane, Window, Docked = Pane, Floating = Window };
        public delegate void ViewChangedDelegate(ViewType newViewType);
        /// <summary>
        /// A handler sets cancel to true to stop the change before anything is moved or shown.
        /// </summary>
        public delegate void BeforeViewChangedDelegate(ViewType newViewType, ref bool cancel);

        public TaskPaneHost(string appName, UserControl hostedControl, 
            CustomTaskPaneCollection taskPanes, object window, string floatingName = null)
        {
            Init(appName, hostedControl, taskPanes, window, floatingName);
        }

        public TaskPaneHost(string appName, UserControl hostedControl,
            CustomTaskPaneCollection taskPanes, System.Drawing.Icon icon, object window, string floatingName = null)
        {
            Init(appName, hostedControl, taskPanes, window, floatingName);
            if (icon != null)
            {
                // Without an icon, the floating form keeps whatever icon it already has.
                _floatingForm.Icon = icon;
            }
        }

        private void Init(string appName, UserControl hostedControl, 
            CustomTaskPaneCollection taskPanes, object window, string floatingName)
        {
            _hostedControl = hostedControl;
            // Fill lets the control resize with whichever container currently holds it.
            _hostedControl.Dock = DockStyle.Fill;
            _uc.AddControl(_hostedControl);
            // The task pane always wraps _uc. The hosted control moves in and out of _uc, but the
            // pane's content object never changes.
            _taskPane = taskPanes.Add(_uc, appName);
            _floatingForm.Text = (floatingName == null) ? appName : floatingName;

            // This is only the initial width. The VisibleChanged handler below records the pane's
            // actual width once it is shown or hidden.
            _taskPane.Width = 1000;

            _taskPane.DockPositionChanged += (o, e) =>
            {
                // These statics are shared by every TaskPaneHost, so each host also keeps its own
                // copy, which GetXML writes for that host.
                PaneDockPosition = TaskPaneFunctions.GetDockPositionString(_taskPane.DockPosition);
                _paneDockPosition = PaneDockPosition;
            };
            // Width and height are captured when visibility changes, which also happens just
            // before the pane is hidden for the floating view.
            _taskPane.VisibleChanged += (o, e) =>
            {
                PaneWidth = _taskPane.Width.ToString();
                _paneWidth = PaneWidth;
                _paneHeight = _taskPane.Height.ToString();
                PaneHeight = _taskPane.Height.ToString();                   
            };

            // Routes the form's close button through the handler at the end of this class, which
            // keeps the form alive.
            _floatingForm.FormClosing += prj_form_FormClosing;
        }

        public static TaskPaneHost CreateTaskPaneHost(string appName, UserControl hostedControl,
            CustomTaskPaneCollection taskPanes, object window, string floatingName = null)
        {
            return new TaskPaneHost(appName, hostedControl, taskPanes, window, floatingName);
        }

        public static TaskPaneHost CreateTaskPaneHost(string appName, UserControl hostedControl,
            CustomTaskPaneCollection taskPanes, System.Drawing.Icon icon, object window, string floatingName = null)
        {
            return new TaskPaneHost(appName, hostedControl, taskPanes, icon, window, floatingName);
        }

        /// <summary>
        /// Defaults shared by every host. Each event handler and each GetXML call overwrites them.
        /// </summary>
        public static string PaneWidth = "235";
        public static string PaneHeight = "500";
        public static string PaneDockPosition = "Right";

        /// <summary>
        /// Re-applies the stored view, running the full switch and raising both events. This puts
        /// into effect a view that SetProperties loaded without showing it.
        /// </summary>
        public void Show()
        {
            CurrentViewType = _currentType;
        }

        public void ShowTaskPane()
        {
            CurrentViewType = ViewType.Pane;
        }

        public void ShowWindow()
        {
            CurrentViewType = ViewType.Window;
        }

        /// <summary>
        /// The floating form's title doubles as the app name. GetXML saves it as ProcessName, and
        /// SetFormProperties restores it from there.
        /// </summary>
        public String AppName
        {
            get { return _floatingForm.Text; }
            set { _floatingForm.Text = value; }
        }

        public CustomTaskPane TaskPane
        {
            get { return _taskPane; }
        }

        public ViewType CurrentViewType
        {
            get
            {
                return _currentType;
            }
            set
            {
                // The field is set only after the handlers run, so a cancelled change leaves
                // CurrentViewType at its previous value.
                SetCurrentView(value);
            }
        }
  
        private void SetCurrentView(ViewType newView)
        {
            bool cancel = false;
            if (BeforeViewChanged != null)
            {
                BeforeViewChanged(newView, ref cancel);
            }

            if (cancel) return;

            _currentType = newView;

            // Removing the control from the form before adding it to _uc keeps it in only one
            // parent. The ContainsControl checks stop it from being added twice when the view is
            // already set.
            if (newView == ViewType.Pane)
            {
                if (_floatingForm != null && !_floatingForm.IsDisposed)
                {
                    _floatingForm.Visible = false;
                    _floatingForm.RemoveControl(_hostedControl);                    
                }

                if (_uc != null && _hostedControl != null && _uc.ContainsControl(_hostedControl) == false)
                {
                    _uc.AddControl(_hostedControl);
                }

                if (_taskPane != null)
                {
                    _taskPane.Visible = true;
                }
            }
            else if (newView == ViewType.Window)
            {
                if (_taskPane != null)
                {
                    _taskPane.Visible = false;
                }

                if (_uc != null && _hostedControl != null)
                {
                    _uc.RemoveControl(_hostedControl);
                }

                if (_floatingForm != null && _hostedControl != null && !_floatingForm.ContainsControl(_hostedControl))
                {
                    _floatingForm.AddControl(_hostedControl);
                }

                // A minimized form is restored to its last window state before being shown, so
                // showing the window never leaves it minimized.
                if (_floatingForm != null && _floatingForm.WindowState == FormWindowState.Minimized)
                {
                    _floatingForm.WindowState = _floatingForm.GetLastWindowState();
                }

                if (_floatingForm != null && !_floatingForm.IsDisposed)
                {
                    _floatingForm.Visible = true;
                    _floatingForm.Activate();
                }
            }
            else
            {
                // Only reached for a value that matches neither member. The field has already been
                // set to that value, but nothing moves and ViewChanged is not raised.
                return;
            }

            if (ViewChanged != null)
                ViewChanged(_currentType);
        }

        public event BeforeViewChangedDelegate BeforeViewChanged;
        public event ViewChangedDelegate ViewChanged;

        public string GetXML()
        {
            StringBuilder sb = new StringBuilder();
            using(XmlWriter xw = XmlWriter.Create(sb))
            {
                xw.WriteStartElement("TaskPanePane", "");
                // The enum name is written here, and SetProperties reads it back with
                // Enum.TryParse.
                xw.WriteAttributeString("currentWindow", _currentType.ToString());

                // storage for the floating window 
                WritePaneWindowElement(xw, _floatingForm);

                // storage for the pane itself
                PaneDockPosition = _paneDockPosition;
                PaneWidth = _paneWidth;
                PaneHeight = _paneHeight;
                // WritePaneElement overwrites the statics from the live pane when it can. When
                // that read throws, it writes whatever the statics hold, and the three lines above
                // have just set those to this host's own values rather than another host's.
                WritePaneElement(xw, _taskPane);

                // finish        
                xw.WriteEndElement();
                xw.Close();
            }
            return sb.ToString();
        }

        private static void WritePaneWindowElement(XmlWriter xw, Form form)
        {
            xw.WriteStartElement("PaneWindow");

            // The form title is stored under ProcessName. SetFormProperties reads it back from
            // that attribute.
            xw.WriteAttributeString("ProcessName", form.Text);
            xw.WriteAttributeString("WindowState", form.WindowState.ToString());
            xw.WriteAttributeString("FormWidth", form.Width.ToString());
            xw.WriteAttributeString("FormHeight", form.Height.ToString());

            xw.WriteAttributeString("FormLocationX", form.Location.X.ToString());
            xw.WriteAttributeString("FormLocationY", form.Location.Y.ToString());

            xw.WriteEndElement();
        }
        private static void WritePaneElement(XmlWriter xw, CustomTaskPane pane)
        {
            xw.WriteStartElement("TaskPane");
            try
            {
                // pane settings - these are updated with events, but also here just incase
                PaneDockPosition = TaskPaneFunctions.GetDockPositionString(pane.DockPosition);
                PaneWidth = pane.Width.ToString();
                PaneHeight = pane.Height.ToString();
            }
            catch (Exception)
            {
                //calling the above can get thrown from COM saying "unable to get window property"
                //also an ArgumentException can be thrown
            }

            // These three names must match what SetPaneProperties reads.
            xw.WriteAttributeString("DockPosition", PaneDockPosition);
            xw.WriteAttributeString("TypeWidth", PaneWidth);
            xw.WriteAttributeString("TypeHeight", PaneHeight);
            xw.WriteEndElement();
        }

        public void SetProperties(String xml)
        {
            // Only the empty string returns early. Any other text must be well-formed XML, or
            // LoadXml throws.
            if (xml == String.Empty) return;

            XmlDocument xdoc = new XmlDocument();
            // With no resolver, parsing never fetches DTDs or external entities.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(xml);

            // The element indexer returns the first child element with that name, or null. A
            // missing section is skipped and leaves that window's current settings unchanged.
            XmlElement windowElm = xdoc.DocumentElement["PaneWindow"];
            if (windowElm != null)
            {
                SetFormProperties(_floatingForm, windowElm);
            }

            XmlElement paneElm = xdoc.DocumentElement["TaskPane"];
            if (paneElm != null)
            {
                SetPaneProperties(_taskPane, paneElm);
            }

            XmlAttribute currWindow = xdoc.DocumentElement.Attributes["currentWindow"];
            ViewType type;

            if (currWindow != null && Enum.TryParse<ViewType>(currWindow.Value, out type))
            {
                // This only stores the view. Nothing is shown or moved, and no event is raised
                // until Show or a view setter runs.
                _currentType = type;
            }
        }

        private static void SetFormProperties(Form form, XmlNode node)
        {
            if (node.Name != "PaneWindow")
            {
                throw new Exception("Cannot load pane data.  Incorrect node name");
            }

            // ProcessName, FormWidth, FormHeight, FormLocationX and FormLocationY are required. A
            // missing attribute throws on .Value, and a non-numeric size or position throws in
            // Convert.ToInt32. WindowState is optional, and an unparseable value is ignored.
            form.Text = node.Attributes["ProcessName"].Value;
            
            XmlAttribute attr = node.Attributes["WindowState"];
            FormWindowState state;
            if (attr != null && Enum.TryParse<FormWindowState>(attr.Value, out state))
            {
                form.WindowState = state;
            }

            form.Width = Convert.ToInt32(node.Attributes["FormWidth"].Value);
            form.Height = Convert.ToInt32(node.Attributes["FormHeight"].Value);
            form.Location = new System.Drawing.Point(
                Convert.ToInt32(node.Attributes["FormLocationX"].Value),
                Convert.ToInt32(node.Attributes["FormLocationY"].Value));
        }

        private static void SetPaneProperties(CustomTaskPane pane, XmlNode node)
        {
            if (node.Name != "TaskPane")
            {
                throw new Exception("Cannot load pane data.  Incorrect node name");
            }
       
            // The dock position is set first because it decides which size is applied. An unknown
            // name docks the pane on the right.
            pane.DockPosition = TaskPaneFunctions.GetDockPosition(node.Attributes["DockPosition"].Value);
            
            // Width is applied for Left, Right and Floating, and height for Top, Bottom and
            // Floating. For example, "Top" restores only the height, while "Float" restores both.
            if (pane.DockPosition != Office.MsoCTPDockPosition.msoCTPDockPositionBottom &&
                pane.DockPosition != Office.MsoCTPDockPosition.msoCTPDockPositionTop)
            {
                pane.Width = Convert.ToInt32(node.Attributes["TypeWidth"].Value);
            }

            if (pane.DockPosition != Office.MsoCTPDockPosition.msoCTPDockPositionLeft &&
                pane.DockPosition != Office.MsoCTPDockPosition.msoCTPDockPositionRight)
            {
                pane.Height = Convert.ToInt32(node.Attributes["TypeHeight"].Value);
            }
       }

        void prj_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Don't actually close the form, just hide it!
            e.Cancel = true;
            // The view switch hides the form and moves the control back into the pane. If a
            // BeforeViewChanged handler cancels that switch, the form simply stays open.
            ShowTaskPane();
        }
    }



    /// <summary>
    /// Custom Task Pane useronly used to hold and cleanup custom tasks hosted in the TaskPaneHost class
    /// This UserControl is created to ensure proper cleanup of the hosted controls in a custom task pane
    /// by manually removing the pane on VSTO doc_close().
    /// </summary>
    public class ucTaskPane : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        // form designer UI methods, remove if editing to add controls
        public ucTaskPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// TaskPaneHost moves the hosted control in and out of this container through these three
        /// wrappers over Controls.
        /// </summary>
        public void AddControl(UserControl uc) { Controls.Add(uc); }
        public void RemoveControl(UserControl uc) { Controls.Remove(uc); }
        public bool ContainsControl(UserControl uc) { return Controls.Contains(uc); }

        /// <summary>
        /// components is never assigned in this class, so only base.Dispose does any work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets font-based autoscaling from a 6 by 13 base and a default size of 424 by 436. Layout
        /// stays suspended while these are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucTaskPane";
            this.Size = new System.Drawing.Size(424, 436);
            this.ResumeLayout(false);
        }    
    }
}
