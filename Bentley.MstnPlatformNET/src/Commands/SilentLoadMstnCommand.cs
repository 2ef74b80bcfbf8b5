namespace Bentley.MstnPlatformNET.Commands
{
    // A SilentLoadMstnCommand is a command that executes using the SilentLoadApp statement
    public abstract partial class SilentLoadMstnCommand : LoadMstnCommand
    {
        public SilentLoadMstnCommand(string appName) : base(appName)
        {
        }

        /// <summary>
        /// Loads the application silently and, like its base, ignores the parameter.
        /// </summary>
        public override void Execute(string sParameter)
        {
            this.SilentLoadApp();
        }
    }
}
