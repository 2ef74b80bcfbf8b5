/*
 * Declares the ncrypt.dll entry points for opening a key storage provider, importing a key blob
 * into it and encrypting with the imported key, plus safe-handle types that free those objects. A
 * provider handle from NCryptOpenStorageProvider feeds NCryptImportKey, whose key handle feeds
 * NCryptEncrypt; each call returns a status code that ThrowIfError turns into an exception.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
internal static class NCryptInterop
{
    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(
        out StorageProviderHandle hProvider, 
        string pszProviderName, 
        uint dwFlags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(
        StorageProviderHandle hProvider,
        IntPtr hImportKey,
        string pszBlobType,
        IntPtr pParameterList,
        out KeyHandle phKey,
        [MarshalAs(UnmanagedType.LPArray)] byte[] pbData,
        int cbData,
        uint dwFlags);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(
        KeyHandle hKey,
        [MarshalAs(UnmanagedType.LPArray)] byte[] pbInput,
        int cbInput,
        IntPtr pPaddingInfo,
        [MarshalAs(UnmanagedType.LPArray)] byte[] pbOutput,
        int cbOutput,
        out int pcbResult,
        int dwFlags);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr hObject);

    public static void ThrowIfError(uint result)
    {
        // Zero is success; any other status becomes an InvalidOperationException whose message is
        // the code in decimal.
        if(result!=0)
        {
          uint a=result;
          throw new InvalidOperationException(a.ToString());
        }
    }


    [SecurityCritical]
    public sealed class StorageProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public StorageProviderHandle()
          : base(true)
        { }

        /// <summary>
        /// Only a zero handle counts as invalid, narrowing the base class rule that also rejects
        /// -1.
        /// </summary>
        public override bool IsInvalid
        {
            get { return this.handle == IntPtr.Zero; }
        }

        /// <summary>
        /// Runs once when the handle is disposed or finalized, and reports success only when
        /// NCryptFreeObject returns zero.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptInterop.NCryptFreeObject(this.handle) == 0;
        }
    }


    [SecurityCritical]
    public sealed class KeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public KeyHandle()
          : base(true)
        { }

        public override bool IsInvalid
        {
            get { return this.handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptInterop.NCryptFreeObject(this.handle) == 0;
        }
    }

    /// <summary>
    /// Fields are laid out sequentially, the default for a C# struct, so their order here is their
    /// native order.
    /// </summary>
    public struct BufferDescriptor
    {
#pragma warning disable 169
        public uint Version;
        public int BufferType;
        public int Flags;
        public int Reserved;
        public int Offset;
        public int Length;
#pragma warning restore 169
    };
}
