using System;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.Commands
{
    /// <summary>
    /// C# wrapper for a MicroStation command that is a command application link.
    /// </summary>
    public class ApplicationRefCommand : MstnCommand
    {
        #region MEMBERS

        /// <summary>
        /// Defaults to true; the constructor sets it to true again, so every new command starts out
        /// journalled.
        /// </summary>
        private bool m_journalCommand = true;
        private UInt64 m_commandNumber;
        private String m_unparsed;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether the MicroStation command operation should be journalled.
        /// </summary>
        public bool JournalCommand
        {
            // U1 marshals the bool as one byte for native callers. The same attribute appears on
            // the other bool accessors below.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_journalCommand;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_journalCommand = value;
            }
        }

        /// <summary>
        /// Gets the Command number of the MicroStation command ref that this extended MicroStation
        /// command represents.
        /// </summary>
        public UInt64 CmdNumber
        {
            get
            {
                return m_commandNumber;
            }
        }

        /// <summary>
        /// Gets the command parameters that are passed to the MicroStation command ref that this
        /// extended MicroStation command represents.
        /// </summary>
        public String CmdParameters
        {
            get
            {
                return m_unparsed;
            }
        }

        #endregion

        #region CONSTRUCTORS AND FACTORY METHODS creating MstnCommands of this type.

        /// <summary>
        /// Constructor for a MicroStation command that is a command application link.
        /// </summary>
        /// <param name="commandNumber">Number of the MicroStation command.</param>
        /// <param name="taskId">Taskid of the MicroStation command.</param>
        /// <param name="unparsed">Unparsed argument for the MicroStation command.</param>
        public ApplicationRefCommand(UInt64 commandNumber, String taskId, String unparsed)
            : base()
        {
            // TaskId is a base class property; the other two values live only in this class and
            // are read back through CmdNumber and CmdParameters.
            m_journalCommand = true;
            m_commandNumber = commandNumber;
            this.TaskId = taskId;
            m_unparsed = unparsed;
        }

        /// <summary>
        /// This factory method creates a MicroStation command that is a command application link.
        /// </summary>
        /// <param name="commandNumber">Number of the MicroStation command.</param>
        /// <param name="taskId">Taskid of the MicroStation command.</param>
        /// <param name="unparsed">Unparsed argument for the MicroStation command.</param>
        /// <param name="iconSpec">An IconSpec that specifies the icon, label, and description of the MicroStation command.</param>
        /// <returns>If successful the MicroStation command. Otherwise null is returned.</returns>
        public static ApplicationRefCommand Create(UInt64 commandNumber, String taskId, String unparsed, Bentley.MstnPlatformNET.GUI.RscIconSpec iconSpec)
        {
            // This overload accepts any command number, including zero. Only the three-string
            // overload returns null for zero.
            ApplicationRefCommand cmd = new ApplicationRefCommand(commandNumber, taskId, unparsed);
            if (null != cmd)
            {
                cmd.IconSpec = iconSpec;
            }
            return cmd;
        }

        /// <summary>
        /// This factory method creates a MicroStation command that is a command application link.
        /// </summary>
        /// <param name="commandNumber">Number of the MicroStation command.</param>
        /// <param name="taskId">Taskid of the MicroStation command.</param>
        /// <returns>If successful the MicroStation command. Otherwise null is returned.</returns>
        public static ApplicationRefCommand Create(UInt64 commandNumber, String taskId)
        {
            ApplicationRefCommand cmd = new ApplicationRefCommand(commandNumber, taskId, null);
            if (null != cmd)
            {
                cmd.IconSpec = null;
            }
            return cmd;
        }

        /// <summary>
        /// This factory method creates a MicroStation command that is a command application link.
        /// </summary>
        /// <param name="commandNumber">Number of the MicroStation command.</param>
        /// <returns>If successful the MicroStation command. Otherwise null is returned.</returns>
        public static ApplicationRefCommand Create(UInt64 commandNumber)
        {
            ApplicationRefCommand cmd;
            // With no task id given, the command is bound to the "USTN" task.
            String taskId = "USTN";
            cmd = new ApplicationRefCommand(commandNumber, taskId, null);
            if (null != cmd)
            {
                cmd.IconSpec = null;
            }
            return cmd;
        }

        /// <summary>
        /// This factory method creates a MicroStation command that is a command application link.
        /// </summary>
        /// <param name="commandNumber">Number of the MicroStation command.</param>
        /// <param name="taskId">Taskid of the MicroStation command.</param>
        /// <param name="unparsed">Unparsed argument for the MicroStation command.</param>
        /// <returns>If successful the MicroStation command. Otherwise null is returned.</returns>
        public static ApplicationRefCommand Create(UInt64 commandNumber, String taskId, String unparsed)
        {
            // A zero command number gives null, not a command.
            if (0 == commandNumber)
            {
                return null;
            }
            ApplicationRefCommand cmd = new ApplicationRefCommand(commandNumber, taskId, unparsed);
            if (null != cmd)
            {
                cmd.IconSpec = null;
            }
            return cmd;
        }

        /// <summary>
        /// Determine the label and description from the IconSpec for the command
        /// and save them in the MstnCommand base class members m_commandLabel and m_description.
        /// </summary>
        public void LoadLabelAndDescriptionFromIconSpec()
        {
            // The outputs stay null unless the icon spec names a task and a non-zero icon id. When
            // they stay null, Label and Description are not touched.
            String cmdName = null;
            String cmdDescription = null;
            String tip = null;
            String bitmap = null;
            UInt64 commandNumber = 0;
            bool journalProg = false;
            if (null != this.IconSpec &&
                !String.IsNullOrWhiteSpace(this.IconSpec.TaskId) &&
                0 != this.IconSpec.IconId)
            {
                cmdName = string.Empty;
                cmdDescription = string.Empty;
                tip = string.Empty;
                bitmap = null;
                // A property can't be passed by ref, so the task id is copied to a local. Any
                // change GetIconData makes stays in the local and never reaches the IconSpec.
                string tempTaskId = this.IconSpec.TaskId;
                commandNumber =
                    Bentley.MstnPlatformNET.XDataTree.UserInterfaceMgr.GetIconData((int)this.IconSpec.Type, this.IconSpec.IconId,
                        ref tempTaskId, ref cmdName, ref cmdDescription, ref tip, ref bitmap, ref journalProg, string.Empty);
                // Label and Description change only when the icon resolves to this command's own
                // number. For example, if the icon maps to command 7 but this wraps 9, the current
                // values are kept.
                if (commandNumber == m_commandNumber)
                {
                    this.Label = cmdName;
                    this.Description = cmdDescription;
                }
            }
        }
        #endregion

        #region OVERRIDE Execute()
        /// <summary>
        /// The argument is ignored; execution always goes through SendCommand.
        /// </summary>
        public override void Execute(string unused)
        {
            this.SendCommand();
        }
        #endregion
    }
}
