/*
 * Wraps one value of type T that callers can read and replace.
 */
namespace BrireLix.Spatial
{
	public class ObjectHolder<T> where T : new()
	{
		private T _value;

		public ObjectHolder()
		{
			// The new() constraint on T is what allows this default construction.
			_value = new T();
		}

		public ObjectHolder(T value)
		{
			_value = value;
		}

		public T Value
		{
			get => _value;
			set => _value = value;
		}
	}
}
