/*
 * Holds one tag's set name, tag name, value and associated element ID.
 */
using System;

namespace SpatialVUDGN
{
    public class DGNTagInfo
    {
        public String TagSetName;
        public String TagName;
        public Int32 AssociatedElementID;
        public String TagValue;
    }
}
