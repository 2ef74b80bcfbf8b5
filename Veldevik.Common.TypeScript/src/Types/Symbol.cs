namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// A symbol the compiler's checker found at a node.
    /// </summary>
    public class Symbol
    {
        public Symbol(object jsSymbol)
        {
            JsSymbol = jsSymbol;
        }

        public object JsSymbol { get; }

        public string Name => (string)((dynamic)JsSymbol).name;
    }
}
