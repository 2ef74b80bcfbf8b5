using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
    public partial class Script
    {
        /// <summary>
        /// Evaluates the script on this thread's context with the given names set.
        /// </summary>
        public object Evaluate(IDictionary<string, object> values)
        {
            var context = ExeContext.GetThreadContext();
            foreach (var kvp in values)
                context[kvp.Key] = kvp.Value;
            return context.Calculate();
        }
    }
}
