/*
 * Holds a calculation model: a collection of objects with their tables and columns, plus scripts,
 * security, annotations, properties, storyboard data and error records. It reads and writes all of
 * this as binary, gzip-compressed binary, XML or plain script text. Calculate is the hub: it
 * raises BeforeCalculate, runs Check, builds or reuses a flat calculation list and a square
 * Boolean dependency matrix from GetAllDependentItems, then calculates items in list order with
 * progress reports and cancel checks. It records failures in Errors and, after full runs, reorders
 * the list so each item follows its dependencies. Binary Save and Load must handle their sections
 * in the same order, and the stored format version gates each later section.
 */
using BrireLix.QubeXL.Objects.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using DevExpress.Data;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BrireLix.QubeXL.Objects
{
    public partial class Model : QubeXLBase, ISecurable, INamed, IDocumentable, IDependencyItem
    {
        /// <summary>
        /// Starts empty; for files older than version 18, Load puts a placeholder here only while
        /// the name is still blank.
        /// </summary>
        private string mNameField = string.Empty;
        /// <summary>
        /// Each instance gets a fresh identifier; Load replaces it with the one stored in the file.
        /// </summary>
        private UniqueId mUniqueIdField = new UniqueId();
        /// <summary>
        /// The creation and modification stamps default to the current Windows user and local time
        /// when the instance is built. Load overwrites all four, and UpdateModification refreshes
        /// the modified pair.
        /// </summary>
        private string mCreatedBy = Environment.UserName;
        private DateTime mCreatedDate = DateTime.Now;
        private string mModifiedBy = Environment.UserName;
        private DateTime mModifiedDate = DateTime.Now;
        /// <summary>
        /// The Dirty setter stamps the modification time, but several members below assign this
        /// field directly and skip that stamp.
        /// </summary>
        private bool mDirty = false;
        /// <summary>
        /// Set when objects are renamed or removed. Clear, both loaders and every save path except
        /// the script one reset it.
        /// </summary>
        private bool mStructureChangedField = false;
        private bool mSerializeData = true;
        private string mFileNameField = string.Empty;
        /// <summary>
        /// One Script instance is shared by the script-file loader, the Execute helpers and the
        /// action-script helpers. Each of them replaces its Code, so it holds whatever code was
        /// loaded last.
        /// </summary>
        private Script mScript = new Script();
        private string mScriptCodeField = string.Empty;
        private string mActionScriptCodeField = string.Empty;
        /// <summary>
        /// Only callers assign this. ReadStoryboard fills it only when it is already set, so an
        /// instance must be assigned before Load for a stored storyboard to be restored.
        /// </summary>
        private IXmlSerializable mStoryboardDataField;
        private ObjectCollection mObjectsField;
        private PropertyBag mPropertiesField = new PropertyBag();
        private bool mReadOnlyField;
        /// <summary>
        /// The constructor hands this to TheParameters as the application name. The registry
        /// helpers near the end read and write a value directly under the current-user root, not
        /// under this path.
        /// </summary>
        public const string RegistryKey = "BrireLix\\QubeXL";
        #region Events
        #region BeforeCalculate
        /// <summary>
        /// Backing delegate for BeforeCalculate. Calculate invokes it inside its try block, so an
        /// exception from a handler is recorded in Errors and ends that run.
        /// </summary>
        private EventHandler mBeforeCalculate;
        /// <summary>
        /// Occurs before a model calculates.
        /// </summary>
        public event EventHandler BeforeCalculate
        {
            // Adds without a lock. It combines a snapshot of the field with the new handler and
            // publishes the result only if the field still holds that snapshot. If another thread
            // changed the field meanwhile, CompareExchange returns the newer value and the loop
            // retries with it.
            add
            {
                EventHandler oldHandler;
                EventHandler handler = mBeforeCalculate;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mBeforeCalculate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            // Uses the same compare-and-retry loop as add, but with Delegate.Remove. Removing a
            // handler that is not subscribed leaves the list unchanged.
            remove
            {
                EventHandler oldHandler;
                EventHandler handler = mBeforeCalculate;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mBeforeCalculate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion
        #region AfterCalculate
        /// <summary>
        /// Backing delegate for AfterCalculate. Calculate raises it from its finally block, so
        /// handlers run after success, failure and cancellation alike.
        /// </summary>
        private EventHandler mAfterCalculate;
        /// <summary>
        /// Occurs after a model has calculates.
        /// </summary>
        public event EventHandler AfterCalculate
        {
            // Uses the same compare-exchange loop as the BeforeCalculate accessors.
            add
            {
                EventHandler oldHandler;
                EventHandler handler = mAfterCalculate;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mAfterCalculate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                EventHandler oldHandler;
                EventHandler handler = mAfterCalculate;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mAfterCalculate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion
        #region StartingBusyProcess
        /// <summary>
        /// Raised only through the internal OnStartingBusyProcess, so only code in this assembly
        /// can fire it. Subscribers receive the caller's sender and a message string.
        /// </summary>
        private EventHandler<string> mStartingBusyProcess;
        /// <summary>
        /// Starting a busy process.
        /// </summary>
        public event EventHandler<string> StartingBusyProcess
        {
            add
            {
                EventHandler<string> oldHandler;
                EventHandler<string> handler = mStartingBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler<string> newHandler = (EventHandler<string>)EventHandler.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mStartingBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                EventHandler<string> oldHandler;
                EventHandler<string> handler = mStartingBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler<string> newHandler = (EventHandler<string>)EventHandler.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mStartingBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion
        #region NotifyBusyProcess
        /// <summary>
        /// Fired through the internal OnNotifyBusyProcess with a message string for each progress
        /// update.
        /// </summary>
        private EventHandler<string> mNotifyBusyProcess;
        /// <summary>
        /// Notifying about a progress.
        /// </summary>
        public event EventHandler<string> NotifyBusyProcess
        {
            add
            {
                EventHandler<string> oldHandler;
                EventHandler<string> handler = mNotifyBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler<string> newHandler = (EventHandler<string>)EventHandler.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mNotifyBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                EventHandler<string> oldHandler;
                EventHandler<string> handler = mNotifyBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler<string> newHandler = (EventHandler<string>)EventHandler.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mNotifyBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion
        #region EndingBusyProcess
        /// <summary>
        /// Carries no message, so OnEndingBusyProcess passes EventArgs.Empty.
        /// </summary>
        private EventHandler mEndingBusyProcess;
        /// <summary>
        /// Ending a busy process.
        /// </summary>
        public event EventHandler EndingBusyProcess
        {
            add
            {
                EventHandler oldHandler;
                EventHandler handler = mEndingBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mEndingBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                EventHandler oldHandler;
                EventHandler handler = mEndingBusyProcess;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler = (EventHandler)EventHandler.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mEndingBusyProcess, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion
        /// <summary>
        /// Each On helper checks for subscribers before invoking, because invoking a null delegate
        /// throws. With no subscribers the call does nothing.
        /// </summary>
        internal void OnStartingBusyProcess(Object sender, String msg)
        {
            if (mStartingBusyProcess != null) mStartingBusyProcess(sender, msg);
        }
        internal void OnNotifyBusyProcess(Object sender, String msg)
        {
            if (mNotifyBusyProcess != null) mNotifyBusyProcess(sender, msg);
        }
        internal void OnEndingBusyProcess(Object sender)
        {
            if (mEndingBusyProcess != null) mEndingBusyProcess(sender, EventArgs.Empty);
        }
        #endregion
        #region Script Code
        public const String Licproduct = "QubeXL";
        /// <summary>
        /// Shared by every Model in the process. Each constructor rebinds its application name and
        /// registry callbacks, and Check reads its Checked and Reason state.
        /// </summary>
        public static readonly BrireLix.Spatial.Parameters TheParameters = new BrireLix.Spatial.Parameters();
        #endregion
        #region TheCalculationContext
        /// <summary>
        /// ThreadStatic: each thread sees its own value, which stays null until code on that thread
        /// assigns it. The constructor and Calculate assign a new context only for the calling
        /// thread, so other threads do not see it.
        /// </summary>
        [ThreadStatic]
        public static CalculationContext TheCalculationContext;
        #endregion
        #region Model ReadWrite
        /// <summary>
        /// Creates the empty object collection and annotations this model owns. Then it points the
        /// current thread's calculation context and the process-wide TheParameters at this
        /// instance, so the most recently constructed model is the one bound to both.
        /// </summary>
        public Model()
        {
            mObjectsField = new ObjectCollection(this, null);
            mMyAnnotations = new Annotations(this);
            TheCalculationContext = new CalculationContext(this);
            TheParameters.Application = RegistryKey;
            TheParameters.SaveParameters = WriteRegistry;
            TheParameters.LoadParameters = ReadRegistry;
        }
        #region Version
        /// <summary>
        /// Gets the version of the assembly holding the model.
        /// </summary>
        public string Version
        {
            get
            {
                // Reads the run-time version of the assembly containing Model, not anything stored
                // in a model file. The file format version is ReadVersion.
                return typeof(Model).Assembly.GetName().Version.ToString();
            }
        }
        #endregion
        #region Name
        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        public string Name
        {
            get
            {
                return this.mNameField;
            }
            set
            {
                // NameChanged fires before the field changes, so a handler sees the old Name
                // through the sender and the new one as the argument. A handler that throws leaves
                // the old name in place.
                if (mNameChangedDelegate != null) mNameChangedDelegate(this, value);
                this.mNameField = value;
            }
        }
        #endregion
        #region UniqueId
        /// <summary>
        /// Gets the unique identifier of the model. Recomputed when the model is created.
        /// </summary>
        public UniqueId UniqueId
        {
            get
            {
                return this.mUniqueIdField;
            }
        }
        #endregion
        #region CreatedBy
        /// <summary>
        /// Gets the user name which created the model.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return this.mCreatedBy;
            }
            set
            {
                this.mCreatedBy = value;
            }
        }
        #endregion
        #region CreatedDate
        /// <summary>
        /// Gets the date when the model was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get
            {
                return this.mCreatedDate;
            }
            set
            {
                this.mCreatedDate = value;
            }
        }
        #endregion

        #region ModifiedBy
        /// <summary>
        /// Gets the user name which last modified the model.
        /// </summary>
        public string ModifiedBy
        {
            get
            {
                return this.mModifiedBy;
            }
            set
            {
                this.mModifiedBy = value;
            }
        }
        #endregion
        #region ModifiedDate
        /// <summary>
        /// Gets the date when the model was last modified.
        /// </summary>
        public DateTime ModifiedDate
        {
            get
            {
                return this.mModifiedDate;
            }
            set
            {
                this.mModifiedDate = value;
            }
        }
        #endregion
        /// <summary>
        /// Updates the modified fields of the model.
        /// </summary>
        public void UpdateModification()
        {
            // Stamps the current user and local time. The Dirty setter calls this whenever it is
            // set to true.
            ModifiedBy = Environment.UserName;
            ModifiedDate = DateTime.Now;
        }
        #region Dirty
        /// <summary>
        /// Gets or sets a Boolean value indicating if the model has changed.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return mDirty;
            }
            set
            {
                // Setting true refreshes ModifiedBy and ModifiedDate every time, even if the model
                // was already dirty; setting false leaves them as they are.
                this.mDirty = value;
                if (mDirty) UpdateModification();
            }
        }
        #endregion
        #region StructureChanged
        /// <summary>
        /// Gets or sets a Boolean value indicating if the model change needs re-evaluation.
        /// </summary>
        public bool StructureChanged
        {
            get
            {
                return this.mStructureChangedField;
            }
            set
            {
                this.mStructureChangedField = value;
            }
        }
        #endregion
        #region SerializeData
        /// <summary>
        /// When saving, specifies whether the data in the table should be saved or calculcated.
        /// If the data is saved, it increases the file size. If not saved, it is calculated when required.
        /// </summary>
        public bool SerializeData { get { return mSerializeData; } set { mSerializeData = value; } }
        #endregion
        #region FileName
        /// <summary>
        /// Gets the file name of the model. It is recommended that this be a full path for the file.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.mFileNameField;
            }
            set
            {
                this.mFileNameField = value;
            }
        }
        /// <summary>
        /// Computed from FileName on each read. A bare name such as model.qbx gives an empty
        /// string.
        /// </summary>
        public string FileFolder { get { return Path.GetDirectoryName(mFileNameField); } }
        #endregion
        #region ScriptCode
        /// <summary>
        /// Gets or sets the script code for the model.
        /// </summary>
        public string ScriptCode
        {
            get
            {
                return this.mScriptCodeField;
            }
            set
            {
                // Writes the field directly, so Dirty becomes true without the modification stamp
                // the Dirty setter would add. The shared Script keeps its current Code until
                // something loads this text into it.
                mScriptCodeField = value;
                mDirty = true;
            }
        }
        /// <summary>
        /// Gets the script of the model.
        /// </summary>
        public Script Script
        {
            get { return mScript; }
        }
        #endregion
        #region ActionScriptCode
        /// <summary>
        /// Gets or sets the Action or menu script code for the model.
        /// </summary>
        public string ActionScriptCode
        {
            get
            {
                return this.mActionScriptCodeField;
            }
            set
            {
                // Marks the model dirty the same direct way as ScriptCode. The action-script
                // helpers copy this text into the shared Script each time they run.
                mActionScriptCodeField = value;
                mDirty = true;
            }
        }
        #endregion
        #region StoryboardData
        /// <summary>
        /// Gets or sets the storyboard data information for the model.
        /// </summary>
        public IXmlSerializable StoryboardData
        {
            get
            {
                return this.mStoryboardDataField;
            }
            set
            {
                this.mStoryboardDataField = value;
            }
        }
        #endregion
        #region Objects
        /// <summary>
        /// Gets the objects which exist in this mode.
        /// </summary>
        public ObjectCollection Objects { get { return mObjectsField; } }
        /// <summary>
        /// Walks the given list, or Objects when none is given, yielding each entry followed by its
        /// AllChildren. Nothing is deduplicated, so an object that is both in the list and a
        /// descendant of another entry is yielded twice.
        /// </summary>
        public IEnumerable<QubeXLObject> AllObjects(IEnumerable<QubeXLObject> list=null)
        {
            if (list == null)
                list = Objects;
            foreach (QubeXLObject obj in list)
            {
                yield return obj;
                foreach (QubeXLObject subobj in obj.AllChildren)
                    yield return subobj;
            }
        }
        #endregion
        /// <summary>
        /// Gets the property set for this model.
        /// </summary>
        public PropertyBag Properties { get { return mPropertiesField; } }
        #region ReadOnly
        /// <summary>
        /// Gets or sets a Boolean value indicating if the model is read-only. You cannot write the model back
        /// to disk.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.mReadOnlyField;
            }
            set
            {
                this.mReadOnlyField = value;
            }
        }
        #endregion
        #endregion
        #region RenameObject
        public bool IsValidName(string newName)
        {
            // A match as long as the whole input must start at index 0 and end at the last
            // character, so the name is accepted only when one match spans it entirely. For
            // "Sales.Total" the atom branch matches all 11 characters. For "2x" the first match is
            // "x", length 1 against 2, so it is rejected. A failed match has length zero, so an
            // empty name passes; a null name makes Regex.Match throw.
            Match m = rgxName.Match(newName);
            return m.Length == newName.Length;
        }
        /// <summary>
        /// The pattern is one alternation of accepted token shapes, followed by optional
        /// dot-separated property accesses and an optional single character in braces. It is static
        /// and compiled because every rename reuses it.
        /// </summary>
        private static Regex rgxName = new Regex(@"^(?!<([a-z])\w*\b[^<>]*(?:(?<!/)>(?:(?!</?\1\b)<[^<>/]*(?:/[^<>]*)?>)*</\1\s*)?>)" + // Exclude valid HTML tag names
                        @"(?:(\d*(\.|\.\d{1,3}|\.\d{2}E[+-]\d{3})\%?)" + // or numbers
                        "|RE[\\._][_\\.A-Za-z][_\\.0-9A-Za-z]*" +       // or rows
                        "|RE[YH]\\[[_\\.0-9A-Za-z]+\\]" +               // or hidden rows
                        "|CE[\\._][_\\.A-Za-z][_\\.0-9A-Za-z]*" +       // or columns
                        "|[Ss][Ee][Tt][Tt][Ii][Nn][Gg][Ss]" +            // or settings
                        "|[Ff][Oo][Ll][Dd][Ee][Rr]" +            // or folder
                        @"|[A-Za-z][_\.0-9A-Za-z]*" +     // or atoms with optional numeric info
                        @"|{[ -z\|~]*}" +                 // or text between curly braces
                        @"|\[[_\.0-9A-Za-z]*\]" +           // or arrays
                        @"|\|[^\|]*\|" +        // or binary string
                        @")(\.[A-Za-z][_\.0-9A-Za-z]*)*(\{[ -z\|~]\})?",// and property accesses at the end, with optional string appended)
                        RegexOptions.Compiled | RegexOptions.Multiline);
        public void RenameObject(QubeXLObject obj, string newName)
        {
            // Access levels are compared by their byte values, so any level below WRITE is
            // refused.
            if ((byte)this.Security.AccessLevel < (byte)SecurableAccess.WRITE)
                throw new Exception(Exceptions.ModelSecurityPreventsNamingObject);
            // Checks run in order: write access, then name shape, then an exact comparison with
            // the current name. Only a real change reaches Objects.Rename.
            if (!IsValidName(newName))
                throw new Exception("not a valid identifier: " + newName + " - use only alphabetic characters and '_', '.' (dot) or numbers after the first character");
            // String.Compare here is culture-aware and case-sensitive, so changing only the letter
            // case still counts as a rename.
            if (String.Compare(obj.Name, newName) == 0)
                return;
            this.Objects.Rename(obj, newName);
            // Both flags are set by direct field writes, so ModifiedBy and ModifiedDate are not
            // refreshed by a rename.
            mDirty = true;
            mStructureChangedField = true;
        }
        private void RemoveWithChildren(QubeXLObject obj)
        {
            // Depth-first: descendants leave Objects before their parent, and each child list is
            // emptied after its children are processed.
            foreach (QubeXLObject child in obj.Children)
                RemoveWithChildren(child);
            obj.Children.Clear();
            this.Objects.Remove(obj);
        }
        /// <summary>
        /// Removes an object from the model.
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveObject(QubeXLObject obj)
        {
            // Below WRITE access this is refused with the same exception text used for renaming.
            if ((byte)this.Security.AccessLevel < (byte)SecurableAccess.WRITE)
                throw new Exception(Exceptions.ModelSecurityPreventsNamingObject);
            RemoveWithChildren(obj);
            // RemoveWithChildren only detaches descendants from their parents. The removed object
            // itself is taken out of its own parent's Children here, after it has left Objects.
            if (obj.Parent != null) obj.Parent.Children.Remove(obj);
            mDirty = true;
            mStructureChangedField = true;
        }
        #endregion
        #region Clear
        /// <summary>
        /// Calculate sends a null message with the share of items done for each item, and a text
        /// message with 0 at the start and at the end.
        /// </summary>
        public delegate void ProgressNotifyDelegate(string msg, int percentage);
        #region ProgressNotify
        private ProgressNotifyDelegate mProgressNotify;
        /// <summary>
        /// Gets noticfication when there is a progress notification.
        /// </summary>
        public event ProgressNotifyDelegate ProgressNotify
        {
            // Uses the same compare-exchange loop as the other event accessors.
            add
            {
                ProgressNotifyDelegate oldHandler;
                ProgressNotifyDelegate handler = mProgressNotify;
                do
                {
                    oldHandler = handler;
                    ProgressNotifyDelegate newHandler = (ProgressNotifyDelegate)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mProgressNotify, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                ProgressNotifyDelegate oldHandler;
                ProgressNotifyDelegate handler = mProgressNotify;
                do
                {
                    oldHandler = handler;
                    ProgressNotifyDelegate newHandler = (ProgressNotifyDelegate)Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mProgressNotify, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        #endregion

        public void NotifyProgress(string msg, int percentage)
        {
            // Subscribers run synchronously on the calling thread, so a slow handler slows the
            // calculation loop, which reports before every item.
            if (mProgressNotify != null)
                mProgressNotify(msg, percentage);
        }
        #endregion
        #region Convenience Enumerables - Tables, Columns, etc...
        public IEnumerable<Table> Tables
        {
            get
            {
                // For each entry in Objects, this visits the entry first (through Prepend) and
                // then all its descendants, yielding every table of each. Like AllObjects, it does
                // not deduplicate.
                foreach (QubeXLObject obj in this.Objects)
                    foreach (QubeXLObject child in obj.AllChildren.Prepend(obj))
                        foreach (Table table in child.Tables)
                            yield return table;
            }
        }
        public IEnumerable<Column> Columns
        {
            get
            {
                // Yields every column of every table from Tables, so it keeps that visiting order.
                foreach (Table tbl in Tables)
                    foreach (Column col in tbl.Columns)
                        yield return col;
            }
        }
        public IEnumerable<Column> CalculatedColumns
        {
            get
            {
                // Keeps only columns whose Source is Calculate.
                foreach (Column col in Columns)
                    if (col.Source == ColumnSourceEnum.Calculate)
                        yield return col;
            }
        }
        public IEnumerable<Formula> Formulae
        {
            get
            {
                // Yields each column's formulae in column order.
                foreach (Column col in Columns)
                    foreach (Formula form in col.Formulae)
                        yield return form;
            }
        }
        #endregion
        #region LastCalculateMilliseconds
        /// <summary>
        /// Every EndTiming call sets this, not only the one Calculate makes, so it holds the
        /// duration of the most recently ended timing block.
        /// </summary>
        private int mLastCalculateMilliseconds = 0;
        public int LastCalculateMilliseconds { get { return mLastCalculateMilliseconds; } }
        #endregion
        #region Errors
        /// <summary>
        /// One recorded failure: the exception and, when known, the dependency item that raised it.
        /// Message needs Exception to be set, while the name properties return null when no item is
        /// attached.
        /// </summary>
        public class ErrorInstance
        {
            private System.Exception mExceptionField;
            private IDependencyItem mDependencyItemField;
            /// <summary>
            /// Initializes a new instance of the <see cref="Model.ErrorInstance"/> class.
            /// </summary>
            public ErrorInstance()
            {
            }
            public System.Exception Exception
            {
                get
                {
                    return this.mExceptionField;
                }
                set
                {
                    this.mExceptionField = value;
                }
            }

            public IDependencyItem DependencyItem
            {
                get
                {
                    return this.mDependencyItemField;
                }
                set
                {
                    this.mDependencyItemField = value;
                }
            }
            public String Message { get { return Exception.Message; } }
            public String ObjectName { get { return DependencyItem?.Name; } }
            public String ObjectParentName { get { return DependencyItem?.FullParentName; } }

            public void Write(System.IO.BinaryWriter w)
            {
                // Writes the item's position in the calculation list, or -1 when there is none,
                // followed by a property bag with the message and the exception type name. Read
                // restores only the message; it does not use the type name, and the stack is not
                // stored.
                PropertyBag p = new PropertyBag();
                p.Strings.Add("Message", Exception.Message);
                p.Strings.Add("Type", Exception.GetType().FullName);
                w.Write(DependencyItem?.Index ?? -1);
                p.Write(w);
            }
            public void Read(System.IO.BinaryReader r, Model model )
            {
                // Must run after the model's calculation list exists, because the stored position
                // is resolved against it. A negative or out-of-range position, or a missing list,
                // leaves DependencyItem null. The exception comes back as a plain System.Exception
                // carrying the stored message.
                int index = r.ReadInt32();
                if (index >= 0)
                    if (index < (model.mCalculationList?.Count ?? 0))
                        DependencyItem = model.mCalculationList[index];
                PropertyBag p = new PropertyBag();
                p.Read(r);
                Exception = new System.Exception(p.Strings["Message"]);
            }
            public String CalculationGroup { get { return GetCalculationGroup(ObjectName); } }
            public static String GetCalculationGroup(String name)
            {
                // Returns the text between the last '{' and the last '}'. For example,
                // "Sales{North}" gives "North" and "Sales{}" gives an empty string. "Sales", and
                // "a}b{" (whose last '}' comes before its last '{'), give null, and so does null
                // input.
                if (name == null)
                    return null;
                int iName = name.LastIndexOf('{');
                int iClosed = name.LastIndexOf('}');
                if (iName >= 0 && iClosed >= iName)
                    if (iClosed > iName)
                        return name.Substring(iName + 1, iClosed - iName - 1);
                    else return String.Empty;
                return null;
            }
        }
        /// <summary>
        /// A BindingList, so bound views see additions and clears. SetError locks on this instance
        /// while adding.
        /// </summary>
        private BindingList<ErrorInstance> mErrors = new BindingList<ErrorInstance>();
        /// <summary>
        /// Gets a list of processing errors.
        /// </summary>
        public BindingList<ErrorInstance> Errors { get { return mErrors; } }
        /// <summary>
        /// Gets the current model exception.
        /// </summary>
        public Exception CalculationException
        {
            get
            {
                // Returns the exception of the most recently added error, or null when Errors is
                // empty.
                return mErrors.LastOrDefault()?.Exception;
            }
        }
        /// <summary>
        /// Used both for failures of one item and, with a null item, for whole-run failures caught
        /// by Calculate.
        /// </summary>
        internal void SetError(IDependencyItem item, System.Exception exc)
        {
            lock (mErrors)
            {
                mErrors.Add(new ErrorInstance() { Exception = exc, DependencyItem = item });
            }
        }
        #endregion
        #region Cancel
        /// <summary>
        /// CancelCalculation sets this, possibly from another thread, and Calculate reads it before
        /// each item.
        /// </summary>
        private bool mCancelRequested = false;
        private bool mCancelled = false;
        /// <summary>
        /// Gets if the calculation process was cancelled.
        /// </summary>
        public bool CalculationCancelRequested { get { return mCancelRequested; } }
        /// <summary>
        /// Cancels the calculation process.
        /// </summary>
        public void CancelCalculation()
        {
            // Only a request. The running Calculate notices it before its next item and throws
            // CalculationCancelledException, which its catch block records in Errors.
            mCancelRequested = true;
        }
        public void ResetCalculation()
        {
            // Calculate calls this first, so a cancel requested before a run starts is discarded
            // and does not stop the next run.
            mCancelRequested = false;
            mCancelled = false;
        }
        /// <summary>
        /// True only when a run actually stopped at a cancel check.
        /// </summary>
        public bool CalculationCancelled { get { return mCancelled; } }
        #endregion
        #region This is the big one Calculate
        /// <summary>
        /// Calculates the model. Assumes all the objects have been loaded, to make that happen call <see cref="QubeXLObject.Load"/> on all of them.
        /// </summary>
        /// <param name="itemToCalc">If not null, only that object will be calculated.</param>
        /// <param name="resume">If true, the calculation is resumed if the model had been computed earlier and interrupted.</param>
        public void Calculate(IDependencyItem itemToCalc = null, bool recalculate = true, bool resume = false)
        {
            // There are three modes: full (recalculate true), resume (recalculate false and resume
            // true) and incremental (both false). With recalculate true, the full branch runs even
            // when resume is also true, but then it reuses the existing list. done counts
            // calculated items for the progress reports and the final timing message.
            int done = 0;
            // Lets the code after the finally block call EndTiming only when StartTiming ran;
            // popping the start-time stack without a matching push would throw.
            bool timingStarted = false;

            try
            {
                // BeforeCalculate handlers run inside the try, so an exception from one is
                // recorded in Errors and the run stops there.
                if (mBeforeCalculate!=null)
                    mBeforeCalculate(this, EventArgs.Empty);
                // Cancel flags, a fresh thread-local context, the evaluation counter and old
                // errors are all reset before the license check, so a failing check becomes the
                // only recorded error.
                ResetCalculation();
                TheCalculationContext = new CalculationContext(this);
                Script.EvaluationCount = 0;
                Errors.Clear();
                Check();

                // A dependency rebuild is requested only for a plain recalculation. A resume keeps
                // the previous list so earlier results and their errors can be reused.
                mCalculateDependencies = recalculate && !resume;
                NotifyProgress("Regenerating Dependency information", 0);
                StartTiming("Calculating");
                timingStarted = true;
                // A missing list (on the first run, or after an XML load cleared it) forces a
                // rebuild even in resume or incremental mode.
                if (mCalculateDependencies || (mCalculationList==null))
                {
                    GenerateNewDependencies();
                    recalculate = true; // always need to recalculate after generating new dependencies
                    mCalculateDependencies = true; 
                }

                if (recalculate)
                {
                    // set all nodes as uncalculated
                    foreach (IDependencyItem item in mCalculationList)
                    {
                        item.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                        // Marking every item Changed makes the whole list count as changed for
                        // this run. Changed is cleared for all items once the loops finish.
                        item.Changed = true;
                    }
                    // loop through and calculate all nodes
                    foreach (IDependencyItem item in mCalculationList)
                    {
                        // A null itemToCalc selects every item; otherwise only that exact instance
                        // is calculated, although the reset above applied to all items.
                        if ((itemToCalc==null) || (itemToCalc==item))
                        {
                            // Checked before each item, not during one, so a long item finishes
                            // before the cancel takes effect. The thrown exception leaves the
                            // remaining items uncalculated and is recorded by the catch block
                            // below.
                            if (mCancelRequested)
                            {
                                mCancelled = true;
                                throw new CalculationCancelledException();
                            }

                            // The percentage is taken over the whole list, not the selected items,
                            // before the item runs. With 12 items and 3 done it reports 300 / 12 =
                            // 25. With itemToCalc set it stays at 0.
                            NotifyProgress(null, ((done * 100) / mCalculationList.Count));
                            item.Calculate();
                            done++;
                        }
                    }
                }
                else if (resume)
                {
                    // clean up error instances
                    foreach (IDependencyItem item in mCalculationList)
                        if (item.CalculationException is CalculationCancelledException)
                        {
                            // An item cancelled in the interrupted run is reset so it runs again.
                            // Any other stored failure is copied into Errors, which was cleared at
                            // the start, and the item keeps its state.
                            item.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                            item.Changed = true;
                        }
                        else if (item.CalculationException != null)
                        {
                            mErrors.Add(new ErrorInstance()
                            {
                                Exception = item.CalculationException,
                                DependencyItem = item
                            });
                        }
                    // now calculate
                    foreach (IDependencyItem item in mCalculationList)
                    {
                        if ((itemToCalc == null) || (itemToCalc == item))
                        {
                            if (mCancelRequested)
                            {
                                mCancelled = true;
                                throw new CalculationCancelledException();
                            }

                            NotifyProgress(null, ((done * 100) / mCalculationList.Count));
                            item.Calculate();
                            done++;
                        }
                    }
                }
                else foreach (IDependencyItem item in mCalculationList)
                    if (NeedsRecalculating(item))
                    {
                        if (mCancelRequested)
                        {
                            mCancelled = true;
                            throw new CalculationCancelledException();
                        }

                        NotifyProgress(null, ((done*100) / mCalculationList.Count));
                        // Incremental mode resets state only for the items it is about to
                        // recalculate; items whose dependencies did not change keep their previous
                        // results.
                        item.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                        item.Calculate();
                        done++;
                    }

                // Skipped when a calculation throws, so after a failure or a cancel the Changed
                // flags stay set.
                foreach (IDependencyItem item in mCalculationList)
                    item.Changed = false;
                // Only full runs reorder the list. FindNewIndexes throws when it finds a cycle,
                // and that exception is recorded in Errors like any other.
                if (recalculate)
                    FindNewIndexes();
            }
            catch (Exception exc)
            {
                // Every failure, including cancellation and a license failure, is stored with a
                // null item instead of propagating. Callers must inspect Errors or
                // CalculationException to learn the outcome.
                SetError(null, exc);
            }
            finally
            {
                if (mAfterCalculate != null)
                    mAfterCalculate(this, EventArgs.Empty);
            }
            if (timingStarted)
                EndTiming($"Calculated {done} items");
            // Uses the duration EndTiming just stored. When timing never started, it repeats the
            // figure from an earlier timing block.
            NotifyProgress($"Calculated {done} itmes in {mLastCalculateMilliseconds} ms", 0);
        }

        private bool NeedsRecalculating(IDependencyItem item)
        {
            // Row item.Index lists the items this one depends on, and the item needs work if any
            // of them has Changed set. With the row [false, true, false], it is recalculated
            // exactly when the item at position 1 changed. Each Index must equal its item's
            // position in the list.
            List<bool> deps = mDependencies[item.Index];
            for (int j = 0; j < mCalculationList.Count; j++)
                if (deps[j] && mCalculationList[j].Changed)
                    return true;
            return false;
        }
        private void FindNewIndexes()
        {
            int newIndex;
            // Works out a dependency-first order. Every item starts unassigned (-1), and each pass
            // numbers every unassigned item whose dependencies are all assigned, including ones
            // assigned earlier in the same pass. Passes repeat until one assigns nothing. Example:
            // with A at 0 depending on B at 1, the first pass skips A and gives B 0; the second
            // pass gives A 1.
            foreach (IDependencyItem node in mCalculationList)
                node.NewIndex = -1;

            bool didWork = true;
            newIndex = 0;
            IDependencyItem problemNode = null;
            while (didWork)
            {
                didWork = false;
                foreach (IDependencyItem node in mCalculationList)
                    if (node.NewIndex <= -1)
                    {
                        if (!IsParent(node))
                        {
                            node.NewIndex = newIndex++;
                            didWork = true;
                        }
                        else problemNode = node;
                    }
            }
            // Unassigned items remain only when their dependencies form a cycle. problemNode is
            // the last item found blocked, and the error is both recorded and thrown.
            if (newIndex < mCalculationList.Count)
            {
                SetError(problemNode, new Exception("Model has cyclic dependencies"));
                throw new Exception("Model has cyclic dependencies");
            }
            // These are shallow copies: oldDependencies keeps the original row objects, so rows
            // can be moved within mDependencies without losing their source. Each row is permuted
            // in place from a copy of itself, entry j moving to that item's new index, and is then
            // stored at its own item's new position. In the example, A's row [false, true] becomes
            // [true, false] at position 1, still pointing at B, now at 0.
            List<IDependencyItem> oldList = new List<IDependencyItem>(mCalculationList);
            List<List<bool>> oldDependencies = new List<List<bool>>(mDependencies);
            foreach (IDependencyItem node in oldList)
            {
                mCalculationList[node.NewIndex] = node;
                List<bool> thisDependancy = oldDependencies[node.Index];
                List<bool> newDependancy = new List<bool>(thisDependancy);
                foreach (IDependencyItem node2 in oldList)
                    thisDependancy[node2.NewIndex] = newDependancy[node2.Index];
                mDependencies[node.NewIndex] = thisDependancy;
            }

            // Index changes only after the permutation, because the loop above reads the old Index
            // and NewIndex together. NewIndex goes back to -1 for the next reorder.
            foreach (IDependencyItem node in mCalculationList)
            {
                node.Index = node.NewIndex;
                node.NewIndex = -1;
            }
        }
        #endregion
        #region Load / Save to/from file
        #region Clear
        /// <summary>
        /// Clears the entire model, restoring it to original state.
        /// </summary>
        public void Clear()
        {
            // Resets the objects, both flags, both script texts and read-only. Name, file name,
            // identifier, stamps, properties, documentation, errors, dependencies and the
            // calculation list keep their current values.
            mObjectsField.Clear();
            mDirty = false;
            mStructureChangedField = false;
            mActionScriptCodeField = string.Empty;
            mScriptCodeField = string.Empty;
            ReadOnly = false;
        }
        #endregion
        #region Load and Save
        /// <summary>
        /// The format version from the last binary load, 0 until then. Save always writes 24, and
        /// every gate in Load compares against this value.
        /// </summary>
        private int mReadVersion = 0;
        public int ReadVersion { get { return mReadVersion; } }
        /// <summary>
        /// Loads the model from an already opened binary reader. Needed to implement versions.
        /// </summary>
        public void Load(BinaryReader r)
        {
            // The license check comes first, then the magic string; anything else at the start of
            // the stream aborts before any field of this model changes. The sections that follow
            // must mirror Save(BinaryWriter) exactly, and each section added after the first
            // format needs a minimum version.
            Check();
            string magic = r.ReadString();
            if (magic != BinaryMagic)
                throw new Exception("File is not a valid QubeXL model file");
            mReadVersion = r.ReadInt32();

            // Files before version 18 carry no name. A blank current name is then replaced with a
            // placeholder, while an existing name is kept.
            if (mReadVersion >= 18)
                mNameField = r.ReadString();
            else if (String.IsNullOrWhiteSpace(mNameField))
                mNameField = "old file";

            mMyAnnotations.Read(r); // read no version info, just read annotations - older version may not have written anything
            Security.Read(r);       // no version info, just read security set
            if (ReadVersion >= 8) // from version 8
                Index = r.ReadInt32();  // index of this model in a collection

            mUniqueIdField = new UniqueId(r.ReadString()); // no version info
            CreatedBy = r.ReadString();                   // no version info
            CreatedDate = new DateTime(r.ReadInt64());    // no version info
            ModifiedBy = r.ReadString();                   // no version info
            ModifiedDate = new DateTime(r.ReadInt64());   // no version info
            if (this.ReadVersion >= 10)
                this.ReadOnly = r.ReadBoolean();
            // -----------------------
            mScriptCodeField = r.ReadString();
            if (mReadVersion >= 6)
                mActionScriptCodeField = r.ReadString();

            // Existing objects are replaced. Each new object is built with an empty name, linked
            // to this model and then filled entirely by Read, in stored order.
            mObjectsField.Clear();
            int numObjects = r.ReadInt32();
            for (int i = 0; i < numObjects; i++)
            {
                QubeXLObject obj = new QubeXLObject(String.Empty);
                obj.Model = this;
                obj.Read(r);
                mObjectsField.Add(obj);
            }
            if (mReadVersion >= 4)
                mDocumentationRtfField = r.ReadString();
            if (mReadVersion >= 5)
                mPropertiesField.Read(r);
            // Version 8 and later store the dependency matrix. ReadDependencies also rebuilds the
            // calculation list, which ReadCalculationList needs to turn stored positions back into
            // items. Older files keep whatever list was already there.
            if (mReadVersion >= 8)
                ReadDependencies(r);
            mStructureChangedField = false;
            // Called for every version; it reads nothing below version 9.
            ReadCalculationList(r);
            // The storyboard is the last section Save writes, so nothing is read after it.
            if (ReadVersion >= 16)
                ReadStoryboard(r);
            // Loading does not count as a modification: the flag is cleared directly, keeping the
            // stamps read from the file.
            mDirty = false;
        }
        #endregion
        #region QubeXLFileExtension
        /// <summary>
        /// Plain binary. Load and Save treat any extension not matched by the other three as this
        /// format.
        /// </summary>
        public static string QubeXLFileExtension { get { return ".qbx"; } }
        #endregion
        #region QubeXLScriptFileExtension
        /// <summary>
        /// Holds only the ScriptCode text; loading such a file sets the script without touching the
        /// objects.
        /// </summary>
        public static string QubeXLScriptFileExtension { get { return ".qbxs"; } }
        #endregion
        #region QubeXLCompressedFileExtension
        /// <summary>
        /// Holds the same binary layout as .qbx inside a gzip stream.
        /// </summary>
        public static string QubeXLCompressedFileExtension { get { return ".qbxz"; } }
        #endregion
        #region QubeXLXmlFileExtension
        /// <summary>
        /// Holds only the object tree, without name, security, scripts, errors or dependencies.
        /// </summary>
        public static string QubeXLXmlFileExtension { get { return ".qbxl"; } }
        #endregion
        #region FilenameFilter
        public string FilenameFilter
        {
            get
            {
                // A file-dialog filter made of label and pattern pairs separated by '|'. The first
                // pair offers both binary forms together.
                return @"QubeXL Model Files *" + QubeXLFileExtension + ";*" + QubeXLCompressedFileExtension
                        + "|*" + QubeXLFileExtension + ";*" + QubeXLCompressedFileExtension
                        + "|QubeXL Script Files *" + QubeXLScriptFileExtension + "|*" + QubeXLScriptFileExtension
                        + "|QubeXL Compressed Files *" + QubeXLCompressedFileExtension + "|*" + QubeXLCompressedFileExtension
                        + "|QubeXL Xml Files *" + QubeXLXmlFileExtension + "|*" + QubeXLXmlFileExtension;
            }
        }
        #endregion
        #region LoadFile
        /// <summary>
        /// Loads the current model from a file.
        /// </summary>
        /// <param name="fileName">File name to load from</param>
        public void LoadFile(String fileName)
        {
            Load(fileName);
        }
        public async Task LoadFileAsync(String fileName)
        {
            // Runs the whole load on a thread-pool thread, so model state is changed from that
            // thread and exceptions surface when the task is awaited.
            await Task.Run(()=>Load(fileName));
        }
        /// <summary>
        /// Loads the current model from a file.
        /// </summary>
        /// <param name="fileName">File name to load from</param>
        public void Load(String fileName)
        {
            // FileName is set before anything is read, so it keeps the new path even when the load
            // fails. The extension, compared case-insensitively, picks the format; anything
            // unrecognised is read as plain binary.
            FileName = fileName;
            if (fileName.EndsWith(QubeXLXmlFileExtension, StringComparison.CurrentCultureIgnoreCase))
            {
                XmlDocument d = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                d.XmlResolver = null;
                d.Load(fileName);
                mObjectsField.Clear();
                // Dropping the matrix and the list makes the next Calculate rebuild them, because
                // the XML form does not store them.
                mDependencies = null;
                mCalculationList = null;
                // Only top-level entries are listed under objects; AddObject then adds their
                // descendants to Objects as well.
                foreach (XmlNode nd in d.DocumentElement.SelectNodes("objects/NSSObject"))
                {
                    QubeXLObject obj = new QubeXLObject(String.Empty);
                    obj.Model = this;
                    obj.FromXmlNode(nd);
                    AddObject(obj);
                }
                mDirty = false;
                mStructureChangedField = false;
            }
            else if (fileName.EndsWith(QubeXLCompressedFileExtension, StringComparison.CurrentCultureIgnoreCase))
                using (FileStream fs = new FileStream(fileName, FileMode.Open))
                {
                    // Load(BinaryReader) reads through the decompressing stream. zip and fs are
                    // closed explicitly here, while the using block still disposes fs if Load
                    // throws.
                    System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(fs, System.IO.Compression.CompressionMode.Decompress);
                    BinaryReader r = new BinaryReader(zip);
                    Load(r);
                    zip.Close();
                    fs.Close();
                }
            else if (fileName.EndsWith(QubeXLScriptFileExtension, StringComparison.CurrentCultureIgnoreCase))
                using (TextReader r = File.OpenText(fileName))
                {
                    // Both the shared Script and the stored ScriptCode receive the file's text.
                    // Objects, name and flags are untouched, and Dirty does not change.
                    mScript.Code = mScriptCodeField = r.ReadToEnd();
                    r.Close();
                }
            else using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                    BinaryReader r = new BinaryReader(fs);
                    Load(r);
                    fs.Close();
                }
        }
        private void AddObject(QubeXLObject obj)
        {
            // Adds obj and then, recursively, every descendant, with each parent added before its
            // children.
            mObjectsField.Add(obj);
            foreach (QubeXLObject child in obj.Children)
                AddObject(child);
        }
        public void EnsureLoaded()
        {
            // Loads from FileName only when a name is set, the model has no objects and the file
            // exists; otherwise it does nothing and does not throw.
            if ((!String.IsNullOrWhiteSpace(FileName)) && (this.Objects.Count() == 0))
                if (File.Exists(FileName))
                    Load();
        }
        /// <summary>
        /// Loads the current model from its file.
        /// </summary>
        public void Load()
        {
            Load(FileName);
        }
        /// <summary>
        /// Saves the model to the current file location.
        /// </summary>
        public void Save()
        {
            if (String.IsNullOrWhiteSpace(FileName))
                throw new Exception("No Filename specified. Either set FileName or use Save(fileName)");
            Save(FileName);
        }
        /// <summary>
        /// Saves the model to the current file location.
        /// </summary>
        public void SaveFile()
        {
            Save();
        }
        public async Task SaveFileAsync()
        {
            // Runs Save on a thread-pool thread; exceptions, including a blank FileName, surface
            // when the task is awaited.
            await Task.Run(()=>Save());
        }
        private string TemporaryFile()
        {
            // Path.GetTempFileName creates an empty file with a unique name. The save paths
            // overwrite it, and SaveAsBackup then moves it over the target.
            return Path.GetTempFileName();
        }
        #region Backups
        private int mNumberOfBackups = 3;
        /// <summary>
        /// How many numbered backups SaveAsBackup keeps; 0 means the previous file is deleted
        /// instead of kept.
        /// </summary>
        public int numBackups { get { return mNumberOfBackups; } set { mNumberOfBackups = value; } }
        private void SaveAsBackup(String fileName, String destFileName)
        {
            // The first loop finds the highest existing backup number, counting down from
            // numBackups. If that slot is the last one allowed, its file is deleted (failures
            // ignored) and shifting starts one below it. Example with 3 backups where .bak~1 and
            // .bak~2 exist: 2 moves to 3, 1 moves to 2, the current file becomes 1 and the
            // temporary file becomes the target.
            int bestIndex = 0;
            if (File.Exists(destFileName))
            {
                for (int i = numBackups; i > 0; i--)
                {
                    String backup = BackupFileName(i, destFileName);
                    if (File.Exists(backup))
                    {
                        bestIndex = i;
                        if (bestIndex == numBackups)
                        {
                            bestIndex--;
                            try
                            {
                                File.Delete(backup);
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
                // Shifts each existing backup up by one, starting from the top so that no move
                // lands on a file that has not moved yet.
                for (int i = bestIndex; i > 0; i--)
                {
                    String backup = BackupFileName(i, destFileName);
                    if (File.Exists(backup))
                        File.Move(backup, BackupFileName(i + 1, destFileName));
                }
                // With backups disabled, the current file is deleted so the final move has a free
                // destination.
                if (numBackups > 0)
                    File.Move(destFileName, BackupFileName(1, destFileName));
                else
                    File.Delete(destFileName);
            }
            // Also reached when the target did not exist, in which case no backup is made.
            File.Move(fileName, destFileName);
        }
        #endregion

        public async Task SaveAsync(String fileName)
        {
            await Task.Run(() => Save(fileName));
        }
        /// <summary>
        /// Saves the current model to a file location specified.
        /// </summary>
        /// <param name="fileName">FileName to save to. Should be vaild full path name</param>
        public void Save(String fileName)
        {
            // The license check comes first, so an unlicensed save writes nothing. A blank name
            // falls back to FileName through Save(), which throws when that is blank too. A given
            // name is used without changing FileName.
            Check();
            if (String.IsNullOrWhiteSpace(fileName))
            {
                Save();
                return;
            }
            // Every format is written to a temporary file and moved over the target only at the
            // end, so a failure while writing leaves the existing file and its backups as they
            // were.
            String outFile = TemporaryFile();
            if (fileName.EndsWith(QubeXLXmlFileExtension, StringComparison.CurrentCultureIgnoreCase))
            {
                XmlDocument d = new XmlDocument();
                XmlElement root = d.CreateElement("qubexl");
                // Root attributes record the save time in a sortable local format and the saving
                // user; Load does not read them.
                root.SetAttribute("created_on", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                root.SetAttribute("by", Environment.UserName);
                d.AppendChild(root);
                XmlElement objects = d.CreateElement("objects");
                root.AppendChild(objects);
                // Objects with a Parent are skipped, matching the XML load, where AddObject adds
                // descendants from each top-level entry.
                foreach (QubeXLObject obj in mObjectsField)
                    if (obj.Parent == null)
                        obj.ToXmlNode(objects);
                d.Save(outFile);
                mDirty = false;
                mStructureChangedField = false;
            }
            else if (fileName.EndsWith(QubeXLScriptFileExtension, StringComparison.CurrentCultureIgnoreCase))
                using (StreamWriter w = File.CreateText(outFile))
                {
                    // Writes only ScriptCode and leaves Dirty and StructureChanged as they were.
                    w.Write(ScriptCode);
                    w.Close();
                }
            else if (fileName.EndsWith(QubeXLCompressedFileExtension, StringComparison.CurrentCultureIgnoreCase))
            {
                using (FileStream fs = new FileStream(outFile, FileMode.Create))
                {
                    System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(fs, System.IO.Compression.CompressionMode.Compress);
                    BinaryWriter w = new BinaryWriter(zip);
                    Save(w);
                    // Closing zip before fs writes the gzip trailer into the file stream before
                    // that stream closes.
                    zip.Close();
                    fs.Close();
                }
            }
            else using (FileStream fs = new FileStream(outFile, FileMode.Create))
                {
                    BinaryWriter w = new BinaryWriter(fs);
                    Save(w);
                    fs.Close();
                }
            SaveAsBackup(outFile, fileName);
        }
        /// <summary>
        /// Saves the model to an already open binary writer. Needed to implement file versions.
        /// </summary>
        /// <param name="w"></param>
        public void Save(BinaryWriter w)
        {
            // The layout, in order, is: magic, format version, name, annotations, security, index,
            // identifier, creator, creation ticks, modifier, modification ticks, read-only, both
            // scripts, object count and objects, documentation, properties, dependency matrix,
            // errors and storyboard. Load(BinaryReader) reads the same order, so a change here
            // needs a new version number and a matching gate there.
            w.Write(BinaryMagic);
            // Files written now satisfy every version gate in Load up to this number, so a new
            // section needs this value raised along with its gate.
            w.Write(24);                 // record version of model
            w.Write(mNameField);
            mMyAnnotations.Write(w);    // no version needed, just write
            Security.Write(w);          // no version needed, just write
            w.Write(Index);

            w.Write(mUniqueIdField.ToString());
            w.Write(CreatedBy);
            // Dates are stored as ticks, so DateTimeKind is lost; Load rebuilds them with new
            // DateTime(ticks).
            w.Write(CreatedDate.Ticks);
            w.Write(ModifiedBy);
            w.Write(ModifiedDate.Ticks);
            w.Write(this.ReadOnly);
            w.Write(mScriptCodeField);
            w.Write(mActionScriptCodeField);
            // ------------------
            if (mObjectsField == null) mObjectsField = new ObjectCollection(this, null);
            w.Write(mObjectsField.Count());
            foreach (QubeXLObject obj in mObjectsField)
                obj.Write(w);
            w.Write(mDocumentationRtfField);
            mPropertiesField.Write(w);
            WriteDependencies(w);
            WriteCalculationList(w);
            mDirty = false;
            mStructureChangedField = false;
            WriteStoryboard(w);
        }
        #endregion
        #region Timings
        public void StartTiming(String msg)
        {
            // Opens a nested timing block. Indentation grows by three spaces per level, and the
            // start tick is pushed so that EndTiming pairs with the most recent unmatched
            // StartTiming.
            lock (mLogEntries)
            {
                mLogCurrentIndent += 3;
                mLogEntries.Add(new String(' ', mLogCurrentIndent) + msg);
                mLogStartTime.Push(Environment.TickCount);
            }
        }
        public void EndTiming(String msg)
        {
            lock (mLogEntries)
            {
                // Pops the latest start tick; an EndTiming without a matching StartTiming makes
                // Stack.Pop throw InvalidOperationException. Environment.TickCount counts
                // milliseconds, so delta is in milliseconds.
                int delta = Environment.TickCount - mLogStartTime.Pop();
                mLogEntries.Add(new String(' ', mLogCurrentIndent) + msg + " Done in " + MilliSecondsToDisplay(delta));
                mLastCalculateMilliseconds = delta;
                mLogCurrentIndent -= 3;
            }
        }
        /// <summary>
        /// StartTiming, EndTiming and the accessor methods below lock on this list itself.
        /// </summary>
        private List<String> mLogEntries = new List<String>();
        private Stack<int> mLogStartTime = new Stack<int>();
        private int mLogCurrentIndent = 0;
        /// <summary>
        /// The number of log entries
        /// </summary>
        public int LogCount { get { return mLogEntries.Count; } }
        /// <summary>
        /// Retrieves a log entry
        /// </summary>
        /// <param name="index">The zero based log index</param>
        public String GetLogEntry(int index)
        {
            lock (mLogEntries)
            {
                // Out-of-range indexes return an empty string instead of throwing.
                if ((index < 0) || (index >= mLogEntries.Count))
                    return String.Empty;
                return mLogEntries[index];
            }
        }
        public String LastLogLine()
        {
            lock (mLogEntries)
            {
                if (mLogEntries.Count == 0)
                    return String.Empty;
                return mLogEntries[mLogEntries.Count - 1];
            }
        }
        public void ClearLog()
        {
            lock (mLogEntries)
            {
                // Resets indentation and entries but not the start-time stack, so an open timing
                // block can still be ended after the log is cleared.
                mLogCurrentIndent = 0;
                mLogEntries.Clear();
            }
        }
        public void Log(object obj)
        {
            // A null object logs as an empty line. Entries added here are not indented.
            lock (mLogEntries)
                mLogEntries.Add(obj?.ToString() ?? String.Empty);
        }
        public static String MilliSecondsToDisplay(int ms)
        {
            // Splits the total into minutes, seconds and a millisecond remainder. Seconds and
            // minutes are left out when they are zero at their level, milliseconds always appear,
            // and minutes are never folded into hours. 125042 gives "2 minutes 5 seconds (42 ms)",
            // 500 gives "(500 ms)" and 60000 gives "1 minutes 0 seconds (0 ms)".
            String sMSecs = String.Format("({0} ms)", ms % 1000);
            ms = ms / 1000;
            String sSecs = (ms > 0) ? String.Format("{0} seconds", ms % 60) : String.Empty;
            ms = ms / 60;
            String sMins = (ms > 0) ? String.Format("{0} minutes", ms) : String.Empty;
            StringBuilder result = new StringBuilder();
            result.Append(sMins);
            if (sSecs.Length > 0)
            {
                if (result.Length > 0)
                    result.Append(' ');
                result.Append(sSecs);
            }
            if (sMSecs.Length > 0)
            {
                if (result.Length > 0)
                    result.Append(' ');
                result.Append(sMSecs);
            }
            return result.ToString();
        }
        #endregion
        #region ScriptProgressNotify
        public delegate void ScriptProgressNotifyDelegate(string msg);
        private ScriptProgressNotifyDelegate mScriptProgressNotify;
        public void SetScriptVariable(String name, object value)
        {
            // Stores the value under name in the shared Script's execution context, the same
            // context every script entry point here runs in.
            mScript.ExeContext[name] = value;
        }
        public event ScriptProgressNotifyDelegate ScriptProgressNotify
        {
            // Uses the same compare-exchange loop as the other event accessors.
            add
            {
                ScriptProgressNotifyDelegate oldHandler;
                ScriptProgressNotifyDelegate handler = mScriptProgressNotify;
                do
                {
                    oldHandler = handler;
                    ScriptProgressNotifyDelegate newHandler = (ScriptProgressNotifyDelegate)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mScriptProgressNotify, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                ScriptProgressNotifyDelegate oldHandler;
                ScriptProgressNotifyDelegate handler = mScriptProgressNotify;
                do
                {
                    oldHandler = handler;
                    ScriptProgressNotifyDelegate newHandler = (ScriptProgressNotifyDelegate)Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mScriptProgressNotify, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        private bool mShowScriptProgressNotify = true;
        private void ScriptMsg(string msg)
        {
            // Forwards to the ScriptProgressNotify subscribers while mShowScriptProgressNotify is
            // true; with no subscribers nothing happens.
            if (!mShowScriptProgressNotify)
                return;
            if (mScriptProgressNotify != null)
                mScriptProgressNotify(msg);
        }
        #endregion
        public void GetTablesFromPattern(String commaSepPatterns, List<Table> items)
        {
            // Splits a comma-separated list with StringParser: one pattern is always read, and
            // another after each comma. A piece that ObjectMatcher.PatternMatcher cannot parse
            // aborts the whole call before any table is added.
            List<String> sPatterns = new List<string>();
            StringParser p = new StringParser(commaSepPatterns);
            do
            {
                String s = p.Pass(ObjectMatcher.PatternMatcher);
                if (s == null)
                    throw new Exception("invalid pattern in string");
                sPatterns.Add(s);
            } while (p.Pass(','));
            GetTablesFromPattern(sPatterns, items);
        }
        public void GetTablesFromPattern(List<String> patterns, List<Table> items)
        {
            // Appends to items without clearing or deduplicating, so a table matched by two
            // patterns is added twice. A pattern with a DirectMatchString looks up that one object
            // by name and is ignored when the object is absent. Other patterns test every entry of
            // Objects first and then that entry's tables.
            foreach (string item in patterns)
            {
                ObjectMatcher active = new ObjectMatcher(item);
                if (active.DirectMatchString != null)
                {
                    if (this.Objects.Contains(active.DirectMatchString))
                    {
                        QubeXLObject obj = this.Objects.Item(active.DirectMatchString);
                        foreach (Table tbl in obj.Tables)
                            if (active.IsMatch(tbl))
                                items.Add(tbl);
                    }
                }
                else
                {
                    foreach (QubeXLObject obj in this.Objects)
                        if (active.IsMatch(obj))
                        {
                            foreach (Table tbl in (obj.Tables))
                                if (active.IsMatch(tbl))
                                    items.Add(tbl);
                        }
                }
            }
        }
        #region Scripts
        #region Script ExecuteScript
        public Object ExecuteScript(String script)
        {
            // All the execute helpers end in ExecuteTextReader or ExecuteStreamReader. These
            // replace the shared Script's Code, attach this model to its execution context and
            // return whatever Calculate on that context returns.
            return ExecuteTextReader(new StringReader(script));
        }
        #endregion
        #region Script ExecuteFile
        public Object ExecuteFile(String fileName)
        {
            // The file stream is closed when the script returns or throws.
            using (FileStream fs = File.OpenRead(fileName))
                return ExecuteStream(fs);
        }
        #endregion
        #region Script ExecuteStreamReader
        public Object ExecuteStreamReader(StreamReader str)
        {
            // Reads the whole stream before running. The shared Script keeps this code afterwards,
            // so Script.Code no longer reflects ScriptCode.
            mScript.Code = str.ReadToEnd();
            mScript.ExeContext.Model = this;
            return mScript.ExeContext.Calculate();
        }
        #endregion
        #region Script ExecuteTextReader
        public Object ExecuteTextReader(TextReader tr)
        {
            mScript.Code = tr.ReadToEnd();
            mScript.ExeContext.Model = this;
            return mScript.ExeContext.Calculate();
        }
        #endregion
        #region Script Functions and Menu Functions
        public IEnumerable<String> MenuScriptFunctions()
        {
            // Both listing helpers load ActionScriptCode into the shared Script, replacing
            // whatever code was there, and then ask it for menu or action function names.
            mScript.Code = mActionScriptCodeField;
            return mScript.MenuFunctions();
        }
        public IEnumerable<String> ScriptFunctions()
        {
            mScript.Code = mActionScriptCodeField;
            return mScript.ActionFunctions();
        }
        #endregion
        #region Script CallScriptFunction
        public Object CallScriptFunction(String functionName, params Object[] args)
        {
            // Each call reloads the current ActionScriptCode, binds the model and calls one
            // function by name with args.
            mScript.Code = mActionScriptCodeField;
            mScript.ExeContext.Model = this;
            return mScript.ExeContext.Call(functionName, args);
        }
        #endregion
        #region Script ExecuteStream
        public Object ExecuteStream(Stream str)
        {
            // StreamReader(Stream) uses its default UTF-8 decoding and detects a byte order mark.
            return ExecuteStreamReader(new StreamReader(str));
        }
        #endregion
        #endregion
        #region Model event handler oh model time!
        /// <summary>
        /// Backing field for OnObjectAdded, raised through OnConfigurationScriptAdded with the
        /// parent and the added child.
        /// </summary>
        private ConfigurationScriptEvent mConfigurationScriptAdded;
        public delegate void ConfigurationScriptEvent(object parent, object childAdded);
        public event ConfigurationScriptEvent OnObjectAdded
        {
            add
            {
                ConfigurationScriptEvent oldHandler;
                ConfigurationScriptEvent handler = mConfigurationScriptAdded;
                do
                {
                    oldHandler = handler;
                    ConfigurationScriptEvent newHandler = (ConfigurationScriptEvent)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mConfigurationScriptAdded, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                ConfigurationScriptEvent oldHandler;
                ConfigurationScriptEvent handler = mConfigurationScriptAdded;
                do
                {
                    oldHandler = handler;
                    ConfigurationScriptEvent newHandler = (ConfigurationScriptEvent)Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mConfigurationScriptAdded, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        /// <summary>
        /// The Name setter invokes this before the new value is stored.
        /// </summary>
        private NameChangedDelegate mNameChangedDelegate;
        public event NameChangedDelegate NameChanged
        {
            add
            {
                NameChangedDelegate oldHandler;
                NameChangedDelegate handler = mNameChangedDelegate;
                do
                {
                    oldHandler = handler;
                    NameChangedDelegate newHandler = (NameChangedDelegate)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mNameChangedDelegate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                NameChangedDelegate oldHandler;
                NameChangedDelegate handler = mNameChangedDelegate;
                do
                {
                    oldHandler = handler;
                    NameChangedDelegate newHandler = (NameChangedDelegate)Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref mNameChangedDelegate, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }

        private void OnConfigurationScriptAdded(object Parent, object Child)
        {
            // Invokes the OnObjectAdded subscribers with the given parent and child; with none it
            // does nothing.
            if (mConfigurationScriptAdded != null)
            {
                mConfigurationScriptAdded(Parent, Child);
            }
        }
        #endregion
        #region Security
        public void RecomputeSecurity()
        {
            // Recomputes the model's own descriptor first, then that of each object in Objects and
            // each of its tables. Columns are not visited here.
            mSecurity.Recompute();
            foreach (QubeXLObject o in mObjectsField)
            {
                o.Security.Recompute();
                foreach (Table t in o.Tables)
                    t.Security.Recompute();
            }
        }
        /// <summary>
        /// RenameObject and RemoveObject check this descriptor, and it is written to and read from
        /// the binary file.
        /// </summary>
        SecurityDescriptor mSecurity = new SecurityDescriptor();
        public SecurityDescriptor Security { get { return mSecurity; } }
        #endregion
        #region Annotations
        Annotations mMyAnnotations;
        public Annotations Annotations { get { return mMyAnnotations; } set { mMyAnnotations = value; } }
        #endregion
        #region ISecurable Members
        /// <summary>
        /// Null marks the model as the top of the security chain, with no parent descriptor above
        /// it.
        /// </summary>
        public ISecurable ParentSecurityItem { get { return null; } }

        #endregion
        #region ReadWrite for Version 8
        /// <summary>
        /// Calculate sets this on every run to show whether that run rebuilds dependencies, so a
        /// value assigned from outside is overwritten by the next run.
        /// </summary>
        bool mCalculateDependencies = true;
        public bool CalculateDependencies { get { return mCalculateDependencies; } set { mCalculateDependencies = value; } }
        /// <summary>
        /// A square matrix with one row and one column per calculation-list position; row i flags
        /// the items that item i depends on. It stays null until GenerateNewDependencies runs or a
        /// file of version 8 or later is loaded.
        /// </summary>
        private List<List<bool>> mDependencies = null;
        public List<List<bool>> Dependencies { get { return mDependencies; } }
        /// <summary>
        /// The calculation order. Each item's Index is its position here, and the matrix is indexed
        /// the same way.
        /// </summary>
        private List<IDependencyItem> mCalculationList = null;
        public IList<IDependencyItem> CalculationList { get { return mCalculationList; } }
        public IEnumerable<IDependencyItem> GetAllDependentItems()
        {
            // Lazily yields every item the calculation list needs, running each object's, filter's
            // and column's script so their contexts report what they depend on. Enumeration has
            // side effects: scripts run, dependents are recorded through AddDependent and each
            // column's FormulaObject is cleared after use. The same item can be yielded more than
            // once, for example a table's filter once per column; when the list is numbered, Index
            // keeps the last slot.
            int index = 0;
            int counter = 0;
            // The columns of the objects' children; the loop over the objects below lays out the objects' own tables.
            foreach (Column col in Columns.Where(c => c.Parent.Parent.Parent != null))
            {
                // Copies the formula text into the column's script and prepares it before any
                // dependency is collected.
                col.Script.Code = col.Formula;
                col.Prepare();

                List<IDependencyItem> dependentScripts = new List<IDependencyItem>();
                // Provisional indexes come in a block of five per table. With table Index 3, start
                // is 15, so the column gets 15, the row dependency table 17, the external one 18
                // and the column dependency table 19. Slot 1 is not assigned here.
                int start = col.Parent.Index * 5;
                col.Index = start + 0;
                yield return col;

                // table filter
                col.Parent.Filter.Script.Calculate();
                yield return col.Parent.Filter;
                dependentScripts.Add(col.Parent.Filter);

                // column filter
                col.Filter.Script.Calculate();
                yield return col.Filter;
                dependentScripts.Add(col.Filter);

                // The two filters collected above become the column's dependent scripts, and the
                // formula is later evaluated against each of them.
                col.DependentScripts = dependentScripts.ToArray();

                col.Parent.RowDependencyTable.Index = start + 2;
                yield return col.Parent.RowDependencyTable;

                // Each dependency table gets the column's table as its parent before it is
                // yielded.
                col.ExternalDependencyTable.Parent = col.Parent;
                col.ExternalDependencyTable.Index = start + 3;
                yield return col.ExternalDependencyTable;

                col.ColumnDependencyTable.Parent = col.Parent;
                col.ColumnDependencyTable.Index = start + 4;
                yield return col.ColumnDependencyTable;

                // Each dependent row with an expression is run so its context lists the columns it
                // reads. Columns of the same table and of other tables are recorded separately.
                if (col.FormulaObject != null)
                {
                    col.FormulaObject.ClearDependencies();
                    List<IDependencyItem> additionalArguments = new List<IDependencyItem>();
                    foreach (ExpandDependentRow dep in col.FormulaObject.DependentRows)
                    {
                        if (dep.Expression != null)
                        {
                            dep.Script.Calculate();
                            additionalArguments.Add(dep);
                            Column depCol;
                            while ((depCol = dep.Script.ExeContext.GetNextColumn(null)) != null)
                            {
                                if (depCol.Parent == col.Parent)
                                    dep.AddDependentColumn(depCol);
                                else
                                    dep.AddExternalDependentColumn(depCol);
                            }
                            counter = out_GetIndex(counter, out index, dep, false);
                            yield return dep;
                        }
                        else
                        {
                            counter = out_GetIndex(counter, out index, dep, false);
                            yield return dep;
                        }
                    }
                    // For each dependent script, the formula is evaluated with the row arguments
                    // plus that script. Every item the script's context then reports is recorded
                    // and yielded until GetNextItem returns null.
                    foreach (var dependentScript in dependentScripts)
                    {
                        List<IDependencyItem> additional = new List<IDependencyItem>(additionalArguments);
                        additional.Add(dependentScript);
                        col.FormulaObject.Evaluate(additional, new List<decimal>());
                        do
                        {
                            IDependencyItem dep = dependentScript.Script.ExeContext.GetNextItem();
                            if (dep == null) break;
                            counter = out_GetIndex(counter, out index, dep);
                            dependentScript.AddDependent(dep);
                            yield return dep;
                        } while (true);
                    }
                    // The formula object is released once its dependencies are gathered.
                    col.FormulaObject = null;
                    col.FormulaObjectCode = null;
                }
            }
            // The second phase works over the top-level objects in collection order. Nothing is
            // added to toprocess while it runs, so this is a plain ordered pass.
            List<QubeXLObject> toprocess = new List<QubeXLObject>();
            foreach (QubeXLObject o in Objects)
                toprocess.Add(o);
            while (toprocess.Count != 0)
            {
                QubeXLObject obj = toprocess[0];
                toprocess.RemoveAt(0);
                // Running the script fills ItemsDependedOn. Only tables among those dependencies
                // are yielded; the other items are only recorded as dependents of the object.
                obj.Script.Calculate();
                yield return obj;
                obj.Index = index;
                foreach (IDependencyItem node in obj.Script.ExeContext.ItemsDependedOn)
                {
                    counter = out_GetIndex(counter, out index, node);
                    obj.AddDependent(node);
                    if (node is Table)
                        yield return node;
                }
                foreach (Table tbl in obj.Tables)
                {
                    tbl.Index = index;
                    // Each table yields its filter before itself, and the filter's dependencies
                    // are recorded against both the object and the filter.
                    tbl.Filter.Script.Calculate();
                    yield return tbl.Filter;
                    yield return tbl;
                    obj.AddDependent(tbl);
                    obj.AddDependent(tbl.Filter);
                    foreach (IDependencyItem node in tbl.Filter.Script.ExeContext.ItemsDependedOn)
                    {
                        counter = out_GetIndex(counter, out index, node);
                        obj.AddDependent(node);
                        tbl.Filter.AddDependent(node);
                    }
                    foreach (Column col in tbl.Columns)
                    {
                        // The column's script runs before its filter. The filter is yielded first,
                        // then the column, which is recorded as a dependent of its table and of
                        // its object.
                        col.Script.Calculate();
                        int start = col.Parent.Index * 5;
                        col.Index = start;
                        col.Filter.Script.Calculate();
                        yield return col.Filter;
                        yield return col;
                        col.AddDependent(col.Filter);
                        tbl.AddDependent(col);
                        obj.AddDependent(col);
                        foreach (IDependencyItem node in col.Script.ExeContext.ItemsDependedOn)
                        {
                            counter = out_GetIndex(counter, out index, node);
                            obj.AddDependent(node);
                            col.AddDependent(node);
                        }

                        // Each of the three dependency tables is yielded and then given the items
                        // it reports as dependencies.
                        col.RowDependencyTable.Index = start + 2;
                        yield return col.RowDependencyTable;
                        foreach (IDependencyItem node in col.RowDependencyTable.ItemsDependedOn)
                        {
                            counter = out_GetIndex(counter, out index, node);
                            col.RowDependencyTable.AddDependent(node);
                        }

                        col.ExternalDependencyTable.Index = start + 3;
                        yield return col.ExternalDependencyTable;
                        foreach (IDependencyItem node in col.ExternalDependencyTable.ItemsDependedOn)
                        {
                            counter = out_GetIndex(counter, out index, node);
                            col.ExternalDependencyTable.AddDependent(node);
                        }

                        col.ColumnDependencyTable.Index = start + 4;
                        yield return col.ColumnDependencyTable;
                        foreach (IDependencyItem node in col.ColumnDependencyTable.ItemsDependedOn)
                        {
                            counter = out_GetIndex(counter, out index, node);
                            col.ColumnDependencyTable.AddDependent(node);
                        }

                        if (col.FormulaObject != null)
                        {
                            col.FormulaObject.ClearDependencies();
                            List<IDependencyItem> additionalarguments = new List<IDependencyItem>();
                            foreach (ExpandDependentRow dep in col.FormulaObject.DependentRows)
                            {
                                if (dep.Expression != null)
                                {
                                    dep.Script.Calculate();
                                    additionalarguments.Add(dep);
                                    Column depCol;
                                    while ((depCol = dep.Script.ExeContext.GetNextColumn(null)) != null)
                                    {
                                        if (depCol.Parent == col.Parent)
                                            dep.AddDependentColumn(depCol);
                                        else
                                            dep.AddExternalDependentColumn(depCol);
                                    }
                                    index += dep.NonTableDependents;
                                    counter = out_GetIndex(counter, out index, dep);
                                    yield return dep;
                                }
                                else yield return dep;
                            }

                            foreach (QubeXLObject o1 in col.FormulaObject.ObjectsCombined)
                            {
                                List<IDependencyItem> additional = new List<IDependencyItem>(additionalarguments);
                                int iObject = additional.Count;
                                Table tbl1;
                                // Casting through object lets the as-test compile even when the
                                // compiler cannot relate the two types. A table contributes its
                                // filter, and a parameter set contributes the filters of all its
                                // column tables.
                                if ((tbl1 = (object)o1 as Table) != null)
                                    additional.Add(tbl1.Filter); // pre result object
                                else if (o1 is ParameterSet)
                                    foreach (Table t1 in (o1 as ParameterSet).AllColumnTables)
                                        additional.Add(t1.Filter);
                                // Items the column's own script depends on are added to the
                                // arguments too.
                                foreach (IDependencyItem formdep in col.Script.ExeContext.ItemsDependedOn)
                                    additional.Add(formdep);
                                // Iterates a snapshot so that entries can be removed from
                                // additional inside the loop. Script variables and the object
                                // itself are removed, and every entry in the snapshot has its
                                // Index set to the current index.
                                foreach (IDependencyItem addl in additional.ToArray())
                                {
                                    if (addl is ScriptVariable)
                                        additional.Remove(addl); // remove all the dependencies that are not script variables
                                    if ((addl is PreResult) && ((addl as PreResult).Parent is Table))
                                        (addl as PreResult).Changed = false; // already assumed to be changed by the object
                                    if (addl == o1)
                                        additional.Remove(addl); // if the arg is the object itself, then remove it
                                    addl.Index = index;
                                }
                                col.FormulaObject.Evaluate(additional, new List<decimal>());
                                foreach (IDependencyItem item in o1.Script.ExeContext.ItemsDependedOn)
                                {
                                    counter = out_GetIndex(counter, out index, item);
                                    o1.AddDependent(item);
                                }
                                // Entries from position iObject on are checked. Each PreResult
                                // there gets the object as a dependent and becomes a dependent of
                                // the column and of its table.
                                for (int iAdditional = iObject; iAdditional < additional.Count; iAdditional++)
                                {
                                    IDependencyItem item = additional[iAdditional];
                                    if (item is PreResult)
                                    {
                                        counter = out_GetIndex(counter, out index, item);
                                        item.AddDependent(o1);
                                        col.AddDependent(item);
                                        col.Parent.AddDependent(item);
                                    }
                                }
                            }
                            col.FormulaObject = null;
                            col.FormulaObjectCode = null;
                        }
                    }
                }
            }
        }
        public void GenerateNewDependencies()
        {
            // Materializing the enumeration is when all its script runs and dependency recording
            // happen. Items are then numbered 0 to n-1 by position, overwriting the provisional
            // indexes, and an n by n matrix is created with every entry false.
            mCalculationList = new List<IDependencyItem>(GetAllDependentItems());
            mDependencies = new List<List<bool>>();
            for (int i = 0; i < mCalculationList.Count; i++)
            {
                mCalculationList[i].Index = i;
                mDependencies.Add(new List<bool>(new bool[mCalculationList.Count]));
            }
        }
        private void WriteDependencies(BinaryWriter w)
        {
            // Writes the row count, then each row's flags in turn. Rows are as long as the count
            // because GenerateNewDependencies and FindNewIndexes keep the matrix square. A null
            // matrix is written as count 0, which reads back as an empty matrix.
            if (mDependencies != null)
            {
                w.Write(mDependencies.Count);
                foreach (List<bool> listbool in mDependencies)
                    foreach (bool b in listbool)
                        w.Write(b);
            }
            else w.Write(0);
        }
        private void ReadDependencies(BinaryReader r)
        {
            // Reads an n by n matrix, then rebuilds the calculation list by enumerating the model
            // again and sorting it by the Index values set during that enumeration. Scripts of
            // DependencyNode entries are then dropped.
            int item = r.ReadInt32();
            mDependencies = new List<List<bool>>();
            for (int i = 0; i < item; i++)
            {
                List<bool> lineDependent = new List<bool>();
                for (int j = 0; j < item; j++)
                {
                    lineDependent.Add(r.ReadBoolean());
                }
                mDependencies.Add(lineDependent);
            }

            mCalculationList = new List<IDependencyItem>(GetAllDependentItems());
            mCalculationList.Sort((x, y) => x.Index.CompareTo(y.Index));
            mCalculationList.OfType<DependencyNode>().ToList().ForEach(i => i.Script=null);
        }
        private void WriteStoryboard(BinaryWriter w)
        {
            // A Boolean presence flag comes first. The XML is written straight to the underlying
            // stream, so the binary writer is flushed first to keep its buffered bytes ahead of
            // it.
            bool hasStoryboard = mStoryboardDataField != null;
            w.Write(hasStoryboard);
            if (hasStoryboard)
            {
                w.Flush();
                XmlWriter xw = new XmlTextWriter(w.BaseStream, Encoding.UTF8);
                mStoryboardDataField.WriteXml(xw);
                xw.Flush();
            }
        }
        private void ReadStoryboard(BinaryReader r)
        {
            bool hasStoryboard = r.ReadBoolean();
            // When the flag is set but no StoryboardData object is assigned, the XML is left
            // unread. This is the last section, so the rest of the load is unaffected.
            if (hasStoryboard)
                if (mStoryboardDataField != null)
                {
                    XmlReader xr = new XmlTextReader(r.BaseStream) { XmlResolver = null };
                    mStoryboardDataField.ReadXml(xr);
                }
        }
        private void WriteCalculationList(BinaryWriter r)
        {
            // Stores Errors, each as a calculation-list position plus its message, so that
            // ReadCalculationList can link them back to items.
            r.Write(Errors.Count);
            foreach (var e in Errors)
                e.Write(r);
        }
        private void ReadCalculationList(BinaryReader r)
        {
            // Errors were first stored in version 9, so older files leave Errors as it was.
            if (mReadVersion >= 9)
            {
                int iLen = r.ReadInt32();
                Errors.Clear();
                for (int count = 0; count < iLen; count++)
                {
                    var e = new Model.ErrorInstance();
                    e.Read(r,this);
                    Errors.Add(e);
                }
            }
        }

        public IEnumerable<IDependencyItem> GetPrecedents(IDependencyItem item)
        {
            int col;
            // Finds the item's position by reference, then yields every item its matrix row flags,
            // that is, what the item depends on. An item not in the list leaves col equal to the
            // count, and indexing the matrix then throws once enumeration reaches that point.
            for (col = 0; col < mCalculationList.Count; col++)
                if (mCalculationList[col] == item)
                    break;
            List<bool> deps = mDependencies[col];
            for (int row = 0; row < mCalculationList.Count; row++)
                if (deps[row])
                    yield return mCalculationList[row];
        }
        public IEnumerable<IDependencyItem> GetDependents(IDependencyItem item)
        {
            int col;
            // Reads column col instead of a row, yielding every item whose row flags this one,
            // that is, what depends on it.
            for (col = 0; col < mCalculationList.Count; col++)
                if (mCalculationList[col] == item)
                    break;
            for (int row = 0; row < mCalculationList.Count; row++)
                if (mDependencies[row][col])
                    yield return mCalculationList[row];
        }
        #endregion
        #region Check
        /// <summary>
        /// Checks if the user is correctly licensed
        /// </summary>
        public static void Check()
        {
            // Once TheParameters reports Checked, a recorded Reason makes every call throw at
            // once, and an empty Reason lets it return. Before that, CheckLicense runs and the
            // caller blocks on it; Task.Wait wraps any exception from it in an AggregateException.
            // Calculate, binary Load and Save(String) call this first.
            if (Model.TheParameters.Checked)
            { // Already checked
                if (Model.TheParameters.Reason!=String.Empty)
                { // already checked and has errors
                    throw new Exception("The license is not valid: " + Model.TheParameters.Reason);
                }
                return; // checked and ok, license validated
            }
            // Check synchronously - can only happen first time, so it's not too bad
            Model.TheParameters.CheckLicense().Wait();
        }
        #endregion
        #region Calculate
        /// <summary>
        /// Calculate the model from the top node
        /// </summary>
        public void Calculate(bool resume=false)
        {
            // Maps resume to the full overload: false means recalculate with fresh dependencies,
            // true means resume with the existing list. When no list exists yet, a resume still
            // rebuilds it and recalculates everything.
            Calculate(null, !resume, resume);
        }
        public void Calculate()
        {
            // A call with no arguments binds here rather than to the overloads with optional
            // parameters, and runs a full recalculation.
            Calculate(false);
        }
        #endregion
        #region IDocumentable Members
        private String mDocumentationRtfField = string.Empty;
        public string DocumentationRtf
        {
            get
            {
                return this.mDocumentationRtfField;
            }
            set
            {
                this.mDocumentationRtfField = value;
            }
        }
        /// <summary>
        /// Model documentation is always editable.
        /// </summary>
        public bool DocumentationReadOnly { get { return false; } }
        #endregion
        #region IDependencyItem Members
        /// <summary>
        /// Written to binary files and restored by Load from version 8 on.
        /// </summary>
        public int Index { get; set; }
        public int NewIndex { get; set; }
        public bool Changed { get; set; }
        public string FullParentName { get { return string.Empty; } }
        public IDependencyItem ParentItem { get { return null; } }
        #endregion

        private String ReadRegistry()
        {
            // Returns the License value stored directly under the current user's registry root, or
            // an empty string when it is missing. The constructor hands this to TheParameters as
            // its loader.
            return Registry.CurrentUser.GetValue("License")?.ToString() ?? String.Empty;
        }
        private void WriteRegistry(String s)
        {
            // Writes the same value, creating it if needed; the constructor hands this to
            // TheParameters as its saver.
            Registry.CurrentUser.SetValue("License", s);
        }

        public IEnumerable<String> SupportedDBProviders { get { return Database.DbProviderFactories.Providers; } }
        /// <summary>
        /// Another name for FileName: both read and write the same field.
        /// </summary>
        public string Source { get { return mFileNameField; } set { mFileNameField = value; } }
        #region Private Methods for this object
        private bool IsParent(IDependencyItem p)
        {
            // Returns true when any dependency in p's row is still unassigned (NewIndex -1), so p
            // cannot be placed yet. A flag on p's own position while p is unassigned is a
            // self-dependency that can never resolve, so it is recorded and thrown instead.
            List<bool> deps = mDependencies[p.Index];
            for (int i = 0; i < mCalculationList.Count; i++)
            {
                if (deps[i] && (mCalculationList[i].NewIndex == -1))
                {
                    if (i == p.Index)
                    {
                        Exception exc = new Exception("Calculation Order deadlock detected: " + p.FullParentName + "." + p.Name);
                        SetError(p, exc);
                        throw exc;
                    }
                    return true;
                }
            }
            return false;
        }
        private void SaveAfterCalculate()
        {
            // Saves to FileName; Save() throws when FileName is blank.
            SaveFile();
        }
        private static String BackupFileName(int i, String destFileName)
        {
            // Replaces the '*' in BackupExt with the number, so backup 2 of model.qbx is
            // model.qbx.bak~2.
            return destFileName + BackupExt.Replace("*", i.ToString());
        }
        #endregion
        /// <summary>
        /// The '*' is the placeholder that BackupFileName fills with the backup number.
        /// </summary>
        public const String BackupExt = ".bak~*";
        #endregion
    }
}
