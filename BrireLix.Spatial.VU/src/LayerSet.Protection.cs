// LayerSet protection the spatial file carries (044 OpenSpatialFile checks it on open, 026 PublishSpatialForm sets it on publish):
// a password, kept only as its SHA-256 hash, and an expiry date. LayerSet.WriteXML/ReadXML save and read them with the layers.
using System;
using System.Security.Cryptography;
using System.Text;

namespace BrireLix.Spatial.VU
{
	public partial class LayerSet
	{
		private string passwordHash = string.Empty;

		/// <summary>Protects the set with the password; null or empty removes the protection.</summary>
		public void SetPassword(string password) => passwordHash = string.IsNullOrEmpty(password) ? string.Empty : HashPassword(password);

		public bool HasPassword => !string.IsNullOrEmpty(passwordHash);

		/// <summary>True when the set has no password or the password matches it.</summary>
		public bool CheckPassword(string password) => !HasPassword || (password != null && HashPassword(password) == passwordHash);

		public bool HasExpiry { get; set; }

		/// <summary>Last day the content may be shown, read only when HasExpiry is set.</summary>
		public DateTime ExpiryDate { get; set; } = DateTime.MaxValue;

		private static string HashPassword(string password)
		{
			using (var sha = SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
		}
	}
}
