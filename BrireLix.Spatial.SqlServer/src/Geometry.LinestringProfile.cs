/*
 * Samples a line string profile at even steps along its 3D or 2D length, and always ends with the
 * sample at the full length.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public partial class LinestringProfile
    {
        public IEnumerable<SegmentProfile.Entry> GetProfile3D(Double dSampling)
        {
            Double dMaxDistance = totalLength / 30000;
            if (dSampling <= 0) dSampling = 1.0;
            // The step is kept at no less than a 30000th of the length, which caps the loop near
            // 30000 samples; for example, length 90000 with step 1 uses step 3, giving 0, 3, ...,
            // 89997 and then 90000.
            dSampling = Math.Max(dSampling, dMaxDistance);
            for (Double d = 0; d < totalLength; d += dSampling)
            {
                yield return ProfileAt(d);
            }
            // For zero length the loop is skipped, and this end sample is the only one.
            yield return ProfileAt(totalLength);
        }

        public IEnumerable<SegmentProfile.Entry> GetProfile2D(Double dSampling)
        {
            Double dMaxDistance = totalLength2d / 30000;
            if (dSampling <= 0) dSampling = 1.0;
            dSampling = Math.Max(dSampling, dMaxDistance);
            for (Double d = 0; d < totalLength2d; d += dSampling)
            {
                yield return ProfileAt2D(d);
            }
            yield return ProfileAt2D(totalLength2d);
        }
    }
}
