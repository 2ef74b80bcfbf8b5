/*
 * Holds a light node block: the light's name, its parents as name and PerspectiveTransform pairs,
 * and the name of the light resource it uses. ReadData and WriteData share one layout: name,
 * parent count, the pairs, then the resource name. The resource name is therefore reached only
 * after every parent entry has been read.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrireLix.Spatial;

namespace BrireLix.Spatial.U3D
{
    public class LightNode : DataBlock
    {
        #region Fields

        private string lightName = "";
        /// <summary>
        /// Has no public accessor in this class; only ReadData fills it, and WriteData writes it
        /// back.
        /// </summary>
        private Dictionary < string, PerspectiveTransform > parentNodes = new Dictionary<string, PerspectiveTransform>(new StringKeyComparer());
        private string resourceName = "";

        #endregion

        #region Constructors

        public LightNode()
        {
            this.BlockType = DataBlockType.LightNode;
        }
        #endregion

        #region Properties

        public string LightNodeName
        {
            get { return lightName; }
            set { lightName = value; }
        }
 
        public string LightResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        #endregion

        #region Methods

        public override void ReadData(BitStreamRead bsr)
        {
            uint cnt;
            bsr.ReadString(out lightName);
            bsr.ReadU32(out cnt);
            // Cleared before refilling so that a reused instance holds only the parents just read.
            parentNodes.Clear();

            {
                int i;
                for (i = 0; i < cnt; ++i)
                {
                    string f;
                    bsr.ReadString(out f);
                    PerspectiveTransform md;
                    bsr.ReadTransform(out md);
                    // A repeated parent name makes Dictionary.Add throw, which aborts the read.
                    parentNodes.Add(f, md);
                }
            }
            
            bsr.ReadString(out resourceName);
        }
        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(lightName);
            bsw.WriteU32((uint)parentNodes.Count);
            foreach (KeyValuePair<string, PerspectiveTransform> md in parentNodes)
            {
                bsw.WriteString(md.Key);
                bsw.WriteTransform(md.Value);
            }
            // The resource name comes last, matching ReadData.
            bsw.WriteString(resourceName);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(", Light: ");
            sb.Append(lightName);
            sb.Append(", Resource: ");
            sb.Append(resourceName);
            sb.Append("\r\n");
            foreach (KeyValuePair<string, PerspectiveTransform> md in parentNodes)
            {
                sb.Append("        Name: " + md.Key);
                sb.Append("        TX:   " + md.Value.ToString());
            }
            sb.Append("\r\n");
            // Removes NUL characters, such as any the names carry, from the text.
            return sb.Replace("\0", "").ToString();
        }
        #endregion
    }
}
