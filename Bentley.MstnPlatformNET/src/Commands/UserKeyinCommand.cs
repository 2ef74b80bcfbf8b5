/*
 * Command built from a user-supplied key-in string and created through the static Create methods,
 * which refuse blank input. It carries flags for synchronized and journaled key-in handling. When
 * no owner is set, it reports a localized user label as its owner.
 */
using System.Runtime.InteropServices;
using Bentley.Internal.MstnPlatformNET;

namespace Bentley.MstnPlatformNET.Commands
{
    public class UserKeyinCommand : MstnCommand
    {
        private string m_keyin;
        private bool m_useSynchronizedKeyin;
        private bool m_journalKeyin;
        public bool UseSychronizedKeyin
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_useSynchronizedKeyin;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_useSynchronizedKeyin = value;
            }
        }

        public bool JournalKeyin
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_journalKeyin;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_journalKeyin = value;
            }
        }
        public string Keyin
        {
            get
            {
                return this.m_keyin;
            }
            set
            {
                this.m_keyin = value;
            }
        }
        /// <summary>
        /// Journaling is on by default and synchronized key-in stays false. Unlike
        /// KeyinMstnCommand, the string is stored as given, without String.Copy.
        /// </summary>
        protected UserKeyinCommand(string commandString)
        {
            this.m_keyin = commandString;
            this.m_journalKeyin = true;
        }
        /// <summary>
        /// Returns null rather than throwing for a null, empty or whitespace-only command string,
        /// so callers must check the result before use.
        /// </summary>
        public static UserKeyinCommand Create(string commandString, string iconName)
        {
            if (string.IsNullOrWhiteSpace(commandString))
            {
                return null;
            }
            UserKeyinCommand command = new UserKeyinCommand(commandString);
            command.IconName = iconName;
            return command;
        }
        public static UserKeyinCommand Create(string commandString)
        {
            if (string.IsNullOrWhiteSpace(commandString))
            {
                return null;
            }
            return new UserKeyinCommand(commandString);
        }
        /// <summary>
        /// A blank owner is replaced on read by the string looked up for LABEL_User, and that
        /// string is stored, so later reads skip the lookup. Setting a blank value again makes the
        /// next read repeat the lookup.
        /// </summary>
        public override string Owner
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.m_owner))
                {
                    this.m_owner = I18N.GetString("LABEL_User");
                }
                return this.m_owner;
            }
            set
            {
                this.m_owner = value;
            }
        }
    }
}
