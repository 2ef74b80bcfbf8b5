namespace BrireLix.Instruments
{
    /// <summary>
    /// Delegates used in the plug-in instrument interface.
    /// </summary>
    public static class Delegates
    {
        /// <summary>
        /// Delegate to indicate that new data has arrived.
        /// </summary>
        /// <param name="set">The data set that has arrived.</param>
        public delegate void DataArrivedDelegate(MeasurementSet set);

        /// <summary>
        /// A delegate to relay errors to the user interface.
        /// </summary>
        /// <param name="msg">An error message from the handler.</param>
        public delegate void ErrorDelegate(string msg);
    }
}
