/*
 * Holds plain settings that go along with a publish: a language culture, a password, a temporary
 * folder, a progress-bar switch and a parent window handle. Each is read and written through a
 * simple property with no checks.
 */
namespace Bentley.DgnIModelNET
{
    using System;
    using System.Runtime.InteropServices;

    public class DgnDbOptions :IDisposable
    {
        private string m_langCulture; //!< The language culture.
        private string m_dgnV8Password; //!< The password.
        private string m_tempFolderPath; //!< The Temporary folder path
        private bool m_showProgressBar; //true = Progress bar will be enabled; false= Progress bar disabled
        private IntPtr m_hInstance; // Handle of the parent window.

        /// <summary>
        /// Every string starts as empty rather than null, and the handle starts as IntPtr.Zero, so
        /// a caller that reads an unset option gets an empty value.
        /// </summary>
        public DgnDbOptions()
        {
            m_langCulture = "";
            m_dgnV8Password ="";
            m_tempFolderPath = "";
            m_showProgressBar = false;
            m_hInstance = IntPtr.Zero;
        }

        public string LanguageFileCulture
        {
            get { return m_langCulture; }
            set { m_langCulture = value; }
        }

        public string DgnV8Password
        {
            get { return m_dgnV8Password; }
            set { m_dgnV8Password = value; }
        }

        public string TempFolderPath
        {
            get { return m_tempFolderPath; }
            set { m_tempFolderPath = value; }
        }

        public IntPtr ParentWindowHandle
        {
            get { return m_hInstance; }
            set { m_hInstance = value; }
        }
        public bool ShowProgressBar
        {
            get { return m_showProgressBar; }
            set { m_showProgressBar = value; }
        }

        /// <summary>
        /// Does nothing, because the class holds no resource of its own; the window handle is only
        /// stored here and is not released.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    
}
