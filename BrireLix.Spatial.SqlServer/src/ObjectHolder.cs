/*
 * Holds one changeable value of T; the parameterless constructor fills it with a new T, and the
 * other stores the value given.
 */
namespace BrireLix.Spatial.SqlServer
{
    public class ObjectHolder<T> where T : new()
    {
        private T _object;

        public ObjectHolder()
        {
            _object = new T();
        }

        public ObjectHolder(T value)
        {
            _object = value;
        }

        public T Value
        {
            get { return _object; }
            set { _object = value; }
        }
    }
}
