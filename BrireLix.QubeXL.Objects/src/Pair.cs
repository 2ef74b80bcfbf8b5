
namespace BrireLix.QubeXL.Objects
{
	/// <summary>
	/// A pairing of two kinds of things. This is a utility object to make it easier
	/// to pass back whenever we would need a function that returned more than one
	/// thing.
	/// </summary>
	/// <typeparam name="L"></typeparam>
	/// <typeparam name="R"></typeparam>
	public class Pair<L, R>
	{
		#region Constructors

		/// <summary>
		/// Construct a pair with default values
		/// </summary>
		public Pair()
		{

		}

		/// <summary>
		/// Construct a pair with the given values
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		public Pair(L left, R right)
		{
			m_left = left;
			m_right = right;
		}

		#endregion



		#region Public properties

		/// <summary>
		/// Left item
		/// </summary>
		public L Left
		{
			get { return m_left; }
			set { m_left = value; }
		}

		/// <summary>
		/// Right item
		/// </summary>
		public R Right
		{
			get { return m_right; }
			set { m_right = value; }
		}

		#endregion



		#region Private members

		private L m_left;
		private R m_right;

		#endregion

	}
}
