/*
 * Runs pit optimisation on a block table. ArcGenerator turns rows into blocks with predecessor
 * arcs, and LerchsGrossman marks the blocks to mine. The results are written back to a
 * FlaggedForMining column and returned as a table of arcs. Progress from both stages is forwarded
 * as percentages through LerchsGrosmanProgress, and Cancel reaches whichever stage is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BrireLix.Spatial.SqlServer.OptimumShell
{
    public class Solver
    {
        public delegate void LerchsGrossmanProgressDelegate(double progress, string status);

        public event LerchsGrossmanProgressDelegate LerchsGrosmanProgress;


        static Solver _solv;
        LerchsGrossman _LerchsGrossman;
        Solver()
        {
        }
        public static Solver Instance
        {
            get
            {
                if (_solv == null)
                    _solv = new Solver();
                return _solv;
            }
        }

        /// <summary>
        /// The status text adds the pass number and the value, formatted with thousands separators
        /// and two decimals.
        /// </summary>
        void _onLerchsGrossmanProgress(int pass, double a, double b, double val)
        {
            double p = (double)(a) / (double)(b)*100;
            if (LerchsGrosmanProgress != null)
                LerchsGrosmanProgress(p, "Applying Lerchs-Grossman Algorithm: Pass: " + pass.ToString() + ", Value: " + val.ToString("0,0.00"));
        }
        void _onLerchsGrossmanProgress(double p)
        {
            if (LerchsGrosmanProgress != null)
                LerchsGrosmanProgress(p, "Generating Arcs");
        }
        bool _cancel = false;
        /// <summary>
        /// Every block's Tag must be a row of dt, as the casts below require. The ID column comes
        /// from columns when present, otherwise from ArcGenerator's index column. Cancellation
        /// surfaces as an exception from Generate or Process, and EndLoadData still runs.
        /// </summary>
        public void ApplyLerchsGrossman(DataTable dt, Dictionary<string, int> columns, out DataTable arcTable)
        {
            _cancel = false;

            try
            {
                dt.BeginLoadData();

                if (!dt.Columns.Contains("FlaggedForMining"))
                    dt.Columns.Add("FlaggedForMining", typeof(int));

                // Removing the handler first keeps a single subscription on the shared generator
                // across repeated calls.
                ArcGenerator.Instance.Progress -= _onLerchsGrossmanProgress;
                ArcGenerator.Instance.Progress += _onLerchsGrossmanProgress;
                DateTime d1 = DateTime.Now;

                    IList<LerchsGrossman.Block> glist = ArcGenerator.Instance.Generate(dt, columns);
                DateTime d2 = DateTime.Now;
                if (LerchsGrosmanProgress!=null)
                    LerchsGrosmanProgress(100, "Arcs generated in " +(d2-d1).TotalSeconds.ToString()+" seconds.");

                _LerchsGrossman = new LerchsGrossman();
                _LerchsGrossman.Blocks = glist;

                _LerchsGrossman.ProgressEvent += _onProgress;

                _LerchsGrossman.Process();

                int id = (columns.ContainsKey("ID") ? columns["ID"] : -1);
                if (id == -1) id = ArcGenerator.Instance.IndexCol;


                // One row for each predecessor arc of every block, with both IDs typed like the ID
                // column, type FS and zero delays.
                arcTable = new DataTable();
                arcTable.Columns.Add("BlockID", dt.Columns[id].DataType);
                arcTable.Columns.Add("PredID", dt.Columns[id].DataType);
                arcTable.Columns.Add(new DataColumn("Type", typeof(string)));
                arcTable.Columns.Add(new DataColumn("MinDelay", typeof(double)));
                arcTable.Columns.Add(new DataColumn("MaxDelay", typeof(double)));


                foreach (LerchsGrossman.Block b in glist)
                {
                    ((DataRow)b.Tag)["FlaggedForMining"] = (b.Flagged ? 1 : 0);
                    
                    foreach (LerchsGrossman.Block ib in b.Predecessors)
                    {
                        DataRow rr = arcTable.NewRow();
                        rr[0] = ((DataRow)b.Tag)[id];
                        rr[1] = ((DataRow)ib.Tag)[id];
                        rr[2] = "FS";
                        rr[3] = 0;
                        rr[4] = 0;
                        arcTable.Rows.Add(rr);
                    }
                }
            }
            finally
            {
                dt.EndLoadData();
            }
            // Flagged equals IsStrong after Process, so StrongValue here is the value of the
            // flagged blocks.
            if (LerchsGrosmanProgress!=null)
                LerchsGrosmanProgress(100, "Lerchs-Grossman Completed, Value: " + _LerchsGrossman.StrongValue.ToString("0,0.00"));

        }

        /// <summary>
        /// Cancels whichever stage is active; ApplyLerchsGrossman resets this flag at its next
        /// start.
        /// </summary>
        public void Cancel()
        {
            ArcGenerator.Instance.Cancel();
            _cancel = true;

            if (_LerchsGrossman != null)
                _LerchsGrossman.Cancel();
        }
        void _checkCancel()
        {
            if (_cancel)
                throw new Exception("Lerchs Grossman Canceled");
        }

        /// <summary>
        /// Reports the share of blocks scanned in the current pass, not progress over all passes.
        /// </summary>
        private void _onProgress(object sender, EventArgs e)
        {
            _onLerchsGrossmanProgress(_LerchsGrossman.Pass, _LerchsGrossman.Progress, _LerchsGrossman.Blocks.Count, _LerchsGrossman.StrongValue);
        }

       
         
    }
}
