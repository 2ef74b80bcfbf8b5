/*
 * Declares what an auto-cluster control exposes: a settable auto-cluster and scene manager, plus a
 * Save method whose result is a bool.
 */
using System.Windows.Forms;





// Project references

using BrireLix.Spatial.Controls;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using BrireLix.Routing.Network;


namespace RoutingDBControls.Routing.Cluster
{
    public interface IAutoClusterCtl
    {
        IAutoCluster AutoCluster { get; set; }

        SceneManager Manager { get; set; }

        bool Save();
    }
}
