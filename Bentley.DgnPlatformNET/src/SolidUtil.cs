/*
 * Draws a solid sub-entity into a view context by handing both native pointers to the native
 * drawing routine and returning its status as a BentleyStatus.
 */
using ManagedDgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <include file='$(DgnPlatformNetDoc)/SolidUtil.xml' path='SolidUtil/Draw/*' />
    public class SolidUtil
        {
        /// <include file='$(DgnPlatformNetDoc)/SolidUtil.xml' path='SolidUtil/DrawFunction/*' />
        public static unsafe BentleyStatus Draw(SubEntity subEntityIn, ViewContext contextIn)
            {
            return (BentleyStatus)ManagedSolidUtil.Draw((ISubEntityP)SubEntity.GetNativeISubEntityP(subEntityIn, false), (ViewContextP)contextIn.GetNativeP());
            }
        }
    }
