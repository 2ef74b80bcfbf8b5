using System;

namespace BrireLix.QubeXL.Objects
{
    public partial class Model
    {
        /// <summary>
        /// A model with a file is loaded once its objects are read (as EnsureLoaded decides).
        /// </summary>
        public bool IsLoaded => String.IsNullOrWhiteSpace(FileName) || this.Objects.Count != 0;

        /// <summary>Times a step of an object in the model's log.</summary>
        public void StartTiming(object item, String msg) => StartTiming(item + ": " + msg);

        public void EndTiming(object item) => EndTiming(item?.ToString());

        /// <summary>Records the error of an item calculated now.</summary>
        public void AddErrorToCurrent(IDependencyItem item, Exception exc) => SetError(item, exc);

        /// <summary>Records the error of a row calculation.</summary>
        public void AddToErrorLog(IDependencyItem item, Exception exc) => SetError(item, exc);

        /// <summary>Writes a step of an item to the model's log.</summary>
        public void DiagnosticTrace(object item, object what = null) => Log(what == null ? item?.ToString() : item + ": " + what);

        /// <summary>Tells the busy-process listeners that an item is being updated.</summary>
        public void ModelUpdating(object item, string name) => OnNotifyBusyProcess(item, "Updating " + name);

        /// <summary>Starts (with a message) or ends (without one) a database query shown as busy.</summary>
        public void NoteQueryActive(object item, string msg = null)
        {
            if (msg == null)
                OnEndingBusyProcess(item);
            else
                OnStartingBusyProcess(item, msg);
        }

        public void NoteQueryStepActive(object item, string msg) => OnNotifyBusyProcess(item, msg);
    }
}
