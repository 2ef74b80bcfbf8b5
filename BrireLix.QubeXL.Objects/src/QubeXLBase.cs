
namespace BrireLix.QubeXL.Objects
{
	/// <summary>
	/// The root class for all data model objects. This provides base data and a
	/// common interface for all core model objects.
	/// </summary>
	public class QubeXLBase
	{
		#region Constructors
		
		/// <summary>
		/// Construct a data model base object
		/// </summary>
		public QubeXLBase()
		{

		}

		#endregion



		#region Public interface
		
		/// <summary>
		/// Value for internal use, for example to identify this object in a database table
		/// </summary>
		public int DBID
		{
			get { return m_dbId; }
			set { m_dbId = value; }
		}

		/// <summary>
		/// Return the display name for this object (including any decorations)
		/// </summary>
		public string DisplayName
		{
			get { return m_displayName; }
			set { m_displayName = value; }
		}

		#endregion



		#region Private data

		private int m_dbId = 0;
		private string m_displayName = string.Empty;

		#endregion

	}
}
