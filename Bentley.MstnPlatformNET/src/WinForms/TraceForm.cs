using System;
using System.Windows.Forms;

using Bentley.UI.Controls.WinForms;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>
    /// Tracing is off by default because the field starts false; callers switch it on through
    /// TraceEnabled.
    /// </summary>
    [DialogInformation(SourceFile = "$Source: mstn/mscore/clr/MicroStation/assemblyinc/TraceForm.h $",
                  EnglishTitle = "TraceForm",
                  Status = Bentley.UI.Attributes.DialogInformationStatus.Informational | Bentley.UI.Attributes.DialogInformationStatus.Broken)]
    public class TraceForm : Form
       {
       /// Event Tracing on receipt of windows message
       bool m_tracing;

       /// <summary>
       /// C# default constructor
       /// </summary>
       public TraceForm()
           {
           }


       /// <summary>
       /// Trace processDialogMessage function
       /// </summary>
       [return: MarshalAs(UnmanagedType.I1)]
       public override bool PreProcessMessage(ref Message msg)
           {
           // The message is logged both before and after base processing so the trace pairs each
           // message with its result.
           if (TraceEnabled)
               TraceString("PreProcessMessage ", msg.ToString());
           bool processed = base.PreProcessMessage(ref msg);
           if (TraceEnabled)
               TraceString("     PreProcessMessage RESULT", processed.ToString());
           return processed;
           }

       /// <summary>
       /// Trace windows message for default process
       /// </summary>
       protected override void DefWndProc(ref Message s)
           {
           bool tracing;

           // The trace number is read before base processing, so the result line reuses the value
           // from before the message was handled.
           Int32 uTraceNumber = Utils.TraceNumber;
           // The decision is made once, so the before and after lines are either both written or
           // both skipped.
           tracing = TraceMessageType(s.Msg);

           if (tracing)
               TraceString("DefWndProc: ", s.ToString());
           base.DefWndProc(ref s);
           // Only non-zero results are logged, which keeps the trace short for messages that
           // return zero.
           if (tracing && s.Result != (IntPtr)0)
               Utils.TraceString("DefWndProc: the result of event ", uTraceNumber.ToString(), " is ", s.Result.ToString());
           }

       /// <summary>
       /// Trace on enter event receipt
       /// </summary>
       protected override void OnEnter(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnEnter: ", "");
           base.OnEnter(s);
           }
       /// <summary>
       /// Trace on gotFocus event receipt
       /// </summary>
       protected override void OnGotFocus(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnGotFocus: ", "");
           base.OnGotFocus(s);
           }
       /// <summary>
       /// Trace onkeydown event receipt
       /// </summary>
       protected override void OnKeyDown(KeyEventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnKeyDown: ", s.ToString());
           base.OnKeyDown(s);
           }
       /// <summary>
       /// Trace onkeypress event receipt
       /// </summary>
       protected override void OnKeyPress(KeyPressEventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnKeyPress: ", s.ToString());
           base.OnKeyPress(s);
           }
       /// <summary>
       /// Trace onkeyup event receipt
       /// </summary>
       protected override void OnKeyUp(KeyEventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnKeyUp: ", s.ToString());
           base.OnKeyUp(s);
           }
       /// <summary>
       /// Trace onlost focus event receipt
       /// </summary>
       protected override void OnLeave(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnLeave: ", "");
           base.OnLeave(s);
           }
       /// <summary>
       /// Trace onlocation event receipt
       /// </summary>
       protected override void OnLocationChanged(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnLocationChanged: ", "");
           base.OnLocationChanged(s);
           }
       /// <summary>
       /// Trace onhandle created event receipt
       /// </summary>
       protected override void OnHandleCreated(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnHandledCreated", "");
           base.OnHandleCreated(s);
           }
       /// <summary>
       /// Trace onlost focus event receipt
       /// </summary>
       protected override void OnLostFocus(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnLostFocus: ", "");
           base.OnLostFocus(s);
           }
       /// <summary>
       /// Trace on notify message event receipt
       /// </summary>
       protected override void OnNotifyMessage(Message s)
           {
           if (TraceEnabled)
               TraceString("OnNotifyMessage: ", s.ToString());
           base.OnNotifyMessage(s);
           }
       /// <summary>
       /// Trace on parent changed event receipt
       /// </summary>
       protected override void OnParentChanged(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnParentChanged: ", "");
           base.OnParentChanged(s);
           }
       /// <summary>
       /// Trace on parent enabled changed event receipt
       /// </summary>
       protected override void OnParentEnabledChanged(EventArgs s)
           {
           if (TraceEnabled)
               TraceString("OnParentEnabledChanged: ", "");
           base.OnParentEnabledChanged(s);
           }
       /// <summary>
       /// Trace ProcessDialogChar function
       /// </summary>
       [return: MarshalAs(UnmanagedType.I1)]
       protected override bool ProcessDialogChar([MarshalAs(UnmanagedType.U2)]char code)
           {
           if (TraceEnabled)
               TraceString("ProcessDialogChar ", code.ToString());
           bool processed = base.ProcessDialogChar(code);
           if (TraceEnabled)
               TraceString("     ProcessDialogChar RESULT", processed.ToString());

           return processed;
           }

       /// <summary>
       /// Trace ProcessDialogKey function
       /// </summary>
       [return: MarshalAs(UnmanagedType.I1)]
       protected override bool ProcessDialogKey(Keys keyData)
           {
           bool processed;
           if (TraceEnabled)
               TraceString("ProcessDialogKey ", keyData.ToString());
           processed = base.ProcessDialogKey(keyData);
           if (TraceEnabled)
               TraceString("     ProcessDialogKey RESULT", processed.ToString());

           return processed;
           }

       /// <summary>
       /// Trace ProcessMnemonic function
       /// </summary>
       [return: MarshalAs(UnmanagedType.I1)]
       protected override bool ProcessMnemonic([MarshalAs(UnmanagedType.U2)]char s)
           {
           if (TraceEnabled)
               TraceString("ProcessMnemonic: ", "");
           return base.ProcessMnemonic(s);

           }
       /// <summary>
       /// Trace ProcessTabKey function
       /// </summary>
       [return: MarshalAs(UnmanagedType.I1)]
       protected override bool ProcessTabKey([MarshalAs(UnmanagedType.U1)]bool forward)
           {
           if (TraceEnabled)
               TraceString("ProcessTabKey: ", "");
           return base.ProcessTabKey(forward);
           }
       /// <summary>
       /// Trace function
       /// </summary>
       protected override void Select([MarshalAs(UnmanagedType.U1)]bool directed, [MarshalAs(UnmanagedType.U1)]bool forward)
           {
           if (TraceEnabled)
               TraceString("Select: ", "");
           base.Select(directed, forward);
           }
       /// <summary>
       /// Applies the active theme when the form loads
       /// </summary>
       protected override void OnLoad(EventArgs s)
           {
           // The base is called first so Load subscribers run before the active theme is applied
           // to the form.
           base.OnLoad(s);
           Bentley.UI.Controls.WinForms.ThemeManager.Instance.ApplyActiveTheme(this);

           }

       /// <summary>
       /// Gets or sets whether tracing is enabled
       /// </summary>
       protected bool TraceEnabled
           {
           set { m_tracing = value; }
           get { return m_tracing; }
           }
       /// <summary>
       /// Invokes server tracing of string 1 concatenated with string2 concatentated with string3
       /// </summary>
       protected void TraceString(string s1, string s2, string s3)
           {
           Utils.TraceString(this, s1, s2, s3);
           }

       /// <summary>
       /// Invokes server tracing of string 1 concatenated with string2concatenated
       /// </summary>
       protected void TraceString(string s1, string s2)
           {
           Utils.TraceString(this, s1, s2);
           }

       /// <summary>
       /// Invokes server tracing of string 1
       /// </summary>
       protected void TraceString(string s1)
           {
           Utils.TraceString(this, s1);
           }

       [return: MarshalAs(UnmanagedType.I1)]
       private bool TraceMessageType(Int32 messageNumber)
           {
           // With tracing disabled no message type is traced, whatever its number.
           if (!TraceEnabled)
               return false;

           // Listed messages either force tracing or suppress it; any message not listed is
           // traced.
           switch (messageNumber)
               {
               case 5:
               case 71:   // WM_WINDOWPOSCHANGED
                   return true;

               // These are suppressed, including WM_SETCURSOR and WM_MOUSEMOVE by their labels,
               // since they would otherwise flood the trace.
               case 160:
               case 32:   // WM_SETCURSOR

               case 43:
               case 275:
               case 307:
               case 309:
               case 512:     // WM_MOUSEMOVE
               case 132:
               case 1281:

                   return false;
               }
           return true;
           }
       }
    }
