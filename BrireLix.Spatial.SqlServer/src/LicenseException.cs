using System;
using System.Security.Cryptography;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Exception to indicate Spatial is not licensed
	/// </summary>
	public class LicenseException : Exception
	{
		/// <summary>
		/// Construct a license exception
		/// </summary>
		/// <param name="msg">NLS message</param>
		public LicenseException(string msg)
			: base(msg)
		{
			// Every license failure reports "Spatial" as its source, whatever code threw it.
			Source = "Spatial";
		}
		/// <summary>
		/// Construct a new license exception with inner exception
		/// </summary>
		/// <param name="msg">NLS message</param>
		/// <param name="inner">Inner exception</param>
		public LicenseException(string msg, Exception inner)
			: base(msg, inner)
		{
			// Same fixed source as the other constructor, keeping the inner exception.
			Source = "Spatial";
		}
	}

}
