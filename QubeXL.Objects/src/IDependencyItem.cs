using System;

namespace QubeXL.Objects
{
    /// <summary>
    /// Interface implemented to allow QubeXLObjects to be calculated in the correct order
    /// </summary>
    public interface IDependencyItem
    {
        /// <summary>
        /// The dependency order in Model.CalculationList decides when each item's Calculate runs,
        /// so an item must not depend on one listed after it.
        /// </summary>
        void Calculate();
        string Name { get; }
        string FullParentName { get; }
        IDependencyItem ParentItem { get; }
        bool ReadOnly { get; set; }
        int Index { get; set; }
        /// <summary>
        /// NewIndex holds a pending position while Index holds the current one.
        /// </summary>
        int NewIndex { get; set; }
        bool Changed { get; set; }
    }
}
