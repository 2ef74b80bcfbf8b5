using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Security.Principal;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Represents a collection of access control lists (ACL)
    /// </summary>
    public partial class SecurityDescriptor : IBinarySerialize
    {
        List<ACL> acls = new List<ACL>();
        /// <summary>
        /// A new descriptor is owned by the current Windows user at construction time.
        /// </summary>
        SecurityIdentifier ownerSid = CurrentUser.Sid;
        SecurableAccess securableAccess;
        bool accessDirty = false;

        /// <summary>
        /// Retrieves the collection of ACLs
        /// </summary>
        public ACL[] Acls
        {
            get
            {
                // Readers need CONTROL access as well, not only editors.
                if (AccessLevel < SecurableAccess.CONTROL)
                    throw new Exception("You must have at least 'CONTROL' access to inspect security settings for this object");

                return acls.ToArray();                
            }
        }

        /// <summary>
        /// Clears the contents of the security descriptor list 
        /// The user must have CONTROL access to comply
        /// </summary>
        public void Clear()
        {
            if (AccessLevel < SecurableAccess.CONTROL)
                throw new Exception("You must have at least 'CONTROL' access to clear security settings for this object");            

            acls.Clear();
            Recompute();
        }

        /// <summary>
        /// Add an Access Control List to this object
        /// The user must have CONTROL access to comply
        /// </summary>
        /// <param name="acl"></param>
        public void AddAcl(ACL acl)
        {
            if (AccessLevel < SecurableAccess.CONTROL)
                throw new Exception("You must have at least 'CONTROL' access to edit security settings for this object");

            bool found = false;
            for (int i = 0; i < acls.Count; i++)
            {
                // SIDs are unique in the list. A duplicate add only raises the existing entry's
                // access and never lowers it.
                if (acls[i].SID.CompareTo(acl.SID) == 0)
                {
                    if (acls[i].Access < acl.Access)
                        acls[i].Access = acl.Access;

                    found = true;
                    break;
                }
            }

            if (!found)
                acls.Add(acl);

            // Every change clears the cached access level so it is recomputed on the next read.
            Recompute();
        }

        /// <summary>
        /// Remove an Access Control List to this object
        /// The user must have CONTROL access to comply
        /// </summary>
        /// <param name="acl"></param>
        public void RemoveAcl(ACL acl)
        {
            if (AccessLevel < SecurableAccess.CONTROL)
                throw new Exception("You must have at least 'CONTROL' access to edit security settings for this object");

            int foundIdx = -1;
            for (int i = 0; i < acls.Count; i++)
            {
                if (acls[i].SID.CompareTo(acl.SID) == 0)
                {
                    foundIdx = i;
                    break;
                }
            }

            if (foundIdx >= 0)
                acls.RemoveAt(foundIdx);

            Recompute();
        }

        /// <summary>
        /// Get/Set the owner 
        /// The user must have CONTROL access to comply
        /// </summary>
        public SecurityIdentifier Owner
        {
            get { return ownerSid; }
            set 
            {
                if (AccessLevel < SecurableAccess.CONTROL)
                    throw new Exception("You must have at least 'CONTROL' access to edit security settings for this object");

                ownerSid = value;
                Recompute();
            }
        }

        /// <summary>
        /// Describes the owner and the access control lists
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string s = OwnerName + "{";

            foreach ( ACL acl in acls )
                s += acl.ToString() + "; ";

            return s + "}";
        }

        /// <summary>
        /// The owner, or a member of the owning group, always gets CONTROL. With no ACLs the result
        /// is UNSPECIFIED. Otherwise the highest ACL level wins, except that an ACL returning the
        /// enum default ends the scan at once and returns that value.
        /// </summary>
        SecurableAccess ComputeAccess()
        {
            using (WindowsIdentity user = System.Security.Principal.WindowsIdentity.GetCurrent())
            {

            // An owner or creator can literally do anything they want with an object
            if (CurrentUser.InGroup(ownerSid))
                return SecurableAccess.CONTROL;

            if (CurrentUser.Sid.CompareTo(ownerSid) == 0)
                return SecurableAccess.CONTROL;
     
            if (acls.Count == 0)
                return SecurableAccess.UNSPECIFIED;

            SecurableAccess bits = SecurableAccess.NONE;

            for (int i = 0; i < acls.Count; i++)
            {
                SecurableAccess thisAccess = acls[i].AccessLevel();
                if (thisAccess == default(SecurableAccess))
                    return thisAccess;
                if (thisAccess != SecurableAccess.UNSPECIFIED)
                    if (thisAccess > bits)
                        bits = thisAccess;
            }

            // You have "unspecified" if there was no security definition
            // otherwise you have none
            if (bits == SecurableAccess.UNSPECIFIED)
                bits = SecurableAccess.NONE;

            return bits;
            }
        }

        /// <summary>
        /// Gets Effective Access Level
        /// </summary>
        public SecurableAccess AccessLevel
        {
            get
            {
                // Despite its name, accessDirty true means the cached value is current. Recompute
                // sets it back to false to force a refresh.
                if (!accessDirty)
                {
                    securableAccess = ComputeAccess();
                    accessDirty = true;
                }

                return securableAccess;
            }
        }

        /// <summary>
        /// Flags the access level to be computed again
        /// </summary>
        public void Recompute()
        {
            accessDirty = false;
        }

        /// <summary>
        /// Read the security descriptor
        /// </summary>
        /// <param name="r"></param>
        public void Read(BinaryReader r)
        {
            int byteLen = r.ReadInt32();
            byte[] buff = new byte[byteLen];
            r.Read(buff, 0, byteLen);
            this.ownerSid = new SecurityIdentifier(buff,0);

            int count = r.ReadInt32();
            for ( int i = 0; i < count; i++ )
            {
                ACL acl = new ACL();
                acl.Read(r);

                acls.Add(acl);
            }
        }

        /// <summary>
        /// Write the security descriptor
        /// </summary>
        /// <param name="w"></param>
        public void Write(BinaryWriter w)
        {
            byte[] buff = new byte[ownerSid.BinaryLength];
            ownerSid.GetBinaryForm(buff, 0);

            w.Write(ownerSid.BinaryLength);
            w.Write(buff);
            w.Write(this.acls.Count);
            foreach (ACL acl in acls)
                acl.Write(w);
        }

        internal SecurityDescriptor Clone()
        {
            SecurityDescriptor nsd = new SecurityDescriptor();

            nsd.securableAccess = this.securableAccess;
            // The ACL objects are shared, not copied, so changing an entry's Access through one
            // descriptor shows up in the other.
            nsd.acls.AddRange(this.acls);
            nsd.ownerSid = this.ownerSid;
            nsd.accessDirty = this.accessDirty;

            return nsd;
        }
    }
}
