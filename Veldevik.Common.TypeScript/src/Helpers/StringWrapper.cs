namespace Veldevik.Common.TypeScript.Helpers
{
    /// <summary>
    /// A string value from the compiler (a kind or classification name) under its own type.
    /// </summary>
    public class StringWrapper
    {
        public StringWrapper(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;

        public override bool Equals(object obj) => obj is StringWrapper other && other.GetType() == GetType() && other.Value == Value;

        public override int GetHashCode() => Value == null ? 0 : Value.GetHashCode();
    }
}
