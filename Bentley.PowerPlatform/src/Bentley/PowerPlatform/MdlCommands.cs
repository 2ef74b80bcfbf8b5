/*
 * Keeps a process-wide table of per-command rules, each keyed by a task ID and a command number,
 * where number 0 acts as a rule for the whole task. Callers fill the table through InnerList. The
 * first query sorts it once, and each later query binary-searches it. LookupCommand tries the
 * exact number first and then the task's 0 entry. The four public queries map the disposition it
 * finds to a yes/no answer, and each has its own default for commands with no rule.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.PowerPlatform
{
    /// <summary>
    /// Records are ordered by task ID, ignoring case, and then by command number, so all rules of
    /// one task sit together with the 0 entry first.
    /// </summary>
    public struct MdlCommand : IEquatable<MdlCommand>, IComparable<MdlCommand>
    {
        public string taskID;
        public ulong cmdNumber;
        public CommandDisposition cmdDisposition;

        internal MdlCommand(string taskIDArg, ulong cmdNumberArg, CommandDisposition cmdDispositionArg)
        {
            this.taskID            = taskIDArg;
            this.cmdNumber         = cmdNumberArg;
            this.cmdDisposition    = cmdDispositionArg;
        }

        public bool Equals(MdlCommand other)
        {
            // Only this record's number is checked for 0. For example,
            // ("TaskA",0).Equals(("taska",17)) is true, but ("taska",17).Equals(("TaskA",0)) is
            // false.
            return (0 == String.Compare(this.taskID, other.taskID, StringComparison.OrdinalIgnoreCase)) && ((cmdNumber == other.cmdNumber) || (0 == cmdNumber));
        }

        public int CompareTo(MdlCommand other)
        {
            // The ordinal ignore-case comparison matches the one in Equals, so "TASK" and "task"
            // land in the same group for BinarySearch.
            int cmpres = String.Compare(this.taskID, other.taskID, StringComparison.OrdinalIgnoreCase);
            if (0 != cmpres)
                return cmpres;

            // Numbers order by value, so the wildcard number 0 sorts before every other number of
            // the same task.
            ulong first = this.cmdNumber;
            ulong second = other.cmdNumber;
            // Comparing the numbers avoids subtraction, whose ulong result could not be returned
            // as an int. For example, 5 against 9 gives -1 and 9 against 5 gives 1.
            if (first != second)
            {
                var result = -1;
                if (first >= second)
                    result = -result;

                return result;
            }

            return 0;
        }
    }

    public static class MdlCommands
    {
        private static List<MdlCommand> s_InnerList;
        /// <summary>
        /// Starts false, and only LookupCommand sets it. Entries added after the first lookup are
        /// therefore not re-sorted, so callers should fill the list before querying.
        /// </summary>
        private static bool IsSorted { [return: MarshalAsAttribute(UnmanagedType.U1)] get; [param: MarshalAsAttribute(UnmanagedType.U1)] set; }

        public static List<MdlCommand> InnerList
        {
            get
            {
                if (null == s_InnerList)
                {
                    s_InnerList = new List<MdlCommand>();
                }

                return s_InnerList;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static bool LookupCommand(out MdlCommand mdlCmd, string taskID, ulong cmdNumber)
        {
            if (!IsSorted)
            {
                InnerList.Sort();
                IsSorted = true;
            }

            // The disposition stays at its default, because only the task ID and the number take
            // part in the comparison.
            MdlCommand lookupRecord = new MdlCommand();
            lookupRecord.taskID        = taskID;
            lookupRecord.cmdNumber     = cmdNumber;
            int indexOfLongest = InnerList.BinarySearch(lookupRecord);
            // For example, a query for task "T" and number 42 with only ("T",0) in the table
            // misses the first search and then finds the wildcard. A query for 0 itself skips this
            // retry.
            if (0 > indexOfLongest && 0 != cmdNumber)
            {
                // A command without its own rule falls back to the task's wildcard rule.
                lookupRecord.cmdNumber = 0;
                indexOfLongest = InnerList.BinarySearch(lookupRecord);
            }
            if (0 > indexOfLongest)
            {
                mdlCmd = new MdlCommand();
                return false;
            }

            mdlCmd = InnerList[indexOfLongest];
            // An entry whose disposition is 0 counts as no rule, although mdlCmd is still filled
            // in.
            return (0 != mdlCmd.cmdDisposition);
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCommandAllowed(string taskID, ulong cmdNumber)
        {
            MdlCommand mdlCmd;
            if (LookupCommand(out mdlCmd, taskID, cmdNumber))
            {
                // Only Disallowed blocks a command, and a command with no rule is allowed.
                return (CommandDisposition.Disallowed != mdlCmd.cmdDisposition);
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCommandHiddenOrDisallowed(string taskID, ulong cmdNumber)
        {
            MdlCommand mdlCmd;
            if (LookupCommand(out mdlCmd, taskID, cmdNumber))
            {
                CommandDisposition disposition = mdlCmd.cmdDisposition;
                // A command with no rule is neither hidden nor disallowed.
                return ((CommandDisposition.Hidden == disposition) || (CommandDisposition.Disallowed == disposition));
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCommandHidden(string taskID, ulong cmdNumber)
        {
            MdlCommand mdlCmd;
            if (LookupCommand(out mdlCmd, taskID, cmdNumber))
            {
                return (CommandDisposition.Hidden == mdlCmd.cmdDisposition);
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCommandPrivileged(string taskID, ulong cmdNumber)
        {
            MdlCommand mdlCmd;
            if (LookupCommand(out mdlCmd, taskID, cmdNumber))
            {
                // Privileged must be set explicitly, and a command with no rule is not privileged.
                return (CommandDisposition.Privileged == mdlCmd.cmdDisposition);
            }

            return false;
        }
    }
}
