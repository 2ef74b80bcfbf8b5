/*
 * Lets a navigation-tree drag produce Windows Forms data for a DGN EC instance. A new instance
 * registers itself with the shared AUIDragNDropExecutor, and Dispose unregisters it.
 * ExecuteCommand takes the dragged NavNode's instance and first tries to describe it as a model,
 * as XML text with the main window handle, file name, model name, model id and dimensionality. If
 * that gives nothing, it falls back to GetDataObjectFromNamedView. The drag-event callbacks are
 * empty, so all of the work happens when the data object is requested. GetInstance creates one
 * shared instance on first use.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem.Session;

namespace Bentley.DgnPlatformNET.ECPresentationNET
{
    public partial class DgnDragDropExtension : IAUIDragNDropExecutor, IDisposable
        {
        private static DgnDragDropExtension s_singleton;
        /// <summary>
        /// Static, so the clipboard format name is registered only once per process however many
        /// instances are constructed.
        /// </summary>
        private static bool s_elementSelectionClipFormatRegistered;

        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern uint RegisterClipboardFormat(string lpszFormat);
        private static int s_elementSelectionClipFormat;

        public DgnDragDropExtension()
            {
            if (!s_elementSelectionClipFormatRegistered)
                {
                s_elementSelectionClipFormatRegistered = true;
                // Windows returns the same format ID every time the same name is registered, and 0
                // if registration fails.
                s_elementSelectionClipFormat = (int)RegisterClipboardFormat("MicroStation Element Selection");
                }

            // Every construction registers, including instances not made through GetInstance, so
            // each one must be disposed before it stops receiving drag commands.
            Bentley.EC.AbstractUI.AUIDragNDropExecutor.GetInstance().RegisterExtension(this);
            }

        private void Unregister()
            {
            Bentley.EC.AbstractUI.AUIDragNDropExecutor.GetInstance().UnregisterExtension(this);
            }

        public virtual System.Windows.Forms.IDataObject ExecuteCommand(ECSession session, Hashtable args, Hashtable context)
        {
        // Returns null, meaning no drag data, when args has no "DragNode" entry or it is not a
        // NavNode, or when the node's instance is not an IDgnECInstance.
        NavNode node = args["DragNode"] as NavNode;
        if (null == node)
        return null;

        IDgnECInstance instance = node.IECInstance as IDgnECInstance;
        if (null == instance)
        return null;

        System.Windows.Forms.IDataObject dataObject = GetDataObjectFromModel(instance);
        if (null != dataObject)
        return dataObject;

        return GetDataObjectFromNamedView(instance);
        }

        public virtual void DragDrop(ECSession session, Hashtable context, System.Windows.Forms.DragEventArgs eventArgs)
            {
            }

        public virtual void DragEnter(ECSession session, Hashtable context, System.Windows.Forms.DragEventArgs eventArgs)
            {
            }

        public virtual void DragLeave(ECSession session, Hashtable context, EventArgs eventArgs)
            {
            }

        public virtual void GiveFeedback(ECSession session, Hashtable context, System.Windows.Forms.GiveFeedbackEventArgs eventArgs)
            {
            }

        public virtual void DragOver(ECSession session, Hashtable context, System.Windows.Forms.DragEventArgs eventArgs)
            {
            }

        public virtual void QueryContinueDrag(ECSession session, Hashtable context, System.Windows.Forms.QueryContinueDragEventArgs eventArgs)
            {
            }

        bool IsGraphical(IDgnECInstance instance)
            {
            Element el = instance.Element;
            if (null == el)
                {
                return false;
                }
            return el.IsGraphics;
            }

        void AddClipBoardData(System.Windows.Forms.IDataObject dataObject, string type, string data)
            {
            System.Text.Encoding enc = System.Text.Encoding.Default;
            // One byte more than the encoded text, for a terminating zero. For example, "abc" in
            // the system ANSI code page (Encoding.Default) gives 4 bytes: a, b, c, 0.
            Byte[] bytes = new Byte[enc.GetByteCount(data) + 1];
            enc.GetBytes(data, 0, data.Length, bytes, 0);
            bytes[bytes.Length - 1] = 0;
            // With autoConvert false, the data is offered only under the given format name.
            dataObject.SetData(type, false, new System.IO.MemoryStream(bytes));
            }

        string GetElementSelectionString()
            {
            IntPtr hwnd = Process.GetCurrentProcess().MainWindowHandle;
            // The window handle is inserted as a decimal number, and the inner selection element
            // is written escaped because it sits inside the data attribute.
            string data = @"<bsicliproot MSTOPWINDOWID=""" + hwnd.ToInt32() + @"""><datanode formatName=""MicroStation Element Selection"" data=""&lt;elementselection/&gt;""/></bsicliproot>";
            return data;
            }

        System.Windows.Forms.IDataObject GetDataObjectFromModel(IDgnECInstance instance)
            {
            // Only instances of the GeneralModelProperties class in DgnModelSchema qualify;
            // anything else returns null so that ExecuteCommand tries the named-view path.
            if (!instance.ClassDefinition.IsOfClass("GeneralModelProperties", "DgnModelSchema"))
                return null;

            DgnModel model = instance.Model;
            if (null == model)
                return null;

            IntPtr hwnd = Process.GetCurrentProcess().MainWindowHandle;
            // The inner ModelList XML is escaped with &lt;, &gt; and &quot; because it is the
            // value of the datanode's data attribute. {0} is the window handle, {1} the file name,
            // {2} the model name, {3} the model id and {4} the model's Is3d flag.
            String data = String.Format("<bsicliproot MSTOPWINDOWID=\"{0}\">" +
                "<datanode formatName=\"MicroStation Model List v2\" data=\"&lt;ModelList&gt;&lt;Models&gt;&lt;Model fileName=&quot;{1}&quot; name=&quot;{2}&quot; id=&quot;{3}&quot; is3D=&quot;{4}&quot;/&gt;&lt;/Models&gt;&lt;/ModelList&gt;\"/></bsicliproot>",
                hwnd.ToInt32(), System.Security.SecurityElement.Escape(System.Security.SecurityElement.Escape(model.GetDgnFile().GetFileName())),
                System.Security.SecurityElement.Escape(System.Security.SecurityElement.Escape(model.ModelName)), model.GetModelId(), model.GetModelInfo().Is3d);

            System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();
            // Stored as plain text, so drop targets receive the XML as a string rather than under
            // a custom format.
            dataObject.SetText(data);
            return dataObject;
            }

        public static DgnDragDropExtension GetInstance()
            {
            // Created on first call without locking; creating it also registers it with the
            // executor.
            if (null == s_singleton)
                {
                s_singleton = new DgnDragDropExtension();
                }
            return s_singleton;
            }

        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                // Only an explicit Dispose unregisters; there is no finalizer path, so an
                // undisposed instance stays registered.
                Bentley.EC.AbstractUI.AUIDragNDropExecutor.GetInstance().UnregisterExtension(this);
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
