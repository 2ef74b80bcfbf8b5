/*
 * Holds packaging settings: one flag stored here, plus license, rights, password, certificate and
 * expiry values. Every accessor for those values forwards to an inner PackageProtectionOptions, so
 * they live only in that object. Disposing this object disposes the inner one as well.
 */
namespace Bentley.DgnIModelNET
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    
    
    public class PackageOptions : IDisposable
    {
        private bool m_removeIModelsAfterPackaging;
        /// <summary>
        /// Because the field is readonly, the same protection object backs every forwarded property
        /// for the life of this instance.
        /// </summary>
        private readonly PackageProtectionOptions m_packageProtection;
        public bool RemoveIModelsAfterPackaging
        {
            get { return m_removeIModelsAfterPackaging; }
            set { m_removeIModelsAfterPackaging = value; }
        }
        public LicenseType GetLicenseType() { return m_packageProtection.GetLicenseType(); }
        public void SetLicenseType(LicenseType licenseType) { m_packageProtection.SetLicenseType(licenseType); }
        public bool CanExport
        {
            get { return m_packageProtection.CanExport; }
            set { m_packageProtection.CanExport = value; }
        }
        public bool CanPrint
        {
            get { return m_packageProtection.CanPrint; }
            set { m_packageProtection.CanPrint = value; }
        }
        public string Password
        {
            set { m_packageProtection.Password = value; }
            get { return m_packageProtection.Password; }
        }
        /// <summary>
        /// The ID and recipient are set together, and the matching properties are read-only, so
        /// this is the only way to change them.
        /// </summary>
        public void SetCertificate(string certificateID, string certificateRecipient)
        {
            m_packageProtection.SetCertificate(certificateID, certificateRecipient);
        }
        public string CertificateID { get { return m_packageProtection.CertificateID; } }
        public string CertificateRecipient { get { return m_packageProtection.CertificateRecipient; } }
        public string Expiration
        {
            set { m_packageProtection.Expiration = value; }
            get { return m_packageProtection.Expiration; }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Only the managed path disposes the inner options, since this class owns them.
                m_packageProtection.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
