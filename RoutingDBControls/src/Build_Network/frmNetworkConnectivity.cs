/*
 * Shows a NetworkConnectivity model in a property grid, so a user can pick a base node and see how
 * many nodes of a Router reach it or are reached from it. Setting Router or BaseNodeIndex on the
 * model rebuilds a pair of flags for each node: forward accessibility from the base node and
 * reverse accessibility to it. The grid's read-only rows count those pairs each time they are
 * read. The model's busy events switch the wait cursor on and off, and the Remove Unreachable
 * button passes the current flags to the router and then resets the base node to 0.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls.Build_Network
{
    public partial class frmNetworkConnectivity : Form
    {
        private readonly NetworkConnectivity _model = new NetworkConnectivity();

        public frmNetworkConnectivity()
        {
            InitializeComponent();
            propGrid.SelectedObject = _model;
            // The model raises these events around the accessibility work, so the wait cursor
            // shows while the flags are rebuilt.
            _model.StartBusy += (_, __) => { Cursor.Current = Cursors.WaitCursor; };
            _model.EndBusy += (_, __) =>
            {
                // DoEvents handles waiting messages before the cursor goes back to the default.
                Application.DoEvents();
                Cursor.Current = Cursors.Default;
            };
        }

        /// <summary>
        /// Each setter refreshes the grid after the model has rebuilt its flags, so the counts
        /// shown match the change.
        /// </summary>
        public Router Router
        {
            get { return _model.Router; }
            set
            {
                _model.Router = value;
                propGrid.RefreshAllProperties();
            }
        }

        public int BaseNodeIndex
        {
            get { return _model.BaseNodeIndex; }
            set
            {
                _model.BaseNodeIndex = value;
                propGrid.RefreshAllProperties();
            }
        }

        /// <summary>
        ///     Removes, after confirmation, the Nodes that can not be reached from the Base Node.
        /// </summary>
        private void btnRemoveNoAccess_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("This method will remove any Nodes that can not be accessed from the Base Node." +
                                Environment.NewLine +
                                "This operation can not be undone." + Environment.NewLine +
                                "Do you want to continue?",
                    "Remove Unreachable",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    // The flags are null when no router is set or the base node is out of range,
                    // and then nothing is removed. The finally block still restores the cursor.
                    if (_model.NodeAccessibility == null) return;
                    _model.Router.RemoveDisconnected(_model.NodeAccessibility);
                    // Setting the index rebuilds the flags against the smaller network. If no
                    // nodes are left, index 0 is out of range and the flags become null.
                    _model.BaseNodeIndex = 0;
                    propGrid.RefreshAllProperties();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                        "Remove Unreachable",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        public class NetworkConnectivity
        {
            /// <summary>
            /// The value -1 keeps the status at "&lt;not validated&gt;" and the flags null until a
            /// base node is chosen.
            /// </summary>
            private int _baseNodeIndex = -1;
            private Router _router;

            public NetworkConnectivity()
            {
            }

            public string NetworkConnectivityStatus
            {
                get
                {
                    // A null base node gives an empty array, which is not null, so that case still
                    // reports the router's IsConnected result.
                    if (_accessibility == null || _baseNodeIndex < 0) return "<not validated>";
                    return _router.IsConnected() ? "EXCELLENT" : "FAILED";
                }
            }

            public Router Router
            {
                get { return _router; }
                set
                {
                    _router = value;
                    UpdateAccessibility();
                }
            }

            /// <summary>
            /// Item1 comes from NodeAccessibility and Item2 from NodeReverseAccessibility, both for
            /// the base node, paired by index.
            /// </summary>
            private Tuple<bool, bool>[] _accessibility { get; set; }

            public Tuple<bool, bool>[] NodeAccessibility => _accessibility;

            public int BaseNodeIndex
            {
                get { return _baseNodeIndex; }
                set
                {
                    _baseNodeIndex = value;
                    UpdateAccessibility();
                }
            }

            public int NodeCount
            {
                get { return _router?.NodeCount ?? 0; }
            }

            public int OnewayCount
            {
                get { return _router?.CountOneWays() ?? 0; }
            }

            /// <summary>
            /// With flags (true,true), (true,false) and (false,false), the counts are Reachable 1,
            /// Can Reach 2, Partially Reachable 2 and Unreachable 1. The partial count includes
            /// nodes that are fully reachable.
            /// </summary>
            public int NodesReachable
            {
                get { return _accessibility?.Count(a => a.Item1 && a.Item2) ?? 0; }
            }

            public int NodesCanReach
            {
                get { return _accessibility?.Count(a => a.Item1) ?? 0; }
            }

            public int NodesPartiallyReachable
            {
                get { return _accessibility?.Count(a => a.Item1 || a.Item2) ?? 0; }
            }

            public int NodesUnreachable
            {
                get { return _accessibility?.Count(a => !a.Item1 && !a.Item2) ?? 0; }
            }

            /// <summary>
            /// Recomputes only when a router is set and the base index is within 0..NodeCount-1;
            /// otherwise the previous array is cleared.
            /// </summary>
            public void UpdateAccessibility()
            {
                if (_router != null
                    && _baseNodeIndex >= 0
                    && _baseNodeIndex < _router.NodeCount)
                    try
                    {
                        // A null node at the base index gives an empty array rather than null.
                        if (_router.Nodes[_baseNodeIndex] != null)
                        {
                            StartBusy?.Invoke(this, EventArgs.Empty);
                            // Zip pairs the two results by position and stops at the shorter one,
                            // so the array is as long as the shorter result.
                            _accessibility =
                                _router.NodeAccessibility(_baseNodeIndex)
                                    .Zip(_router.NodeReverseAccessibility(_baseNodeIndex), (a, b) =>
                                        new Tuple<bool, bool>(a, b))
                                    .ToArray();
                        }
                        else
                        {
                            _accessibility = new Tuple<bool, bool>[0];
                        }
                    }
                    finally
                    {
                        // Raised in both branches, and also when the accessibility calls throw, so
                        // the cursor is always reset.
                        EndBusy?.Invoke(this, EventArgs.Empty);
                    }
                else
                    _accessibility = null;
            }

            public event EventHandler StartBusy;

            public event EventHandler EndBusy;
        }
    }
}
