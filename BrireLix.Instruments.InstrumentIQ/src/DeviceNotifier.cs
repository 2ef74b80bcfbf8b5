/*
 * Asks Windows to send device-interface arrival and removal notices to a given window. Register
 * builds a filter for one interface class GUID, copies it to unmanaged memory, registers the
 * window, keeps the returned handle and frees the buffer. ReadHeader turns a notification pointer
 * into a NotificationHeader, and GetVolume maps a volume's drive mask to a letter. Unregister
 * hands the stored handle back but leaves it unchanged, so IsRegistered keeps returning true
 * afterwards.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class DeviceNotifier
{
    /// <summary>
    /// A flag of zero tells RegisterDeviceNotification that the recipient is a window handle.
    /// </summary>
    private const uint DEVICE_NOTIFY_WINDOW_HANDLE = 0;

    private readonly nint parentHandle;
    private nint deviceNotificationHandle = IntPtr.Zero;
    public DeviceNotifier(nint parent) => parentHandle = parent;

    public sealed class NativeMethods
    {
        // Registers the window handle.

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern nint RegisterDeviceNotification(
            nint recipient, nint notificationFilter, uint flags);

        // Unregisters the window handle.

        [DllImport("user32.dll")]
        public static extern uint UnregisterDeviceNotification(nint handle);
    }

    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the marshaller matches the native
    /// header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NotificationHeader
    {
        public int Size;
        public int DeviceType;
        public int Reserved;
        public int Flags;
        public short Padding;

        /// <summary>
        /// For a volume (device type 2) the field after Reserved is the mask of its drive letters,
        /// bit 0 for A; the lowest set bit gives the letter, e.g. 0x10 gives "E". Other device
        /// types give an empty string.
        /// </summary>
        public string GetVolume()
        {
            // The type test sits in the loop condition, so the loop runs zero times for any other
            // type. A mask with none of its low 26 bits set also ends at the empty string.
            for (int i = 0; DeviceType == 2 && i < 26; i++)
                if ((Flags & (1 << i)) != 0)
                    return ((char)('A' + i)).ToString();
            return string.Empty;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceInterfaceFilter
    {
        public int Size;
        public int DeviceType;
        public int Reserved;
        public Guid ClassGuid;
        public short Padding;
    }

    // Code to register to receive notifications.

    private static readonly Guid DeviceInterfaceGuid = new ("25dbce51-6c8f-4a72-8a6d-b54c2b4fc835");

    /// <summary>
    /// The pointer must address at least a full NotificationHeader, because all of its fields are
    /// copied into the managed value.
    /// </summary>
    public static NotificationHeader ReadHeader(nint ptr) => (NotificationHeader)Marshal.PtrToStructure(ptr, typeof(NotificationHeader));

    public bool IsRegistered() => deviceNotificationHandle != IntPtr.Zero;

    public void Register()
    {
        DeviceInterfaceFilter deviceInterfaceFilter = new DeviceInterfaceFilter();
        // The native API needs the filter to state its own marshalled size, so the size is
        // measured before the filled struct is built.
        int deviceInterfaceFilterSize = Marshal.SizeOf(deviceInterfaceFilter);

        deviceInterfaceFilter = new DeviceInterfaceFilter
        {
            Size = deviceInterfaceFilterSize,
            DeviceType = 5,
            Reserved = 0,
            ClassGuid = DeviceInterfaceGuid,
            Padding = 0,
        };

        IntPtr deviceInterfaceFilterBuffer = Marshal.AllocHGlobal(deviceInterfaceFilterSize);
        Marshal.StructureToPtr(deviceInterfaceFilter, deviceInterfaceFilterBuffer, true);
        // A zero handle means registration failed. SetLastError lets Marshal.GetLastWin32Error
        // report why.
        deviceNotificationHandle = NativeMethods.RegisterDeviceNotification(
            parentHandle, deviceInterfaceFilterBuffer, DEVICE_NOTIFY_WINDOW_HANDLE);
        // The buffer is freed on success and on failure, since nothing between allocation and this
        // line catches exceptions.
        Marshal.FreeHGlobal(deviceInterfaceFilterBuffer);
    }

    public void Unregister() => NativeMethods.UnregisterDeviceNotification(deviceNotificationHandle);
}
