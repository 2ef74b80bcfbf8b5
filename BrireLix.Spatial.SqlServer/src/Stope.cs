/*
 * Yields name pairs that link a stope's panels and access segments, built in three lazy passes.
 * First, each workplace, left set then right, pairs its first panel with an access segment found
 * from its offset, width and extraAccessDistance. Next, each access segment after the first pairs
 * with the one before it. Last, each panel within a workplace pairs with its predecessor, and in
 * these last two passes the higher index comes first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer;


/// <summary>
/// Stope object
/// </summary>
[XmlSchemaProvider("MySchema")]
[Description("Stope object")]
[SpatialType(IsMining = true)]
[Serializable]
public partial class Stope : IBinarySerialize,IXmlSerializable, INullable
{
    #region Properties
    /// <summary>
    /// Enumerates the name pairs linking panels and access segments
    /// </summary>
    public IEnumerable<Pair<string>> Sequences
    {
        get
        {
            WorkplaceSet[] workplaceSets = new WorkplaceSet[] {leftWorkplaces,rightWorkplaces};
            for (int pts = 0; pts < workplaceSets.Length; ++pts)
            {
                WorkplaceSet workplaceSet = workplaceSets[pts];
                for (int pt = 0; pt < workplaceSet.Count; ++pt)
                {
                    Workplace workplace = workplaceSet[pt];
                    int access = (int) Math.Ceiling((workplace.ActualOffsetFromStart + workplace.Width +
                                                 extraAccessDistance)/accessSegmentLength);
                    // Only the upper end is capped, so with four access segments a result of 5
                    // becomes 3, the last index.
                    access = Math.Min(accessSegments.Count - 1,access);
                    yield return new Pair<string>(PanelName(workplaceSet.PanelName(pt, 0) ),
                        AccessName(access));
                }
            }
            // N access segments give N-1 pairs, and stopping one short keeps access+1 in range.
            for (int access = 0; access < accessSegments.Count - 1; ++access)
            {
                yield return new Pair<string>(AccessName(access + 1),
                    AccessName(access));
            }
            workplaceSets = new WorkplaceSet[] { leftWorkplaces, rightWorkplaces };
            for (int pts = 0; pts < workplaceSets.Length; ++pts)
            {
                WorkplaceSet workplaceSet = workplaceSets[pts];
                for (int pt = 0; pt < workplaceSet.Count; ++pt)
                {
                    Workplace workplace = workplaceSet[pt];
                    // A workplace with a single panel yields nothing here and appears only in the
                    // first pass.
                    for (int pl = 0; pl < workplace.Panels.Count - 1; ++pl)
                    {
                        yield return new Pair<string>(
                            PanelName(workplaceSet.PanelName(pt, pl + 1)),
                            PanelName(workplaceSet.PanelName(pt, pl))
                        );
                    }
                }
            }
        }
    }
    #endregion
}
