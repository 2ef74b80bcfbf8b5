/*
 * Lets a tooltip-bearing command that wraps a JournaledCommand take part in journal playback. The
 * constructor hands the name, command and reason delegate to ToolTipCommand, and
 * ExtractJournaledCommand returns the wrapped journaled command so PlaybackCommandSource can reach
 * it.
 */
using System.Windows.Input;
using Bentley.UI.Mvvm;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// JournaledToolTipCommand is a specialized version of CannotExecuteReasonCommand that actually
    /// wraps a JournaledCommand rather than a generic ICommand.
    /// </summary>
    public class JournaledToolTipCommand : ToolTipCommand, IExtractJournaledCommand
        {
        /// <summary>
        /// Construct a JournaledToolTipCommand and initialize its members.
        /// </summary>
        /// <param name="name">Name of this command (which should be unique)</param>
        /// <param name="cmd">JournaledCommand that this command wraps</param>
        /// <param name="getReason">Delegate to call to get the CannotExecuteReason</param>
        public JournaledToolTipCommand (string name, JournaledCommand cmd, CannotExecuteReasonCommand.GetReason getReason)
            : base (name, cmd, getReason)
            {
            }

        // Extracts the Journaled version of the command.  For the ToolTipCommand, this is just the underlying command
        // cast to the appropriate type.
        /// <summary>
        /// Extracts the Journaled version of the command.  For the ToolTipCommand, this is just the underlying command
        /// cast to the appropriate type.
        /// </summary>
        public virtual JournaledCommand ExtractJournaledCommand ()
            {
            // The as-cast yields null when WrappedCommand is not a JournaledCommand. In that case
            // PlaybackCommandSource runs the command it found without unwrapping it.
            return WrappedCommand as JournaledCommand;
            }
        }
    }
