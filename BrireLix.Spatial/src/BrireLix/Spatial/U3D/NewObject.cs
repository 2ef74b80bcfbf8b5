/*
 * Declares a new object type as a data block: a name, a modifier kind, a 16-byte extension
 * identifier, a declaration block type, the block types of its continuations, a vendor name, a
 * list of URL strings and an information string. ReadData and WriteData move these in one fixed
 * order. Each list is preceded by its element count, and each read clears its list first, so
 * re-reading replaces the contents. ToString gives a readable summary with NUL characters removed.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class NewObject : DataBlock
    {
        /// <summary>
        /// Stored as a 32-bit value; ReadData casts whatever number it reads without a range check,
        /// so values past Texture (2) are kept as unnamed enum values.
        /// </summary>
        public enum NewObjectModifierType : uint
        {
            Node,
            Model,
            Texture
        }

        Guid extensionID;
        uint newDeclarationBlockType;
        string newObjectName = "";
        NewObjectModifierType modifierType = NewObjectModifierType.Model;
        List<uint> continuationBlockTypes = new List<uint>();
        string vendorName = "";
        List<string> extensionURLs = new List<string>();
        string information = "";

        public NewObject()
        {
            this.BlockType = DataBlockType.NewObjectType;
        }
        public string NewObjectTypeName { get { return newObjectName; } set { newObjectName = value; } }
        public NewObjectModifierType ModifierType { get { return modifierType; } set { modifierType = value; } }
        public Guid ExtensionID { get { return extensionID; } set { extensionID = value; } }
        public uint NewDeclarationBlockType { get { return newDeclarationBlockType; } set { newDeclarationBlockType = value; } }
        public List<uint> ContinuationBlockTypes { get { return continuationBlockTypes; } }
        public string VendorName { get { return vendorName; } set { vendorName = value; } }
        public List<string> ExtensionURLs { get { return extensionURLs; } }
        public string Information { get { return information; } set { information = value; } }

        public override void ReadData(BitStreamRead bsr)
        {
            bsr.ReadString(out newObjectName);
            uint value;
            bsr.ReadU32(out value);
            modifierType = (NewObjectModifierType)value;
            // The identifier is read as one 32-bit int, two 16-bit values and eight bytes, the
            // parts the Guid constructor takes. In the default unchecked context the casts to
            // short keep the bit pattern, so 0xFFFF becomes -1.
            int g = 0;
            ushort s=0, ss=0;
            byte b0=0,b1=0,b2=0,b3=0,b4=0,b5=0,b6=0,b7=0;
            bsr.ReadI32(out g);
            bsr.ReadU16(out s);
            bsr.ReadU16(out ss);
            bsr.ReadU8(out b0);
            bsr.ReadU8(out b1);
            bsr.ReadU8(out b2);
            bsr.ReadU8(out b3);
            bsr.ReadU8(out b4);
            bsr.ReadU8(out b5);
            bsr.ReadU8(out b6);
            bsr.ReadU8(out b7);
            extensionID= new Guid(g,(short)s,(short)ss,b0,b1,b2,b3,b4,b5,b6,b7);
            bsr.ReadU32(out newDeclarationBlockType);
            uint count;
            // The count says how many 32-bit block types follow; zero leaves the list empty.
            bsr.ReadU32(out count);
            continuationBlockTypes.Clear();
            for(int x = 0; x < count; x++) {
                uint nblk;
                bsr.ReadU32(out nblk);
                continuationBlockTypes.Add(nblk);
            }
            bsr.ReadString(out vendorName);
            uint urlcount;
            // Each URL is read as its own string after the count, and the information string comes
            // last.
            bsr.ReadU32(out urlcount);
            extensionURLs.Clear();
            for (int x = 0; x < urlcount; x++) {
                string url;
                bsr.ReadString(out url);
                extensionURLs.Add(url);
            }
            bsr.ReadString(out information);
            return;
        }

        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(newObjectName);
            bsw.WriteU32((uint)modifierType);
            // ToByteArray yields 16 bytes, with the int first, then the two shorts, then the eight
            // bytes, matching the order of the parts ReadData reads; they are written one byte at
            // a time.
            byte[] arry = extensionID.ToByteArray();
            for (int x = 0; x < arry.Length; x++)
            {
                bsw.WriteU8(arry[x]);
            }
            bsw.WriteU32(newDeclarationBlockType);
            // A count precedes each list so that ReadData can size its loops.
            bsw.WriteU32((uint)continuationBlockTypes.Count);
            foreach (uint u in continuationBlockTypes)
            {
                bsw.WriteU32(u);
            }
            bsw.WriteString(vendorName);
            bsw.WriteU32((uint)extensionURLs.Count);
            foreach (string s in extensionURLs)
            {
                bsw.WriteString(s);
            }
            bsw.WriteString(information);
        }

        /// <summary>
        /// Continuation numbers and URLs are each prefixed by eight spaces with no line break
        /// between them; the final Replace removes NUL characters from the whole text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append(", NewObject: ");
            sb.Append(newObjectName);
            sb.Append(", Type: ");
            sb.Append(modifierType);
            sb.Append(", BlockType: ");
            sb.Append(newDeclarationBlockType);
            sb.Append(", Vendor: ");
            sb.Append(vendorName);
            sb.Append(", Info: ");
            sb.Append(information);
            sb.Append("\r\n");
            sb.Append("Continuations:\r\n");
            foreach (uint u in continuationBlockTypes)
            {
                sb.Append("        " + u.ToString());
            }
            sb.Append("\r\nURLS:\r\n");
            foreach (string s in extensionURLs)
            {
                sb.Append("        " + s);
            }
            sb.Append("\r\n");

            return sb.Replace("\0", "").ToString();
        }
    }
}
