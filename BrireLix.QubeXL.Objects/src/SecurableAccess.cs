/*
 * Access levels stored in one byte; CONTROL equals the READ and WRITE bits combined.
 */
namespace BrireLix.QubeXL.Objects
{
    public enum SecurableAccess : byte
        {
            NONE = 0x00,
            READ = 0x01,
            WRITE = 0x02,
            CONTROL = 0x03,
            UNSPECIFIED = 0x04
        }
}
