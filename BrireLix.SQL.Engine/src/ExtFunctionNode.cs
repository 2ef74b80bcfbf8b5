/*
 * Evaluates each argument in order into a buffer, then hands the buffer to an external function
 * object for the result. The node serialises as a fixed int marker 16000, the argument count as a
 * short, and then each argument in turn.
 */
using System.IO;
using BrireLix.SQL.Engine;

internal sealed class ExtFunctionNode : FunctionNode
{
    private ExtFunction function;
    private object[] argumentValues;

    public ExtFunctionNode(QualifiedName name, params ParseNode[] arguments) : base(name, arguments)
    {
        if (arguments.Length != function.ArgCount())
        {
            throw new SQLEngineException("Wrong number of arguments for " + name.ToString() + ", expected " + function.ArgCount().ToString());
        }
    }

    public override object Evaluate()
    {
        // The buffer is allocated on first evaluation and reused afterwards, so the array passed
        // to the function is overwritten on every call.
        if (argumentValues == null)
        {
            argumentValues = new object[ArgumentCount];
        }

        for (int n = 0; n < ArgumentCount; n++)
        {
            object value = Argument(n).Evaluate();
            argumentValues[n] = value;
        }

        return function.Evaluate(argumentValues);
    }

    public override void Write(BinaryWriter bw)
    {
        bw.Write(16000);
        bw.Write((short)ArgumentCount);
        for (int n = 0; n < ArgumentCount; n++)
        {
            Argument(n).Write(bw);
        }
    }
}
