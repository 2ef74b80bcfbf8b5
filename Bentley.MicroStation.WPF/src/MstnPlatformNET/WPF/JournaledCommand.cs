/*
 * Adds journaling to a wrapped command. PreExecute, an override of the HookCommand hook, records
 * the stored keyin text with InputJournalManager. This class and tooltip wrappers both implement
 * IExtractJournaledCommand, so playback can reach the journaled layer behind a UI element.
 * PlaybackCommandSource looks up a named element under a container, unwraps its command past the
 * journaling layer, and runs it with the element's own command parameter.
 */
using System;
using System.Windows.Input;
using System.Runtime.InteropServices;
using Bentley.UI.Mvvm;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// JournaledCommand is a specialized command that stores additional Event Journaling text
    /// </summary>
    public class JournaledCommand : HookCommand, IExtractJournaledCommand
        {
        /// <summary>
        /// Set by the constructor and replaceable later through Keyin. PreExecute records whatever
        /// the field holds at that moment.
        /// </summary>
        private string keyin;   // Appropriate Event Journaling text for command

        /// <summary>
        /// Gets or sets the Event Journaling text for the command
        /// </summary>
        public string Keyin
            {
            get
                {
                return keyin;
                }
            set
                {
                keyin = value;
                }
            }

        //! Construct a JournaledCommand.  This command journals the keyin string, and otherwise
        //! passes execution to the ICommand passed to the constructor.
        // Construct a JournaledCommand.  This command journals the keyin string, and otherwise
        // passes execution to the ICommand passed to the constructor.
        /// <summary>
        /// Construct a JournaledCommand.  This command journals the keyin string, and otherwise
        /// passes execution to the ICommand passed to the constructor.
        /// </summary>
        public JournaledCommand (ICommand cmd, string keyin)
            : base (cmd)
            {
            Keyin = keyin;
            }

        //! Extracts the Journaled version of the command.  For a journaled command, this is just this object.
        // Extracts the Journaled version of the command.  For a journaled command, this is just this object.
        /// <summary>
        /// Extracts the Journaled version of the command.  For a journaled command, this is just this object.
        /// </summary>
        public virtual JournaledCommand ExtractJournaledCommand ()
            {
            // Returning this lets callers treat plain journaled commands and wrappers that hold
            // one through the same interface.
            return this;
            }

        /// <summary>
        /// Journal the command keyin before execution
        /// </summary>
        /// <param name="param">Unused</param>
        public override void PreExecute (object param)
            {
            // The keyin is recorded whatever param holds. A null or empty keyin is passed on as it
            // is.
            InputJournalManager.RecordKeyin (Keyin);
            GC.KeepAlive (this);
            }

        // Attempts to find the named command source, and if found, journals and executes it.
        // Attempts to find the named command source, and if found, journals and executes it.
        [return : MarshalAs (UnmanagedType.U1)]
        public static bool PlaybackCommandSource (System.Windows.DependencyObject cmdSourceContainer, string cmdSourceName)
            {
            // Only FrameworkElement and FrameworkContentElement are searched with FindName. The
            // content-element cast is tried only when the first cast fails, and any other
            // container type leaves cmdSourceObj null, so the method returns false.
            System.Windows.FrameworkElement cmdSourceAsFrameworkElem = cmdSourceContainer as System.Windows.FrameworkElement; // if we want to try to find in FrameworkElement
            System.Windows.FrameworkContentElement cmdSourceAsContentElem = (null != cmdSourceAsFrameworkElem) ? null : cmdSourceContainer as System.Windows.FrameworkContentElement; // if we're supposed to try to find in FrameworkContentElement and FrameworkElement didn't work
            object cmdSourceObj = null;
            if (null != cmdSourceAsFrameworkElem)
                {
                cmdSourceObj = cmdSourceAsFrameworkElem.FindName (cmdSourceName);
                }
            else if (null != cmdSourceAsContentElem)
                {
                cmdSourceObj = cmdSourceAsContentElem.FindName (cmdSourceName);
                }
            // The found object must implement ICommandSource; otherwise nothing runs and false is
            // returned.
            System.Windows.Input.ICommandSource cmdObj = cmdSourceObj as System.Windows.Input.ICommandSource;
            if (null != cmdObj)
                {
                System.Windows.Input.ICommand cmd = cmdObj.Command;
                IExtractJournaledCommand extractCmd = cmd as IExtractJournaledCommand;
                // Going through IExtractJournaledCommand means a JournaledCommand and a
                // JournaledToolTipCommand wrapping one both lead to the same journaled layer.
                JournaledCommand eventJournaledCommand = (null != extractCmd) ? extractCmd.ExtractJournaledCommand () : null;

                //If the command provided can be Journaled, then extract the Journaled command
                if (null != eventJournaledCommand)
                    {
                    // The inner command is run instead of the journaling wrapper, so PreExecute is
                    // not reached on this path.
                    cmd = eventJournaledCommand.WrappedCommand;
                    }

                // Returns true only when a command was found, it accepts the element's
                // CommandParameter, and it has run. A refused CanExecute returns false without
                // executing.
                if (null != cmd && cmd.CanExecute (cmdObj.CommandParameter))
                    {
                    cmd.Execute (cmdObj.CommandParameter);
                    return true;
                    }
                }
            return false;
            }
        }
    }
