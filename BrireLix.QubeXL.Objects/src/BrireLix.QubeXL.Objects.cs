using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CurrentCultureIgnoreCaseComparer : IEqualityComparer<string>
{
    private StringComparer _comparer = StringComparer.CurrentCultureIgnoreCase;

    public bool Equals(string a, string b)
    {
        // The true flag makes this a culture-sensitive, case-insensitive comparison, matching the
        // hash comparer below.
        return string.Compare(a, b, true) == 0;
    }

    public int GetHashCode(string a)
    {
        return _comparer.GetHashCode(a);
    }
}

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Access control entry pairing a security identifier with a securable access level
    /// </summary>
    public partial class ACL : IBinarySerialize
    {
        #region class in constructor setup and securable access

        /// <summary>
        /// Defaults to the anonymous SID so an entry built with no arguments never holds a null
        /// SID.
        /// </summary>
        private System.Security.Principal.SecurityIdentifier _aclSID
            = new System.Security.Principal.SecurityIdentifier(
                System.Security.Principal.WellKnownSidType.AnonymousSid, null);

        public ACL()
        {
        }

        public ACL(System.Security.Principal.SecurityIdentifier sid, SecurableAccess access)
        {
            _aclSID = sid;
            _aclAccess = access;
        }

        public static SecurableAccess LeastAccess(params SecurableAccess[] args)
        {
            // Needs at least one level; an empty list throws. The lowest enum value wins, so
            // LeastAccess(5, 2, 7) returns 2.
            SecurableAccess r = args[0];

            for (int i = 1; i < args.GetLength(0); i++)
            {
                if (args[i] < r) r = args[i];
            }
            return r;
        }

        private SecurableAccess _aclAccess = SecurableAccess.UNSPECIFIED;

        /// <summary>
        /// The windows account security identifier
        /// </summary>
        public System.Security.Principal.SecurityIdentifier SID
        {
            get { return _aclSID; }
            set { _aclSID = value; }
        }

        /// <summary>
        /// Securable access name
        /// </summary>
        public string AccessName => _aclAccess.ToString();

        /// <summary>
        /// Securable access level
        /// </summary>
        public SecurableAccess Access
        {
            get { return _aclAccess; }
            set { _aclAccess = value; }
        }

        /// <summary>
        /// Level of access resolved for the current user.
        /// Users who are neither the account nor a member of the group are UNSPECIFIED
        /// </summary>
        public SecurableAccess AccessLevel()
        {
            System.Security.Principal.WindowsIdentity obj
                = System.Security.Principal.WindowsIdentity.GetCurrent();

            // A matching group membership grants the entry's level before the user check, so a
            // group SID works even though it never equals the user SID.
            if (CurrentUser.InGroup(_aclSID)) return Access;
            if (CurrentUser.Sid.CompareTo(_aclSID) != 0) return SecurableAccess.UNSPECIFIED;

            return Access;
        }

        // Deserialize a serialized binary stream
        public void Read(BinaryReader r)
        {
            int size; byte[] sid;

            // The layout is a 32-bit length, the raw SID bytes, then one access byte; it must
            // match Write exactly.
            size = r.ReadInt32();
            sid = new byte[size];
            // Read may return fewer bytes than requested, and the SID is then parsed from a partly
            // filled buffer.
            r.Read(sid, 0, size);
            _aclSID = new System.Security.Principal.SecurityIdentifier(sid, 0);

            Access = (SecurableAccess)r.ReadByte();
        }

        // Serialize into a binary stream
        public void Write(BinaryWriter w)
        {
            byte[] sid;

            sid = new byte[_aclSID.BinaryLength];
            _aclSID.GetBinaryForm(sid, 0);
            // The length prefix lets Read size its buffer before the SID bytes.
            w.Write(_aclSID.BinaryLength);
            w.Write(sid);
            // Access is stored in one byte, so only levels 0 to 255 survive a round trip.
            w.Write((byte)Access);
        }

        public override string ToString() { return PrincipalName + " " + AccessName; }

        #endregion
    }
}
