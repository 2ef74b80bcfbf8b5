/*
 * Base for commands defined by a key-in string. The constructor stores a copy, Keyin returns a
 * fresh copy on every read, and Execute passes its parameter to SendKeyin.
 */
using System;

namespace Bentley.MstnPlatformNET.Commands
{
    public abstract partial class KeyinMstnCommand : MstnCommand
    {
        private string m_keyin;

        public KeyinMstnCommand(string keyin)
        {
            // String.Copy throws ArgumentNullException when keyin is null, so a null key-in fails
            // at construction.
            m_keyin = String.Copy(keyin);
        }

        public override void Execute(string sParameter)
        {
            this.SendKeyin(sParameter);
        }

        public string Keyin
        {
            get
            {
                return String.Copy(m_keyin);
            }

            private set
            {
                m_keyin = String.Copy(value);
            }
        }
    }
}
