/*
 * Carries two flags to MarkerSet's MarkerAdded and MarkerDeleted handlers telling whether a marker
 * was added or removed; it names no marker.
 */
using System;

namespace BrireLix.Spatial.VU
{
    public class MarkerEventArgs : EventArgs
    {
        private Boolean isRemoved,
                        isAdded;

        public MarkerEventArgs(
            Boolean added,
            Boolean removed)
        {
            isAdded = added;
            isRemoved = removed;
        }

        public Boolean Removed
        {
            get { return (isRemoved); }
        }

        public Boolean Added
        {
            get { return (isAdded); }
        }
    }
}
