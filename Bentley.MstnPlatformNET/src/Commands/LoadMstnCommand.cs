using System;

namespace Bentley.MstnPlatformNET.Commands
{
    // A LoadMstnCommand is a command that execures using the LoadApp statement
    public abstract partial class LoadMstnCommand : MstnCommand
    {
        protected string m_appName;

        public LoadMstnCommand(string appName)
        {
            m_appName = String.Copy(appName);
        }

        /// <summary>
        /// The parameter is ignored; execution only loads the named application.
        /// </summary>
        public override void Execute(string sParameter)
        {
            this.LoadApp();
        }
    }
}
