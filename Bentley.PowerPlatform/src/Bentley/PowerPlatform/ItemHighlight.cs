using System.Linq;

namespace Bentley.PowerPlatform
{
    /// <summary>
   /// The type of commands that can be disallowed
   /// </summary>
    public enum CommandDisposition : byte
    {
        /// <summary>
        /// Item/command allowed to execute
        /// </summary>
        Allowed = 0,

        /// <summary>
        /// Item/command disallowed to execute
        /// </summary>
        Disallowed = 1,

        /// <summary>
        /// Item/command is hidden from the user
        /// </summary>
        Hidden = 2,  

        /// <summary>
        /// Item/command will be allowed to execute without any privilege check.
        /// </summary>
        Privileged = 3

    };

    /// <summary>
    /// Backed by ulong, so any 64-bit command identifier fits; MatchAny takes zero, the default
    /// value of the type.
    /// </summary>
    public enum SpecialCommands : ulong
    {
        /// <summary>
        /// Wildcard value that matches every command rather than naming one.
        /// </summary>
        MatchAny = 0,        
    }

}
