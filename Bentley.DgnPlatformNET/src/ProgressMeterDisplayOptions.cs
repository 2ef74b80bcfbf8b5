using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Options for displaying a progress meter.
    /// </summary>
    /// <ingroup DgnECManaged</ingroup>
    public class ProgressMeterDisplayOptions
    {
        /// <summary>
        /// Stored as bools and exposed through get/set methods rather than properties. Each bool is
        /// marshalled as one byte for native callers.
        /// </summary>
        private Boolean m_isTaskNameVisible;
        private Boolean m_isFileNameVisible;
        private Boolean m_isModelNameVisible;
        private Boolean m_isCancelButtonVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressMeterDisplayOptions"/> class.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        public ProgressMeterDisplayOptions()
        {
            // By default the task, file and model names are shown and the cancel button is hidden.
            // Callers must opt in to allow cancelling.
            m_isTaskNameVisible = true;
            m_isFileNameVisible = true;
            m_isModelNameVisible = true;
            m_isCancelButtonVisible = false;
        }

        /// <summary>
        /// Gets a value indicating whether the task name displays on the progress meter.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsTaskNameVisible() 
        {
            return m_isTaskNameVisible; 
        }

        /// <summary>
        /// Sets a value indicating whether the task name displays on the progress meter.
        /// </summary>
        /// <param name="taskNameVisibility"> (input) True if Task Name is visible.</param>
        /// <ingroup DgnECManaged</ingroup>
        public void SetTaskNameVisibilty([MarshalAs(UnmanagedType.U1)] bool taskNameVisibility) 
        { 
            m_isTaskNameVisible = taskNameVisibility; 
        }

        /// <summary>
        /// Gets a value indicating whether the file name displays on the progress meter.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsFileNameVisible() 
        { 
            return m_isFileNameVisible;
        }

        /// <summary>
        /// Sets a value indicating whether the file name displays on the progress meter.
        /// </summary>
        /// <param name="dgnFileNameVisibility"> (input) True if DGN File Name is visible.</param>
        /// <ingroup DgnECManaged</ingroup>
        public void SetFileNameVisibilty([MarshalAs(UnmanagedType.U1)] bool dgnFileNameVisibility) 
        { 
            m_isFileNameVisible = dgnFileNameVisibility;
        }

        /// <summary>
        /// Gets a value indicating whether the model name displays on the progress meter.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsModelNameVisible() 
        {
            return m_isModelNameVisible;
        }

        /// <summary>
        /// Sets a value indicating whether the model name displays on the progress meter.
        /// </summary>
        /// <param name="modelNameVisibility"> (input) True if Model Name is visible.</param>
        /// <ingroup DgnECManaged</ingroup>
        public void SetModelNameVisibilty([MarshalAs(UnmanagedType.U1)] bool modelNameVisibility) 
        { 
            m_isModelNameVisible = modelNameVisibility;
        }

        /// <summary>
        /// Gets a value indicating whether the cancel button displays on the progress meter.
        /// </summary>
        /// <ingroup DgnECManaged</ingroup>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsCancelButtonVisible() 
        { 
            return m_isCancelButtonVisible;
        }

        /// <summary>
        /// Sets a value indicating whether the cancel button displays on the progress meter.
        /// </summary>
        /// <param name="cancelButtonVisibility"> (input) True if Cancel Button is visible.</param>
        /// <ingroup DgnECManaged</ingroup>
        public void SetCancelButtonVisibilty([MarshalAs(UnmanagedType.U1)] bool cancelButtonVisibility)
        { 
            m_isCancelButtonVisible = cancelButtonVisibility;
        }
    }
}
