/*
 * Converts a custom task pane dock position to and from a short name: "Bottom", "Float", "Left",
 * "Right" or "Top". The two methods undo each other for these five names, so a saved name restores
 * the same position.
 */
using System;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace BrireLix.OfficeTools
{
    public class TaskPaneFunctions
    {
        public const string RightString = "Right";

        public TaskPaneFunctions()
        {
        }

        /// <summary>
        /// Any enum value outside the five listed cases gives an empty string.
        /// </summary>
        public static String GetDockPositionString(Office.MsoCTPDockPosition dockMode)
        {
            String retVal = String.Empty;

            switch (dockMode)
            {
                case Office.MsoCTPDockPosition.msoCTPDockPositionBottom: retVal = "Bottom"; break;
                case Office.MsoCTPDockPosition.msoCTPDockPositionFloating: retVal = "Float"; break;
                case Office.MsoCTPDockPosition.msoCTPDockPositionLeft: retVal = "Left"; break;
                case Office.MsoCTPDockPosition.msoCTPDockPositionRight: retVal = "Right"; break;
                case Office.MsoCTPDockPosition.msoCTPDockPositionTop: retVal = "Top"; break;
            }

            return retVal;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Any other input, including "Right", "right", an
        /// empty string or null, falls through to the right-docked position.
        /// </summary>
        public static Office.MsoCTPDockPosition GetDockPosition(String dockMode)
        {
            if (dockMode == "Bottom") return Office.MsoCTPDockPosition.msoCTPDockPositionBottom;
            if (dockMode == "Float") return Office.MsoCTPDockPosition.msoCTPDockPositionFloating;
            if (dockMode == "Top") return Office.MsoCTPDockPosition.msoCTPDockPositionTop;
            if (dockMode == "Left") return Office.MsoCTPDockPosition.msoCTPDockPositionLeft;

            return Office.MsoCTPDockPosition.msoCTPDockPositionRight;
        }
    }
}
