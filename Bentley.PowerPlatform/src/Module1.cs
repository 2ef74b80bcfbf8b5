/*
 * Bridges native callers to managed code. Dozens of getters copy product names, icons, splash
 * settings and version text from Resx into unmanaged UTF-16 or ANSI buffers, and a group of
 * predicates forward command and application checks to MdlCommands and ProductApps as one-byte
 * bools. The rest runs the module's load and unload lifecycle through shared fixed-address statics
 * and the counter gr. InitializeModule keeps the current stage message in a GCHandle held in the
 * first 8 bytes of a b.LanguageSupport, and increments gr inside a constrained region. On failure
 * it undoes that increment and rethrows with the stored message. Once armed, OnModuleUnloading
 * decrements gr, as DecrementAndUnload does, runs the app exit callback and calls ll when the
 * count reaches zero, while a separate init count guards the managed state object checked before
 * the encoded at-exit lists are allocated.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the app
    /// domain, so native code may hold pointers to them. unloadGuard is set to 1 by the
    /// Interlocked.Exchange in OnModuleUnloading so only the first caller proceeds;
    /// ResetUnloadGuard puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadGuard;

    /// <summary>
    /// Progress markers like this one are each reset to default(b.Progress) by the matching
    /// Clear*Progress method.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress loadProgress;

    [FixedAddressValueType]
    internal static b.Progress unloadProgress;

    /// <summary>
    /// While this is 0, OnModuleUnloading returns at once without touching gr or unloadGuard;
    /// ResetUnloadArmed sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadArmed;

    [FixedAddressValueType]
    internal static bool isInitialized;

    [FixedAddressValueType]
    internal static b.Progress appDomainProgress;

    [FixedAddressValueType]
    internal static b.Progress exitProgress;

    /// <summary>
    /// End of the app-domain at-exit list; _initatexit_app_domain starts it equal to
    /// __onexitbegin_app_domain, so a fresh list has begin equal to end. Both hold EncodePointer
    /// results and must go through DecodePointer before use.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value of the managed state object, or null; GetManagedStateObject rebuilds the
    /// handle from it, and SetManagedStateObject clears it before calling lx.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* managedStatePointer;

    /// <summary>
    /// Nesting count for EnsureInitialized and ReleaseInitialization; IncrementInitCount restarts
    /// it at 0 when no managed state exists, and DecrementInitCount calls lz when it comes back to
    /// 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int initRefCount;

    /// <summary>
    /// Capacity of the app-domain at-exit list in entries: 32 entries fill the 256-byte block at 8
    /// bytes per function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Win32 pointer encoding pair; the at-exit list pointers are stored encoded, so readers must
    /// pass them through DecodePointer before dereferencing.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public unsafe static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* EncodePointer(void* _Ptr);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void DestroyLogicError(std.logic_error* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool featureAspect_isAllowed(int p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void delete(void* p0, ulong p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void ThrowLengthError(sbyte* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* @new(ulong p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* memmove(void* p0, void* p1, ulong p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void DeleteArray(void* p0, ulong p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void** __current_exception_context();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void** __current_exception();

    /// <summary>
    /// Each call allocates a fresh NUL-terminated UTF-16 copy of the resource string with
    /// Marshal.StringToHGlobalUni. The caller owns that buffer and must release it with
    /// Marshal.FreeHGlobal, or it leaks. The same holds for every Wide and Ansi getter below, which
    /// differ only in the resource they read.
    /// </summary>
    internal unsafe static char* ProductNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_ProductName);
        return (char*)(void*)t;
    }

    /// <summary>
    /// Ansi variants convert through the system ANSI code page, so characters that page lacks do
    /// not survive the copy; prefer the Wide getter when the text may contain them.
    /// </summary>
    internal unsafe static sbyte* ProductNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_ProductName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* ProductShortNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_ProductShortName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ProductShortNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_ProductShortName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* ShortMarketingNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_ShortMarketingName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ShortMarketingNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_ShortMarketingName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* FullMarketingNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_FullMarketingName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* FullMarketingNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_FullMarketingName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* MarketingSuffixNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_MarketingSuffixName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* MarketingSuffixNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_MarketingSuffixName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* MarketingSuffixShortNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_MarketingSuffixShortName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* MarketingSuffixShortNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_MarketingSuffixShortName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* TitleBarNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_TitleBarName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* TitleBarNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_TitleBarName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* FileBaseNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_FileBaseName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* FileBaseNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_FileBaseName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* ConfigVarNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_ConfigVarName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ConfigVarNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_ConfigVarName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* DirectoryNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_DirectoryName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* DirectoryNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_DirectoryName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* FileTypeNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_FileTypeName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* FileTypeNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_FileTypeName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* GroupNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_GroupName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* GroupNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_GroupName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* SubGroupNameWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductNames_SubGroupName);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* SubGroupNameAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductNames_SubGroupName);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* CopyrightYearsWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.CopyrightYears);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* CopyrightYearsAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.CopyrightYears);
        return (sbyte*)(void*)t;
    }

    /// <summary>
    /// The only getter here that returns a value instead of an unmanaged buffer, so there is
    /// nothing to free; the resource value is cast to int.
    /// </summary>
    internal static int PowerProductId()
    {
        return (int)global::Bentley.PowerPlatform.Resx.PowerProductID;
    }

    internal unsafe static char* ExeLogoWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductIcons_ExeLogo);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ExeLogoAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductIcons_ExeLogo);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* DialogIconWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductIcons_Dialog);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* DialogIconAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductIcons_Dialog);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* TextWindowIconWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductIcons_TextWindow);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* TextWindowIconAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductIcons_TextWindow);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* SecureModeIconWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductIcons_SecureMode);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* SecureModeIconAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductIcons_SecureMode);
        return (sbyte*)(void*)t;
    }

    /// <summary>
    /// Splash settings, opacity and transparent colour included, are copied as text exactly as Resx
    /// holds them; no parsing happens here.
    /// </summary>
    internal unsafe static char* SplashBitmapWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.SplashScreen_Bitmap);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* SplashBitmapAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.SplashScreen_Bitmap);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* SplashOpacityWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.SplashScreen_Opacity);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* SplashOpacityAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.SplashScreen_Opacity);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* SplashTransparentColorWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.SplashScreen_TransparentColor);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* SplashTransparentColorAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.SplashScreen_TransparentColor);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* UpdateNumberWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.UpdateNumber);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* UpdateNumberAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.UpdateNumber);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* ProductFeatureStringWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductFeatureString);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ProductFeatureStringAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductFeatureString);
        return (sbyte*)(void*)t;
    }

    internal unsafe static char* ProductVersionWide()
    {
        IntPtr t = Marshal.StringToHGlobalUni(global::Bentley.PowerPlatform.Resx.ProductVersion);
        return (char*)(void*)t;
    }

    internal unsafe static sbyte* ProductVersionAnsi()
    {
        IntPtr t = Marshal.StringToHGlobalAnsi(global::Bentley.PowerPlatform.Resx.ProductVersion);
        return (sbyte*)(void*)t;
    }

    /// <summary>
    /// taskID must point to a NUL-terminated UTF-16 string, which new string copies up to the
    /// terminator before MdlCommands.IsCommandAllowed sees it. The int detour maps true to 1 and
    /// false to 0, and the result is marshaled as a single byte, so native callers read 1 or 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool platformCommand_isAllowed(char* taskID, ulong cmdNumber)
    {
        int @as;
        if (!global::Bentley.PowerPlatform.MdlCommands.IsCommandAllowed(new string(taskID), cmdNumber))
        {
            @as = 0;
        }
        else
        {
            @as = 1;
        }
        bool t = @as != 0;
        return t;
    }

    /// <summary>
    /// Same conversion as platformCommand_isAllowed; the answer comes straight from
    /// IsCommandHiddenOrDisallowed, not from combining the separate hidden and allowed checks here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool platformCommand_isHiddenOrDisallowed(char* taskID, ulong cmdNumber)
    {
        int @as;
        if (!global::Bentley.PowerPlatform.MdlCommands.IsCommandHiddenOrDisallowed(new string(taskID), cmdNumber))
        {
            @as = 0;
        }
        else
        {
            @as = 1;
        }
        bool t = @as != 0;
        return t;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool platformCommand_isHidden(char* taskID, ulong cmdNumber)
    {
        int @as;
        if (!global::Bentley.PowerPlatform.MdlCommands.IsCommandHidden(new string(taskID), cmdNumber))
        {
            @as = 0;
        }
        else
        {
            @as = 1;
        }
        bool t = @as != 0;
        return t;
    }

    /// <summary>
    /// Same pattern once more, forwarding to IsCommandPrivileged with the copied task string and
    /// the command number unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool platformCommand_isPrivileged(char* taskID, ulong cmdNumber)
    {
        int @as;
        if (!global::Bentley.PowerPlatform.MdlCommands.IsCommandPrivileged(new string(taskID), cmdNumber))
        {
            @as = 0;
        }
        else
        {
            @as = 1;
        }
        bool t = @as != 0;
        return t;
    }

    /// <summary>
    /// applicationId passes through unchanged to ProductApps.IsApplicationVerified; the answer is
    /// marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool productApplication_isVerified(int applicationId)
    {
        int @as;
        if (!global::Bentley.PowerPlatform.ProductApps.IsApplicationVerified(applicationId))
        {
            @as = 0;
        }
        else
        {
            @as = 1;
        }
        bool t = @as != 0;
        return t;
    }

    /// <summary>
    /// Forwards both pointers to jw and reports 0 whenever jw returns, so a failure inside jw can
    /// only surface as an exception, never through the return value.
    /// </summary>
    internal unsafe static int InitializeFeatureAspects(char* tokenFileSearchPath, OpaqueBuffer* featureAspectList)
    {
        jw(tokenFileSearchPath, featureAspectList);
        return 0;
    }

    internal unsafe static void DisposeIteratorRange(OpaqueBuffer* t, int* _First, int* _Last)
    {
    }

    /// <summary>
    /// Allocates room for _Count ints. Counts above 0x3FFFFFFFFFFFFFFF go to js first, because past
    /// that bound multiplying by 4 would overflow 64 bits.
    /// </summary>
    internal unsafe static int* AllocateIntArray(NativeAllocator* t, ulong _Count)
    {
        if (_Count > 0x3FFFFFFFFFFFFFFF)
        {
            js();
        }

        // Byte size of the request: 10 ints give 40 bytes, taken from @new, while 1024 ints give
        // 4096 bytes, which meets the 0x1000 threshold and goes to ki instead. A count of 0 yields
        // null without allocating.
        ulong @as = _Count * 4;
        void* by;
        if (@as >= 0x1000)
        {
            by = ki(@as);
        }
        else if (@as != 0)
        {
            by = @new(@as);
        }
        else
        {
            by = null;
        }
        return (int*)by;
    }

    /// <summary>
    /// Always throws, keeping both the exception that failed the load and the one raised while
    /// unwinding it, so neither is lost.
    /// </summary>
    internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws b.ModuleLoadException with the given text; the overload below also keeps the
    /// cause as the inner exception.
    /// </summary>
    internal static void ThrowModuleLoadError(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadError(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// RegisterUnloadEvents uses this to attach OnModuleUnloading to
    /// b.ModuleUninitializer._ModuleUninitializer.
    /// </summary>
    internal static void RegisterUninitializeHandler(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads __scrt_native_dllmain_reason: the values 0 and 1 give false, and every other value
    /// gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint t = __scrt_native_dllmain_reason;
        switch (t)
        {
            case 0:
            case 1:
                return false;
        }
        return true;
    }

    [SecuritySafeCritical]
    internal unsafe static int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when kq() holds and gq is false, or when kr() holds, gw is false and the native startup
    /// state is uninitialized. Because &amp;&amp; binds tighter than ||, the two clauses are tested
    /// independently. ExitCallbackHandler clears gq and gw, so after it runs the flag test in each
    /// clause passes.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunNativeExit()
    {
        int t;
        if (kq() && !gq || kr() && !gw && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
        {
            t = 1;
        }
        else
        {
            t = 0;
        }
        return (byte)t != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStartupComplete()
    {
        return go;
    }

    /// <summary>
    /// After this, OnModuleUnloading returns immediately until unloadArmed becomes nonzero again.
    /// </summary>
    internal static void ResetUnloadArmed()
    {
        unloadArmed = 0;
    }

    /// <summary>
    /// Lets OnModuleUnloading run one more time, because its Interlocked.Exchange only lets through
    /// a caller that finds 0.
    /// </summary>
    internal static void ResetUnloadGuard()
    {
        unloadGuard = 0;
    }

    internal static void ResetInitialized()
    {
        isInitialized = false;
    }

    /// <summary>
    /// Each Clear*Progress method resets one marker to default(b.Progress); none of them touches gr
    /// or the unload guards.
    /// </summary>
    internal static void ClearAppDomainProgress()
    {
        appDomainProgress = default(b.Progress);
    }

    internal static void ClearLoadProgress()
    {
        loadProgress = default(b.Progress);
    }

    internal static void ClearExitProgress()
    {
        exitProgress = default(b.Progress);
    }

    internal static void ClearUnloadProgress()
    {
        unloadProgress = default(b.Progress);
    }

    /// <summary>
    /// The message is stored before ku runs, so if ku fails and the failure is reported through
    /// GetFailureMessage, the report names the default-appdomain stage.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void SetAppDomainLoadFailure(b.LanguageSupport* t)
    {
        SetFailureMessage((NativeHandle8*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ku();
    }

    /// <summary>
    /// Updates the stage message first, then registers OnModuleUnloading, so a failure during
    /// registration is reported with this text.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void RegisterUnloadEvents(b.LanguageSupport* t)
    {
        SetFailureMessage((NativeHandle8*)t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializeHandler(new EventHandler(OnModuleUnloading));
    }

    /// <summary>
    /// Both unload paths call this before ll, so the app exit callbacks run ahead of ll.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and then clears gq. Only when gt is set does it call _cexit and reset
    /// the native startup state to uninitialized, clearing gt so a second call skips that part. gw
    /// is cleared in every case, and the result is always 0.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int ExitCallbackHandler(void* cookie)
    {
        _exit_callback();
        gq = false;
        if (gt)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            gt = false;
        }
        gw = false;
        return 0;
    }

    /// <summary>
    /// Unload event handler attached by RegisterUnloadEvents; both arguments are ignored.
    /// </summary>
    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnModuleUnloading(object A_0, EventArgs A_1)
    {
        if (unloadArmed == 0)
        {
            return;
        }

        // Exchange returns the previous value, so among repeated or concurrent calls only the
        // first finds 0 and continues.
        if (Interlocked.Exchange(ref unloadGuard, 1) != 0)
        {
            return;
        }

        // The zero test is taken before the exit callback, so ll runs only for the call that
        // brought gr to 0, and only after RunAppExitCallback returns.
        bool t = Interlocked.Decrement(ref gr) == 0;
        RunAppExitCallback();
        if ((byte)(t ? 1 : 0) != 0)
        {
            ll();
        }
    }

    /// <summary>
    /// Failure path of InitializeModule that undoes its increment of gr the same way
    /// OnModuleUnloading does. Any exception raised here is combined with innerException by
    /// ThrowNestedLoadFailure, so the caller's later ThrowModuleLoadError is not reached in that
    /// case.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void DecrementAndUnload(b.LanguageSupport* t, Exception innerException)
    {
        try
        {
            bool by = Interlocked.Decrement(ref gr) == 0;
            RunAppExitCallback();
            if (by)
            {
                ll();
            }
        }
        catch (Exception @as)
        {
            ThrowNestedLoadFailure(innerException, @as);
        }
    }

    /// <summary>
    /// Stores a new GCHandle with a null target in the first 8 bytes at t and returns t; this must
    /// come before SetFailureMessage or GetFailureMessage on the same object.
    /// </summary>
    [SecurityCritical]
    internal unsafe static b.LanguageSupport* AllocateHandleSlot(b.LanguageSupport* t)
    {
        AllocHandle((NativeHandle8*)t);
        return t;
    }

    /// <summary>
    /// Frees that handle and zeroes the slot, after which the stage-message methods must not be
    /// used on t.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void FreeHandleSlot(b.LanguageSupport* t)
    {
        FreeHandle((NativeHandle8*)t);
    }

    /// <summary>
    /// Start of the load sequence: it stores the generic failure message, counts the load in gr,
    /// then calls li(t), and turns any exception into b.ModuleLoadException.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeModule(b.LanguageSupport* t)
    {
        bool @as = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetFailureMessage((NativeHandle8*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            { } finally
            {
                // The increment and the flag are set together in the finally of an empty try,
                // which a thread abort cannot interrupt. As a result @as is true exactly when gr
                // was raised, and the catch undoes only a real increment.
                Interlocked.Increment(ref gr);
                @as = true;
            }
            li(t);
        }
        catch (Exception by)
        {
            if (@as)
            {
                DecrementAndUnload(t, by);
            }
            // Rethrows with whatever stage message was last stored in t's handle, so a setter that
            // ran after the generic message replaces it; the original exception becomes the inner
            // exception.
            ThrowModuleLoadError(GetFailureMessage((NativeHandle8*)t), by);
        }
    }

    /// <summary>
    /// Reads the first 8 bytes at t as a GCHandle value and returns its target cast to string; a
    /// slot already zeroed by FreeHandle cannot be turned back into a handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetFailureMessage(NativeHandle8* t)
    {
        IntPtr @as = new IntPtr(*(long*)t);
        GCHandle by = (GCHandle)@as;
        return (string)by.Target;
    }

    /// <summary>
    /// Replaces the target of the handle already in the slot instead of allocating a new one, so
    /// repeated calls use no extra handles; returns the same pointer.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static NativeHandle8* SetFailureMessage(NativeHandle8* @as, string t)
    {
        IntPtr by = new IntPtr(*(long*)@as);
        GCHandle @do = (GCHandle)by;
        @do.Target = t;
        return @as;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(NativeHandle8* t)
    {
        IntPtr @as = new IntPtr(*(long*)t);
        GCHandle by = (GCHandle)@as;
        by.Free();
        *(long*)t = 0L;
    }

    /// <summary>
    /// Allocates a normal, unpinned handle whose target starts as null, so GetFailureMessage
    /// returns null until SetFailureMessage runs.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static NativeHandle8* AllocHandle(NativeHandle8* t)
    {
        IntPtr @as = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)t = @as.ToInt64();
        return t;
    }

    /// <summary>
    /// Returns the GCHandle struct rebuilt from managedStatePointer, boxed as ValueType, not the
    /// object it refers to; returns null when the pointer is null.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType GetManagedStateObject()
    {
        if (managedStatePointer != null)
        {
            IntPtr t = new IntPtr(managedStatePointer);
            return (ValueType)GCHandle.FromIntPtr(t);
        }
        return null;
    }

    /// <summary>
    /// Clears managedStatePointer before handing value to lx, so GetManagedStateObject returns null
    /// from then on unless the pointer is filled in again.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetManagedStateObject(object value)
    {
        managedStatePointer = null;
        lx(value);
    }

    /// <summary>
    /// The answer depends on ly() alone, not on managedStatePointer.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedState()
    {
        int t;
        if (ly() == null)
        {
            t = 0;
        }
        else
        {
            t = 1;
        }
        return (byte)t != 0;
    }

    /// <summary>
    /// On the first call, or whenever the state is missing, creates a new state object and restarts
    /// initRefCount at 0, so it ends at 1. With state present, each call adds 1, taking 2 to 3 for
    /// example.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void IncrementInitCount()
    {
        if (!HasManagedState())
        {
            SetManagedStateObject(new object());
            initRefCount = 0;
        }
        initRefCount = initRefCount + 1;
    }

    /// <summary>
    /// Subtracts 1 and calls lz only when the count lands exactly on 0; starting from 0, the count
    /// goes to -1 and lz is not called.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void DecrementInitCount()
    {
        initRefCount = initRefCount - 1;
        if (initRefCount == 0)
        {
            lz();
        }
    }

    /// <summary>
    /// Every call raises initRefCount, even when it then returns false, so the counts balance only
    /// if each call is matched by ReleaseInitialization.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureInitialized()
    {
        IncrementInitCount();
        return HasManagedState();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseInitialization()
    {
        DecrementInitCount();
    }

    /// <summary>
    /// Sets up the list held in hi, hm and hj only when EnsureInitialized reports state. The list
    /// is a 256-byte block of 32 eight-byte slots, stored encoded, with both pointers at its start
    /// so it begins empty. Returns 1 on that path and 0 otherwise.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        bool by = true;
        int @as = 0;
        if (EnsureInitialized() == by)
        {
            unsafe
            {
                IntPtr t = Marshal.AllocHGlobal(256);
                hi = (delegate*<void>*)EncodePointer(t.ToPointer());
                hm = hi;
            }
            hj = 32UL;
            @as = 1;
        }
        return @as;
    }

    /// <summary>
    /// Same setup for the app-domain list, but it returns 1 even when EnsureInitialized reports
    /// false and nothing is allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        bool @as = true;
        if (EnsureInitialized() == @as)
        {
            unsafe
            {
                IntPtr t = Marshal.AllocHGlobal(256);
                __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(t.ToPointer());
                __onexitend_app_domain = __onexitbegin_app_domain;
                __exit_list_size_app_domain = 32UL;
            }
        }
        return 1;
    }

    /// <summary>
    /// Module that defines b.ThisModule; ResolveMethodPointer resolves tokens against this module.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The value of methodToken is read as a metadata method token, keeping only its low 32 bits,
    /// resolved within this module, and replaced by the method's native entry point. A token that
    /// belongs to another module resolves to the wrong method or throws.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        IntPtr by;
        {
            RuntimeMethodHandle @as;
            ModuleHandle handle = GetThisModuleHandle();
            @as = handle.ResolveMethodHandle((int)(nint)methodToken);
            by = @as.GetFunctionPointer();
        }
        return (delegate*<void*>)by.ToPointer();
    }
}
