using BrireLix.Routing.Network;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RoutingDBControls
{
    /// <summary>
    /// Creates routing networks from external data sources with support for cancellation and progress
    /// </summary>
    public class BackgroundNetworkBuilder:BackgroundWorker
    {
        /// <summary>
        /// One builder serves every job started by this worker, so its progress handler is attached
        /// only once, in the constructor.
        /// </summary>
        private NetworkBuilder _NetworkBuilder;
        /// <summary>
        /// Constructor
        /// </summary>
        public BackgroundNetworkBuilder(Router router)
            : base()
        {
            _NetworkBuilder = new NetworkBuilder(router); 
            // Progress from every build method is forwarded through this single subscription.
            _NetworkBuilder.BuildNetworkProgress += new NetworkBuilder.ProgressDelegate(_NetworkBuilder_BuildNetworkProgress);
        }
        /// <summary>
        /// Reads a shape file to create routing features which are finally saved to a database
        /// </summary>
        public void BuildNetworkFromShapeFile(ShapeFile sfLinks, DBaseFile dbfLinks, NetworkColumns cols, ShapeFile sfNodes = null, DBaseFile dbfNodes = null)
        {
            // Each start gets a new token source, so a later Cancel targets the most recently
            // started job.
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            Action action = () =>
            {
                _NetworkBuilder.BuildNetworkFromShapeFile(sfLinks, dbfLinks, cols, sfNodes, dbfNodes);
            };
            // The token only stops the task from starting if it is cancelled before the scheduler
            // runs it; once the action is running, the token does not interrupt it.
            Task.Factory.StartNew(action, _CancellationTokenSource.Token);
        }
        /// <summary>
        /// Appends routing features from a shape file to an existing tables
        /// </summary>
        public void AddNetworkFromShapeFile(ShapeFile sfLinks, DBaseFile dbfLinks, NetworkColumns cols)
        {
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            Action action = () =>
            {
                _NetworkBuilder.AppendNetworkFromShapeFile(sfLinks, dbfLinks, cols);
            };
            Task.Factory.StartNew(action, _CancellationTokenSource.Token);
        }
        /// <summary>
        /// Converts a datatable to a routing network and writes to a database
        /// </summary>
        public void BuildNetworkFromDataTable(DataTable dt, NetworkColumns cols, bool append, bool selectedOnly, bool makeRoutable, double maxSegLength)
        {
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            Action action = () =>
            {
                _NetworkBuilder.BuildNetworkFromDataTable(dt,cols,append,selectedOnly, makeRoutable, maxSegLength);
            };
            Task.Factory.StartNew(action, _CancellationTokenSource.Token);
        }
        /// <summary>
        /// Uses a connection string to connect to an external Sql database to create routing features and store them in a database
        /// </summary>
        public void BuildNetworkFromSql(string connectionString, string linkSql, string nodeSql)
        {
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            Action action = () =>
            {
                _NetworkBuilder.BuildNetworkFromSql(connectionString, linkSql, nodeSql);
            };
            Task.Factory.StartNew(action, _CancellationTokenSource.Token);
        }
        /// <summary>
        /// Reads and converts an Open Street Map Pbf file to routing features which are then saved to a database
        /// </summary>
        public void BuildNetworkFromOsmPbfFile(string pbfFileName, double maxSegLength, string distanceScript, string timeScript)
        {
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            Action action = () =>
            {
                _NetworkBuilder.BuildNetworkFromOsmPbfFile(pbfFileName, maxSegLength, distanceScript, timeScript);
            };
            Task.Factory.StartNew(action, _CancellationTokenSource.Token);
        }
        /// <summary>
        /// Cancels an executing task
        /// </summary>
        public override void Cancel()
        {
            // Cancelling the base worker alone cannot stop a build that is already running,
            // because the action never checks the token.
            base.Cancel();
            // This call lets the builder stop the work in progress.
            _NetworkBuilder.CancelBuildNetwork();
        }
        /// <summary>
        /// Passes the builder's message and percentage unchanged to the worker's own status event.
        /// </summary>
        private void _NetworkBuilder_BuildNetworkProgress(string msg, int percentComplete)
        {
            OnStatusAlert(msg, percentComplete);
        }
    }
}
