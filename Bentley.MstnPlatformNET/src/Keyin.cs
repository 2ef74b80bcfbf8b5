/*
 * Binds the start key-in to the loaded add-in instance, which installs the copy perforator tool
 * with tool id 0.
 */
namespace Bentley.MstnPlatformNET
    {
    public sealed class Keyin
        {
        /// <summary>
        ///  Start ParametricCell Perforator tool.
        /// </summary>
        /// <param name="unparsed"></param>
        public static void CmdStartCopyPerforatorTool (string unparsed)
            {
            CopyPerforatorAddin.Instance.StartTool (0);
            }
        }
    }
