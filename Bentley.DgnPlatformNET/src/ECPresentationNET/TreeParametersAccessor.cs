using Bentley.Collections;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    /// <summary>
    /// Typed accessor for tree view optional parameters
    /// </summary>
    public class TreeParametersAccessor : NamedValueAccessor<TreeParametersAccessor, IExtendedParameters>
        {
        /// <summary>
        /// The constructor is private, so no instance of this accessor can be created outside this
        /// class.
        /// </summary>
        private TreeParametersAccessor()
            {
            }
        }
    }
