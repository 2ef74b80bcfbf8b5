/*
 * Holds the one shared set of slope regions, with a default slope that starts at 10, and loads and
 * saves it as XML. A successful Load replaces the set, raises DefaultSlopeChanged with the loaded
 * default and passes the set to ArcGenerator. Exceptions in Load or Save are caught, kept in
 * LastException and reported by returning false.
 */
using System;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer.OptimumShell
{
    public class SlopeSettingsHandler
    {
        public delegate void DefaultSlopeChangedDelegate(double slope);
        public event DefaultSlopeChangedDelegate DefaultSlopeChanged;


        static SlopeSettingsHandler inst;
        /// <summary>
        /// Last caught exception; a later successful call does not clear it.
        /// </summary>
        Exception ex;
        SlopeRegionSet _slopes = new SlopeRegionSet { DefaultSlope = 10 };

        SlopeSettingsHandler()
        {
        }

        public static SlopeSettingsHandler Instance
        {
            get
            {
                if (inst == null)
                    inst = new SlopeSettingsHandler();
                return inst;
            }
        }

        public double DefaultSlope
        {
            get { return _slopes.DefaultSlope; }
            set
            {
                _slopes.DefaultSlope = value;
                if (DefaultSlopeChanged != null) DefaultSlopeChanged(_slopes.DefaultSlope);
            }
        }

        public Exception LastException
        {
            get { return ex; }
        }

        void _setException(Exception e)
        {
            ex = e;
        }

        /// <summary>
        /// Returns the current set's list; after a successful Load, lists obtained earlier belong
        /// to the replaced set.
        /// </summary>
        public BindingList<SlopeRegion> Regions
        {
            get { return _slopes.Regions; }
        }

        public bool Load(string file)
        {
            try
            {
                // Parsing into a new set leaves the current one unchanged if the file fails to
                // load.
                SlopeRegionSet v = new SlopeRegionSet();
                v.LoadFromXmlFile(file);
                _slopes = v;
            }
            catch (Exception e)
            {
                _setException(e);
                return false;
            }
            // Assigning through the property raises DefaultSlopeChanged for the loaded default.
            DefaultSlope = _slopes.DefaultSlope;
            ArcGenerator.Instance.LoadSlopeRegions(_slopes);
            return true;
        }

        public bool Save(string file)
        {
            try
            {
                _slopes.SaveXmlFile(file);
            }
            catch (Exception e)
            {
                _setException(e);
                return false;
            }
            return true;
        }
    }
}
