/*
 * Groups named string attributes under one set name.
 */
using System;
using System.Collections.Generic;

namespace SpatialVUDWG
{
    public class DWGAttributeSet
    {
        public String Name;
        public Dictionary<String, String> Attributes;

        /// <summary>
        /// Attributes starts empty rather than null.
        /// </summary>
        public DWGAttributeSet()
        {
            this.Attributes = new Dictionary<String, String>();
        }
    }
}
