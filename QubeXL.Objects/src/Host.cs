namespace QubeXL.Objects
{
    /// <summary>
    /// Interface to allow a plugin to interact with the current user environment
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Notify the host that modifications are about to be made so that it can inhibit other actions
        /// until EndUpdateData is called
        /// </summary>
        public void BeginUpdateData()
        {
        }

        /// <summary>
        /// Notifies the Host that updates are complete
        /// </summary>
        public void EndUpdateData()
        {
        }

        /// <summary>
        /// Outputs text to remain visible to the user. Each additional call will add a new line to the display
        /// </summary>
        public void LogProgress(string text)
        {
        }

        /// <summary>
        /// Outputs test that the current results captured by the QubeXL system
        /// </summary>
        /// <param name="res">The results to display</param>
        public void LogResults(object res)
        {
        }

        /// <summary>
        /// Displays an information message tho the user
        /// </summary>
        /// <param name="title">The title of the message box</param>
        /// <param name="text">The information to display</param>
        public void InformationMessage(string title, string text)
        {
        }

        /// <summary>
        /// Displays a warning to the user and return true if approved
        /// </summary>
        /// <param name="title">The title of the message box</param>
        /// <param name="text">The warning to displays</param>
        /// <returns>True if the user OK's the title, otherwise False</returns>
        public bool WarningMessage(string title, string text)
        {
            // False covers both the user declining and the message not being shown, so treat false
            // as "do not proceed".
            return false;
        }

        /// <summary>
        /// Displays a for a period of time to the user
        /// </summary>
        /// <param name="text"></param>
        public void StatusMessage(string text)
        {
        }
    }
}
