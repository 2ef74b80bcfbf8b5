/*
 * Assigns fixed integer codes to content provider kinds, numbering them consecutively from 0 to 9.
 */
#pragma warning disable 1591

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    public enum SystemContentProvider
        {
        /// <summary>
        /// The only negative value, set apart from every other member.
        /// </summary>
        NonSystem = -1,
        ItemType = 0,
        Element = 1,
        File = 2,
        Model = 3,
        Reference = 4,
        View = 5,
        Level = 6,
        DesignLinks = 7,
        DomainProperties = 8,
        DgnGeneral = 9,
        }

    }
