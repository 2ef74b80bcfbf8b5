/*
 * Four settable values with no checks; StrategyItemList writes each as an XML attribute and, on
 * reading, falls back to 30 for a missing TimeOut.
 */
namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// Holds parameters for a parameter set.
    /// </summary>
    public class StrategyItem
    {
        private string _Name;
        private int _Value;
        private bool _Use;
        private int _TimeOut;
        public StrategyItem()
        {
        }

        public string Name { get => _Name; set => _Name = value; }
        public int Value { get => _Value; set => _Value = value; }
        public bool Use { get => _Use; set => _Use = value; }
        public int TimeOut { get => _TimeOut; set => _TimeOut = value; }
    }
}
