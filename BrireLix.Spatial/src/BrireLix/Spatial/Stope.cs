/*
 * Lists the design dependencies of a stope as name pairs in three passes. It links each
 * workplace's first panel to the access segment that reaches it, each access segment to its
 * predecessor, and each panel to the previous panel in its workplace. Left workplaces come before
 * right ones in both workplace passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml.Schema;


namespace BrireLix.Spatial
{
    #region Class Stope

    /// <summary>
    /// Represents a non-developed orebody volume into which geotechnically mapped
    /// panels and accesses can be cut.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    [Description("Stope object")]
    [SpatialType(IsMining = true)]
    public partial class Stope : IBinarySerialize, System.Xml.Serialization.IXmlSerializable, INullable
    {
        private IEnumerable<Pair<string>> GetDesignRelationships()
        {
            // Relate all sets of workplaces together in a path-like manner.
            foreach (WorkplaceSet wk in new WorkplaceSet[] {leftWorkplaces, rightWorkplaces})
            {
                for (int wpIndex = 0; wpIndex < wk.Count; wpIndex++)
                {
                    Workplace wp = wk[wpIndex];
                    // Takes the far edge plus extraAccessDistance over the segment length, rounded
                    // up; for example, offset 30, width 10, extra 5 and length 20 give ceil(45/20)
                    // = 3.
                    int accessSegment = (int)Math.Ceiling((wp.ActualOffsetFromStart + wp.Width + extraAccessDistance) / accessSegmentLength);
                    // Clamped to the last segment so that workplaces past the access end still
                    // link to one.
                    accessSegment = Math.Min(accessSegments.Count - 1, accessSegment);
                    yield return new Pair<string>(PanelName(wk.PanelName(wpIndex, 0)), AccessName(accessSegment));
                }
            }
            for (int segIndex = 0; segIndex < accessSegments.Count - 1; segIndex++)
            {
                // n segments give n-1 pairs, with the later segment first.
                yield return new Pair<string>(AccessName(segIndex + 1), AccessName(segIndex));
            }
            foreach (WorkplaceSet wk in new WorkplaceSet[] {leftWorkplaces, rightWorkplaces})
            {
                for (int wpIndex = 0; wpIndex < wk.Count; wpIndex++)
                {
                    Workplace wp = wk[wpIndex];
                    // A single-panel workplace adds no pairs here.
                    for (int index = 0; index < wp.Panels.Count - 1; index++)
                    {
                        yield return new Pair<string>(PanelName(wk.PanelName(wpIndex, index + 1)),
                            PanelName(wk.PanelName(wpIndex, index)));
                    }
                }
            }
            yield break;
        }
    }

    #endregion
}
