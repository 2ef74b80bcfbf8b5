/*
 * Holds a model node block: the model's name, its parents as name and PerspectiveTransform pairs,
 * the name of the model resource, and a visibility setting. ReadData and WriteData share one
 * layout: name, parent count, the pairs, resource name, then visibility as a uint.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrireLix.Spatial;

namespace BrireLix.Spatial.U3D
{
    public class ModelNode : DataBlock
    {
        #region Fields

        public enum ModelVisibility : uint
        {
            NotVisible = 0,
            FrontVisible = 1,
            BackVisible = 2,
            BothVisible = 3
        }

        private string modelName = "";
        /// <summary>
        /// Has no public accessor in this class; only ReadData fills it.
        /// </summary>
        private Dictionary<string, PerspectiveTransform> parentNodes = new Dictionary<string, PerspectiveTransform>(new StringKeyComparer());
        private string resourceName = "";
        /// <summary>
        /// Defaults to BothVisible on a new instance; ReadData overwrites it with the stored value.
        /// </summary>
        private ModelVisibility modelVisibility = ModelVisibility.BothVisible;

        #endregion

        #region Constructors

        public ModelNode()
        {
            this.BlockType = DataBlockType.ModelNode;
        }
        #endregion

        #region Properties

        public string ModelNodeName
        {
            get { return modelName; }
            set { modelName = value; }
        }

        public string ModelResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }
        public ModelVisibility Visiblility
        {
            get { return modelVisibility; }
            set { modelVisibility = value; }
        }

        #endregion

        #region Methods

        public override void ReadData(BitStreamRead bsr)
        {
            uint cnt;
            bsr.ReadString(out modelName);
            // The stored count is read, but entries whose name is already present are skipped. The
            // dictionary can therefore end up smaller than the count, and WriteData then writes
            // the smaller count.
            bsr.ReadU32(out cnt);
            parentNodes.Clear();

            {
                int i;
                for (i = 0; i < cnt; ++i)
                {
                    string f;
                    bsr.ReadString(out f);
                    PerspectiveTransform pt;
                    bsr.ReadTransform(out pt);
                    // The first transform for a repeated name wins, and later ones are still
                    // consumed from the stream.
                    if (!parentNodes.ContainsKey(f))
                    {
                        parentNodes.Add(f, pt);
                    }
                }
            }
            bsr.ReadString(out resourceName);
            uint mv;
            bsr.ReadU32(out mv);
            // The raw uint is cast, so a value outside 0 to 3 is kept as an unnamed
            // ModelVisibility and prints as a number.
            modelVisibility = (ModelVisibility)mv;
        }

        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(modelName);
            bsw.WriteU32((uint)parentNodes.Count);

            foreach (KeyValuePair<string, PerspectiveTransform> md in parentNodes)
            {
                bsw.WriteString(md.Key);
                bsw.WriteTransform(md.Value);
            }

            bsw.WriteString(resourceName);
            // Visibility is written last, matching ReadData.
            bsw.WriteU32((uint)modelVisibility);

        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(", Model: ");
            sb.Append(modelName);
            sb.Append(", Resource: ");
            sb.Append(resourceName);
            sb.Append(", Visibility: ");
            sb.Append(modelVisibility.ToString());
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
