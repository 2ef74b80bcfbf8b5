/*
 * Base for commands identified by a 64-bit command number and optionally tied to a task id.
 * Execute passes its parameter straight to SendCommand.
 */
using System;

namespace Bentley.MstnPlatformNET.Commands
{
    // A CommandNumberMstnCommand is a command that executes using a command number
    public abstract partial class CommandNumberMstnCommand : MstnCommand
    {
        private UInt64 m_commandNumber;
        public CommandNumberMstnCommand(UInt64 commandNumber, String taskId)
        {
            m_commandNumber = commandNumber;
            // String.Copy throws ArgumentNullException for a null task id, so pass null only
            // through the one-argument constructor, which leaves TaskId null.
            TaskId = String.Copy(taskId);
        }

        public CommandNumberMstnCommand(UInt64 commandNumber)
        {
            m_commandNumber = commandNumber;
            TaskId = null;
        }

        public override void Execute(string sParameter)
        {
            this.SendCommand(sParameter);
        }
    }
}
