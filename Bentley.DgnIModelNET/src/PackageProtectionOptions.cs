/*
 * Stores the protection settings for a package: license type, print and export rights, password,
 * certificate ID and recipient, and an expiry string. It does no checking of any value; each
 * accessor reads or writes its field directly.
 */
namespace Bentley.DgnIModelNET
{
    using System;
    using System.Runtime.InteropServices;

    public class PackageProtectionOptions : IDisposable
    {
        private LicenseType m_licenseType;
        private string m_password;
        private string m_certificateID;
        private string m_certificateRecipient;
        private bool m_rightPrint;
        private bool m_rightExport;
        private string m_expiryString; //!< The expiry String
        /// <summary>
        /// A new instance allows everyone and permits printing and exporting. The password,
        /// certificate fields and expiry stay null until they are set.
        /// </summary>
        public PackageProtectionOptions()
        {
            m_licenseType = LicenseType.LICENSE_Everyone;
            m_rightPrint = true;
            m_rightExport = true;  //sets the default values
        }
        public LicenseType GetLicenseType() { return m_licenseType; }
        public void SetLicenseType(LicenseType licenseType) { m_licenseType = licenseType; }
        public bool CanExport
        {
            get { return m_rightExport; }
            set { m_rightExport = value; }
        }
        public bool CanPrint
        {
            get { return m_rightPrint; }
            set { m_rightPrint = value; }
        }
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }
        /// <summary>
        /// Both certificate fields are replaced in one call, so one cannot be changed without also
        /// passing the other.
        /// </summary>
        public void SetCertificate(string certificateId, string certificateRecipient)
        {
            m_certificateID = certificateId;
            m_certificateRecipient = certificateRecipient;
        }
        public string CertificateID { get { return m_certificateID; } }
        public string CertificateRecipient { get { return m_certificateRecipient; } }
        public string Expiration
        {
            get { return m_expiryString; } 
            set { m_expiryString = value; }
        }

        /// <summary>
        /// Holds only managed values, so there is nothing to release.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
