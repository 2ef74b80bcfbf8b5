/*
 * Base for platform commands that decides whether a command is allowed, enabled, shown and
 * toggled. It combines a feature aspect check, optional named expressions and plain flags.
 * Expression results and the aspect check are cached behind dirty bits. All bits start set, each
 * getter re-evaluates only while its bit is set, and the expression bits are cleared only after
 * RegisterInterestInUISyncEvents has run. UI sync events arriving through OnUserInterfaceSyncEvent
 * set the execute and display bits again, so those expressions are recomputed on the next read.
 * Subclasses supply Execute.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MicroStation;
using Bentley.MstnPlatformNET.GUI;
using Bentley.PowerPlatform;

namespace Bentley.MstnPlatformNET.Commands
{
    public abstract class MstnCommand : IMstnCommand, IUISyncEventMonitor
    {
        /// <summary>
        /// Cached results of the enable, show and toggle expressions, valid only while the matching
        /// dirty bit is clear.
        /// </summary>
        private bool m_expressionAllowsExecute;
        private bool m_expressionAllowsDisplay;
        private bool m_expressionToggleSet;
        private bool m_isToggleSet;
        /// <summary>
        /// Flags written by the CanExecute, CanDisplay and IsToggleSet setters. Each is ANDed with
        /// the aspect check or expression result rather than returned alone.
        /// </summary>
        private bool m_canExecute;
        private bool m_canDisplay;

        /// <summary>
        /// One bit per cached value in m_DirtyTypes; a set bit means the value must be recomputed
        /// on the next read.
        /// </summary>
        private const uint DIRTYBITS_ALLOWSEXECUTE = 1U;
        private const uint DIRTYBITS_ALLOWSDISPLAY = 2U;
        private const uint DIRTYBITS_TOGGLESET = 4U;
        private const uint DIRTYBITS_ISALLOWED = 8U;
        /// <summary>
        /// Covers all sixteen low bits, so every cached value above counts as dirty.
        /// </summary>
        private const uint DIRTYBITS_ALL = 65535U;
        private uint m_DirtyTypes;

        /// <summary>
        /// This class never assigns the field, so the base FeatureAspectID returns 0, which
        /// IsAllowed treats as no restriction; subclasses override the property instead.
        /// </summary>
        private AspectID m_featureAspectID;

        protected bool m_isAllowed;
        protected bool m_isUserNamedCommand;
        protected string m_taskId;
        protected string m_owner;
        protected string m_iconName;
        protected string m_CommandId;
        protected string m_UISyncEvents;

        private RscIconSpec m_RscIconSpec;

        protected string m_label;
        protected string m_description;
        /// <summary>
        /// The show expression, if any.
        /// </summary>
        protected string m_showExpression;
        /// <summary>
        /// The enable expression, if any.
        /// </summary>
        protected string m_enableExpression;

        /// <summary>
        /// The toggle expression, if any.
        /// </summary>
        protected string m_toggleExpression;

        /// <summary>
        /// The mark expression, if any.
        /// </summary>
        protected string m_markExpression;

        protected string m_acceleratorString;

        private UISyncInterestList m_UISyncInterestList;

        /// <summary>
        /// Set by RegisterInterestInUISyncEvents. Until then the expression getters never clear
        /// their dirty bits, so every read evaluates the expression afresh.
        /// </summary>
        private bool m_registeredForEvents;

        public abstract void Execute(string sParameter);

        public virtual string CommandId
        {
            set
            {
                this.m_CommandId = value;
            }
            get
            {
                return this.m_CommandId;
            }
        }

        /// <summary>
        /// A blank expression counts as true; otherwise the expression is evaluated with true as
        /// the fallback.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool EvaluateCriteriaAsBool(string expression)
        {
            return (string.IsNullOrWhiteSpace(expression)) || NamedExpressionManager.EvaluateAsCriteria(expression, null, true);
        }

        /// <summary>
        /// Like the overload above, but the caller chooses the result for a blank expression and
        /// the fallback.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool EvaluateCriteriaAsBool(string expression, [MarshalAs(UnmanagedType.U1)] bool defaultValue)
        {
            return (string.IsNullOrWhiteSpace(expression)) ? defaultValue : NamedExpressionManager.EvaluateAsCriteria(expression, null, defaultValue);
        }

        /// <summary>
        /// Integer form: a null, empty or whitespace expression yields defaultValue without any
        /// evaluation.
        /// </summary>
        protected int EvaluateCriteriaAsInt(string expression, int defaultValue)
        {
            return (string.IsNullOrWhiteSpace(expression)) ? defaultValue : NamedExpressionManager.EvaluateAsInt(expression, null, defaultValue);
        }

        /// <summary>
        /// Starts permissive: allowed, executable and displayable, with the toggle off and every
        /// cached value marked dirty so that first reads evaluate.
        /// </summary>
        protected MstnCommand()
        {
            this.m_canExecute = true;
            this.m_canDisplay = true;
            this.m_isAllowed = true;
            this.m_isToggleSet = false;
            this.m_expressionAllowsExecute = true;
            this.m_expressionAllowsDisplay = true;
            this.m_expressionToggleSet = false;
            this.m_DirtyTypes = DIRTYBITS_ALL;
            this.m_registeredForEvents = false;
        }

        /// <summary>
        /// Runs once per instance because the flag is set before anything else. A later call does
        /// nothing, even if UISyncEvents was blank the first time and set afterward. When no
        /// interest list exists yet, the '|'-separated event names become sync interests, with
        /// empty entries dropped; for example "A||B" yields interests for A and B. Assigning the
        /// list through SyncInterestList is what registers this command as a monitor.
        /// </summary>
        public void RegisterInterestInUISyncEvents()
        {
            if (!m_registeredForEvents)
            {
                m_registeredForEvents = true;

                if ((null != this.SyncInterestList) ||
                 !string.IsNullOrWhiteSpace(UISyncEvents))
                {
                    if (null == this.SyncInterestList)
                    {
                        UISyncInterestList list = new UISyncInterestList();
                        String[] array = UISyncEvents.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < array.Length; i++)
                        {
                            String eventStr = array[i];
                            list.AddSyncInterest(UMDialogManager.GetSyncInterest(eventStr));
                        }

                        this.SyncInterestList = list;
                    }
                }
            }
        }

        /// <summary>
        /// The masks are not inspected: any event marks the execute and display caches dirty, but
        /// only while the command is allowed. The toggle and allowed bits are left unchanged.
        /// </summary>
        public virtual void OnUserInterfaceSyncEvent(uint[] eventMasks)
        {
            if (IsAllowed)
            {
                this.m_DirtyTypes |= DIRTYBITS_ALLOWSEXECUTE | DIRTYBITS_ALLOWSDISPLAY;
            }
        }

        public virtual bool IsUserNamedCommand
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_isUserNamedCommand;
            }
        }

        public virtual UISyncInterestList SyncInterestList
        {
            get
            {
                return m_UISyncInterestList;
            }

            // Registers this command with the dialog manager provider only when the list goes from
            // null to non-null. Replacing an existing list just swaps the reference, and nothing
            // is registered when no provider exists.
            set
            {
                UISyncInterestList oldList = m_UISyncInterestList;

                if (value != oldList)
                {
                    if (oldList == null)
                    {
                        m_UISyncInterestList = value;

                        IDialogManager dm = UMDialogManager.Provider;

                        if (null != dm)
                        {
                            dm.RegisterUISyncEventMonitor(this);
                        }
                    }
                    else
                    {
                        m_UISyncInterestList = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true without evaluation when no enable expression is set. While the cache is
        /// dirty and the session is closing the master file, not ready for UI processing or inside
        /// a view update, it returns false. In that case the bit stays set, so the next read tries
        /// again.
        /// </summary>
        protected virtual bool ExpressionAllowsExecute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (!HasEnableExpression())
                {
                    return true;
                }
                if (0U != (this.m_DirtyTypes & DIRTYBITS_ALLOWSEXECUTE))
                {
                    Session instance = Session.Instance;
                    if (!(instance.IsMasterFileClosing || (!instance.IsReadyForUIProcessing || instance.InViewUpdate)))
                    {
                        this.m_expressionAllowsExecute = ((string.IsNullOrWhiteSpace(this.EnableExpression)) || NamedExpressionManager.EvaluateAsCriteria(this.EnableExpression, null, true));

                        // Caching starts only after registration, because only then can sync
                        // events mark the value dirty again.
                        if (m_registeredForEvents)
                        {
                            this.m_DirtyTypes &= ~DIRTYBITS_ALLOWSEXECUTE;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return this.m_expressionAllowsExecute;
            }
        }

        /// <summary>
        /// The terms short-circuit in order, so the enable expression is not evaluated when the
        /// aspect check fails. The setter changes only the plain flag.
        /// </summary>
        public virtual bool CanExecute
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return (this.IsAllowed && this.ExpressionAllowsExecute && this.m_canExecute);
            }

            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_canExecute = value;
            }
        }

        /// <summary>
        /// Same caching and busy-session rules as ExpressionAllowsExecute, applied to the show
        /// expression.
        /// </summary>
        protected virtual bool ExpressionAllowsDisplay
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (!HasShowExpression())
                {
                    return true;
                }
                if (0U != (this.m_DirtyTypes & DIRTYBITS_ALLOWSDISPLAY))
                {
                    Session instance = Session.Instance;
                    if (!(instance.IsMasterFileClosing || (!instance.IsReadyForUIProcessing || instance.InViewUpdate)))
                    {
                        this.m_expressionAllowsDisplay = ((string.IsNullOrWhiteSpace(this.ShowExpression)) || NamedExpressionManager.EvaluateAsCriteria(this.ShowExpression, null, true));

                        if (m_registeredForEvents)
                        {
                            this.m_DirtyTypes &= ~DIRTYBITS_ALLOWSDISPLAY;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return this.m_expressionAllowsDisplay;
            }
        }

        public virtual bool CanDisplay
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (this.IsAllowed && this.ExpressionAllowsDisplay && this.m_canDisplay);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_canDisplay = value;
            }
        }

        /// <summary>
        /// Unlike the execute and display caches, a missing expression and a busy session both give
        /// false, and evaluation falls back to false. OnUserInterfaceSyncEvent never sets this bit,
        /// so once it is cleared after registration the cached value is kept.
        /// </summary>
        protected virtual bool ExpressionHasToggleSet
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (!HasToggleExpression())
                {
                    return false;
                }
                if (0U != (this.m_DirtyTypes & DIRTYBITS_TOGGLESET))
                {
                    Session instance = Session.Instance;
                    if (!(instance.IsMasterFileClosing || (!instance.IsReadyForUIProcessing || instance.InViewUpdate)))
                    {
                        this.m_expressionToggleSet = ((!string.IsNullOrWhiteSpace(this.ToggleExpression)) && NamedExpressionManager.EvaluateAsCriteria(this.ToggleExpression, null, false));

                        if (m_registeredForEvents)
                        {
                            this.m_DirtyTypes &= ~DIRTYBITS_TOGGLESET;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return this.m_expressionToggleSet;
            }
        }

        /// <summary>
        /// Both the toggle expression result and the flag must be true. With no toggle expression
        /// this reads false even after IsToggleSet has been set to true.
        /// </summary>
        public virtual bool IsToggleSet
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (this.ExpressionHasToggleSet && this.m_isToggleSet);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_isToggleSet = value;
            }
        }

        public virtual string IconName
        {
            get
            {
                return this.m_iconName;
            }

            set
            {
                this.m_iconName = value;
            }
        }

        public virtual RscIconSpec IconSpec
        {
            get
            {
                return this.m_RscIconSpec;
            }

            set
            {
                this.m_RscIconSpec = value;
            }
        }

        public virtual string Label
        {
            get
            {
                return this.m_label;
            }

            set
            {
                this.m_label = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return this.m_description;
            }

            set
            {
                this.m_description = value;
            }
        }

        public virtual string TaskId
        {
            get
            {
                return this.m_taskId;
            }

            set
            {
                this.m_taskId = value;
            }
        }

        /// <summary>
        /// Falls back to the task id when the owner is null, empty or whitespace.
        /// </summary>
        public virtual string Owner
        {
            get
            {
                return (string.IsNullOrWhiteSpace(this.m_owner)) ? this.m_taskId : this.m_owner;
            }

            set
            {
                this.m_owner = value;
            }
        }

        public virtual string AcceleratorString
        {
            get
            {
                return this.m_acceleratorString;
            }

            set
            {
                this.m_acceleratorString = value;
            }
        }

        /// <summary>
        /// The Has* checks treat null, empty and whitespace-only expressions alike as absent.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasShowExpression()
        {
            return (!string.IsNullOrWhiteSpace(this.ShowExpression));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasEnableExpression()
        {
            return (!string.IsNullOrWhiteSpace(this.EnableExpression));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasToggleExpression()
        {
            return (!string.IsNullOrWhiteSpace(this.ToggleExpression));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasMarkExpression()
        {
            return (!string.IsNullOrWhiteSpace(this.MarkExpression));
        }

        public virtual string ShowExpression
        {
            get
            {
                return this.m_showExpression;
            }

            set
            {
                this.m_showExpression = value;
            }
        }

        public virtual string EnableExpression
        {
            get
            {
                return this.m_enableExpression;
            }

            set
            {
                this.m_enableExpression = value;
            }
        }

        public virtual string ToggleExpression
        {
            get
            {
                return this.m_toggleExpression;
            }

            set
            {
                this.m_toggleExpression = value;
            }
        }

        public virtual string MarkExpression
        {
            get
            {
                return this.m_markExpression;
            }

            set
            {
                this.m_markExpression = value;
            }
        }

        public virtual string UISyncEvents
        {
            get
            {
                return this.m_UISyncEvents;
            }

            set
            {
                this.m_UISyncEvents = value;
            }
        }

        /// <summary>
        /// Unlike the cached getters, the Evaluate* methods evaluate on every call and never touch
        /// the dirty bits.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EvaluateShowExpression([MarshalAs(UnmanagedType.U1)] bool defaultValue)
        {
            return (string.IsNullOrWhiteSpace(this.ShowExpression)) ? defaultValue : NamedExpressionManager.EvaluateAsCriteria(this.ShowExpression, null, defaultValue);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EvaluateEnableExpression([MarshalAs(UnmanagedType.U1)] bool defaultValue)
        {
            return (string.IsNullOrWhiteSpace(this.EnableExpression)) ? defaultValue : NamedExpressionManager.EvaluateAsCriteria(this.EnableExpression, null, defaultValue);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EvaluateToggleExpression([MarshalAs(UnmanagedType.U1)] bool defaultValue)
        {
            return (string.IsNullOrWhiteSpace(this.ToggleExpression)) ? defaultValue : NamedExpressionManager.EvaluateAsCriteria(this.ToggleExpression, null, defaultValue);
        }

        /// <summary>
        /// Evaluates the mark expression as an integer and returns it as a MenuMarkType only if
        /// Enum.IsDefined finds a member with that value. Any other number, for example one past
        /// the last member, yields defaultValue.
        /// </summary>
        public virtual MenuMarkType EvaluateMarkExpression(MenuMarkType defaultValue)
        {
            int expressionResult = (string.IsNullOrWhiteSpace(this.MarkExpression)) ? (int)defaultValue : NamedExpressionManager.EvaluateAsInt(this.MarkExpression, null, (int)defaultValue);

            return Enum.IsDefined(typeof(MenuMarkType), expressionResult) ? (MenuMarkType)expressionResult : defaultValue;
        }

        protected virtual AspectID FeatureAspectID
        {
            get
            {
                return this.m_featureAspectID;
            }
        }

        /// <summary>
        /// Computed on first read, where an aspect id of 0 means allowed without asking
        /// FeatureAspects. The bit is then cleared, and this class never sets it again, so the
        /// result is kept for the life of the object.
        /// </summary>
        public virtual bool IsAllowed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (0U != (this.m_DirtyTypes & DIRTYBITS_ISALLOWED))
                {
                    this.m_isAllowed = ((AspectID)0 == this.FeatureAspectID) ? true : FeatureAspects.IsAllowed(this.FeatureAspectID);

                    this.m_DirtyTypes &= ~DIRTYBITS_ISALLOWED;
                }
                return this.m_isAllowed;
            }
        }
    }
}
