using System.Collections.Generic;

namespace Bentley.MstnPlatformNET.Commands
{
    /// <summary>
    /// A class for accessing NamedMstnCommands. This caches pre-allocated
    /// NamedMstnCommands keyed off of the named command name as a string.
    /// This is a faster way to access NamedMstnCommands to run named commands.
    /// </summary>
    public class MstnNamedCmdCache
    {
        /// <summary>
        /// Created on first read of Instance. Cached commands are never removed.
        /// </summary>
        static MstnNamedCmdCache s_instance = null;
        private Dictionary<string, NamedMstnCommand> m_NamedCmdDictionary;

        /// <summary>
        /// Private constructor - use instance method for this class.
        /// </summary>
        private MstnNamedCmdCache()
        {
            m_NamedCmdDictionary = new Dictionary<string, NamedMstnCommand>();
        }

        /// <summary>
        /// Gets the singleton instance for MstnNamedCmdCache.
        /// </summary>
        public static MstnNamedCmdCache Instance
        {
            get
            {
                if (null == s_instance)
                    s_instance = new MstnNamedCmdCache();
                return s_instance;
            }
        }

        /// <summary>
        /// Gets a NamedMstnCommand for the specified command name. If the command already
        /// exists in the cache it is simply returned. Otherwise it is created, initialized and
        /// saved in the cache. Subsequent requests for it will return it from the cache.
        /// </summary>
        /// <param name="xCommandName">Name of the named command.</param>
        /// <returns>If successful the NamedMstnCommand for the specified command name, otherwise null.</returns>
        public static NamedMstnCommand GetNamedCommand(string xCommandName)
        {
            return GetNamedCommand(xCommandName, null);
        }

        /// <summary>
        /// Gets a NamedMstnCommand for the specified command name and command parameters.
        /// If the command already exists in the cache it is simply returned. Otherwise it
        /// is created, initialized, and saved in the cache. Subsequent requests for it will
        /// return it from the cache.
        /// </summary>
        /// <param name="xCommandName">Name of the named command.</param>
        /// <param name="cmdParams">Unparsed data to be passed to the named command.</param>
        /// <returns>
        /// If successful the NamedMstnCommand for the specified command name and command parameters,
        /// otherwise null.
        /// </returns>
        public static NamedMstnCommand GetNamedCommand(string xCommandName, string cmdParams)
        {
            NamedMstnCommand namedCommand = null;
            // A null or blank name returns null and adds nothing to the cache.
            if (string.IsNullOrWhiteSpace(xCommandName))
                return null;
            string cmdPlusParams;
            // The cache key is the name alone when the params are blank, and otherwise
            // "name#params". For example, "place line" with "1" gives "place line#1". Blank params
            // share the entry of the bare name.
            if (string.IsNullOrWhiteSpace(cmdParams))
                cmdPlusParams = xCommandName;
            else
                cmdPlusParams = string.Format("{0}#{1}", xCommandName, cmdParams);
            if (Instance.m_NamedCmdDictionary.TryGetValue(cmdPlusParams, out namedCommand))
            {
                return namedCommand;
            }
            // The command is created from the name only; the parameters are attached afterwards.
            namedCommand = NamedMstnCommand.Create(xCommandName);
            // A failed create is not cached, so a later request for the same key tries again.
            if (null != namedCommand)
            {
                // Registration for UI sync events happens once, when the command is first cached.
                namedCommand.RegisterInterestInUISyncEvents();
                if (!string.IsNullOrWhiteSpace(cmdParams))
                    namedCommand.CmdParameters = cmdParams;
                Instance.m_NamedCmdDictionary[cmdPlusParams] = namedCommand;
            }
            return namedCommand;
        }
    }
}
