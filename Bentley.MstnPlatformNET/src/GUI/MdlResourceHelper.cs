using System.Xml.XPath;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.IO.XML;
using Bentley.ECObjects.Schema;
using Bentley.MstnPlatformNET.InteropServices;
using MDLApps = Bentley.MDL.MDLApps;
using Resource = Bentley.MstnPlatformNET.InteropServices.Resource;

using Bentley.MstnPlatformNET.Diagnostics;
using MstnError = Bentley.MstnPlatformNET.InteropServices.ECDgnError.Status;
using Bentley.MstnPlatformNET.Localization;

namespace Bentley.MstnPlatformNET.GUI
    {
    /// <summary>
    /// Class for handling embedded resource extraction and management
    /// </summary>
    public sealed class MdlResourceHelper
        {
        /// <summary>
        /// delegate called to traverse ribbon strings
        /// </summary>
        public delegate void TraverseRibbonResourcesDelegate (string xmlString, string rscFileName, int rscId, object userObj);
        }
    }
