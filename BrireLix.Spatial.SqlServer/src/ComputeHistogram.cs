using System;
using System.IO;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Aggregate class for computing a histogram from a column of numbers
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(Format.UserDefined, MaxByteSize = 8000, IsInvariantToOrder=true
        , Name="ComputeHistogram")]
    public struct ComputeHistogram : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize
    {
        private Histogram hist;

        public void Init()
        {
            hist = new Histogram();
        }

        /// <param name="value">Next item to accumulate</param>
        /// <param name="from">lower end of the range</param>
        /// <param name="to"> upper end of the range</param>
        /// <param name="numBuckets">Number of buckets to generate</param>
        public void Accumulate(double value, double from, double to, int numBuckets)
        {
            // The range and bucket count come from the first row only; later rows passing
            // different from, to or numBuckets are still binned with the first layout.
            if (hist.BucketCount == 0)
            {
                // numBuckets is reduced by one before CreateRange, so whether CreateRange counts
                // buckets or boundaries decides the final bucket count.
                hist = Histogram.CreateRange(from, to, numBuckets - 1);
            }
            hist.Add(value);
        }
        public void Merge(ComputeHistogram Group)
        {
            // Merge walks buckets by index and assumes both partial histograms share one layout;
            // this holds only when every group saw the same from, to and numBuckets.
            if (Group.hist.BucketCount == 0)
            {
                return;
            }
            if (hist.BucketCount == 0)
            {
                hist = Group.hist;
                return;
            }
            for (int i = 0; i < hist.Count; i++)
            {
                hist.Bucket(i).MergeWith(Group.hist.Bucket(i));
            }
        }
        /// <summary>
        /// The aggregate must fit in 8000 bytes when serialized (MaxByteSize), which caps how many
        /// buckets a histogram can hold.
        /// </summary>
        public Histogram Terminate() { return hist; }

        #region IBinarySerialize Members

        public void Read(System.IO.BinaryReader r)
        {
            // A fresh Histogram is built before reading so that no buckets from an earlier state
            // survive deserialization.
            hist = new Histogram();
            hist.Read(r);
        }

        public void Write(System.IO.BinaryWriter w)
        {
            hist.Write(w);
        }

        #endregion IBinarySerialize Members
    }
}
