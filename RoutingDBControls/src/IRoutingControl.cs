/*
 * Declares what a routing control exposes: cancel visibility and a Cancel action, status text, an
 * integer progress value, a read-only heading, and a settable router and scene.
 */
using System;


using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;

namespace RoutingDBControls
{
    public interface IRoutingControl
    {
        bool GetCancelVisibility();

        void Cancel();

        string GetStatusText();

        int GetProgress();


        Router Router { get; set; }

        SpatialVUScene Scene { get; set; }

        String Heading { get; }
    }
}
