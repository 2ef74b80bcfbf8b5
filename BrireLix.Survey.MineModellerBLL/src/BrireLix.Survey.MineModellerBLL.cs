/*
 * Turns survey jobs and pegs into rows of a shared MineModellerData data set, saves them through
 * an IMineModellerDataAccess, and turns peg rows back into Peg objects. Every write method follows
 * the same pattern: build a job row (taking its key from the SQLite store when that is the
 * backend), add result and peg rows as children of it, call Update once on the whole data set,
 * then copy the job key back onto the job object. On any exception the data set's pending changes
 * are rejected and the exception is rethrown. SortByTraverse orders pegs behind their backsights
 * before CreateOrUpdatePeg saves them, and the Progress event reports how far that save has got.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

[assembly: global::System.Reflection.AssemblyVersionAttribute("1.0.0.0")]

namespace BrireLix.Survey.MineModellerBLL
{
    /// <summary>
    /// Works on one in-memory data set that every method changes and then saves, so all calls on an
    /// instance share its pending changes.
    /// </summary>
    public class PegServices
    {
        #region Public Methods

        /// <summary>
        /// Both arguments are stored as given; every method reads and writes this data set and
        /// saves it through this data access object.
        /// </summary>
        public PegServices(MineModellerData data, IMineModellerDataAccess dataAccess)
        {
            this.Data = data;
            this.DataAccess = dataAccess;
        }

        #endregion Public Methods

        #region Public Events

        /// <summary>
        /// Raised only by CreateOrUpdatePeg and CreateOrUpdateOffsetJob, with a message and a
        /// percentage from 0 to 100.
        /// </summary>
        public event DALLoader.ProgressDelegate Progress;

        #endregion Public Events

        #region Public Properties

        public IMineModellerDataAccess DataAccess { get; }

        /// <summary>
        /// Holds the tables that the methods add rows to before each call to DataAccess.Update.
        /// </summary>
        public MineModellerData Data { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Copies only name, location, backsight (trimmed of spaces), floor and grade, leaving
        /// group, type, reef and workplace unset; FromRow copies every column and does not trim.
        /// </summary>
        public static Peg PegFromPegRow(MineModellerData.PegRow pr)
        {
            Peg result = new Peg();
            result.Name = pr.PegID;
            result.Location = new SPoint3D(pr.X, pr.Y, pr.Z);
            if (!pr.IsBackSightPegIDNull())
            {
                result.BacksightPegID = pr.BackSightPegID.Trim();
            }
            if (!pr.IsFloorElevationNull())
            {
                result.FloorElevation = pr.FloorElevation;
            }
            if (!pr.IsGradeElevationNull())
            {
                result.GradeElevation = pr.GradeElevation;
            }
            return result;
        }

        /// <summary>
        /// The job object is changed before the data set, so if the row lookup or save fails, the
        /// rows are rolled back but job.Approved keeps the new user.
        /// </summary>
        public void ApprovePeg(SurveyJob job, string approveUser)
        {
            try
            {
                // If no job row has this ID, the lookup gives null and the next use of row throws,
                // which leads into the rollback below.
                MineModellerData.PegJobRow row = this.Data.PegJob.FindByJobID((int)job.JobID);

                job.Approved = approveUser;
                row.ApprovedBy = job.Approved;
                // JobData is rewritten after Approved is set, so the stored text already includes
                // the approver.
                row.JobData = job.ToString();

                this.DataAccess.Update(this.Data);
            }
            catch (Exception)
            {
                // RejectChanges undoes every pending change in the whole data set, including any
                // left by earlier calls that were not saved.
                this.Data.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Records only a job row with no pegs; the peg group is passed in because there is no peg
        /// to take it from.
        /// </summary>
        public void CreateJob(SurveyJob job, string pegGroupCode)
        {
            try
            {
                MineModellerData.PegJobRow pjr = this.Data.PegJob.NewPegJobRow();
                // Only the SQLite backend is asked for a key here; with any other data access the
                // JobID column is left as the new row sets it.
                if (this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PegJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobType = job.Type;
                pjr.JobDescription = job.Description;
                pjr.PegGroupCode = pegGroupCode;
                this.Data.PegJob.AddPegJobRow(pjr);

                this.DataAccess.Update(this.Data);

                // The key is read after Update, so the job object gets the value the row holds
                // once it has been saved.
                job.JobID = pjr.JobID;
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Adds one job, then a result row and a new peg row for each peg, and saves them all in a
        /// single Update.
        /// </summary>
        public void CreatePeg(List<Peg> newPegs, SurveyJob job)
        {
            try
            {
                MineModellerData.PegJobRow pjr = this.Data.PegJob.NewPegJobRow();
                if (this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PegJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobType = job.Type;
                pjr.JobDescription = job.Description;
                // The job's group comes from the first peg, so an empty list throws here before
                // any row is added, and the catch below then runs.
                pjr.PegGroupCode = newPegs[0].PegGroup;
                this.Data.PegJob.AddPegJobRow(pjr);

                foreach (Peg pg in newPegs)
                {
                    this.PegRowFromPeg(pjr, pg);
                }

                this.DataAccess.Update(this.Data);

                job.JobID = pjr.JobID;
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Adds a history result row and a new Peg row, both children of the job; the peg must not
        /// already exist in its group, or adding the Peg row fails on its key.
        /// </summary>
        private void PegRowFromPeg(MineModellerData.PegJobRow pjr, Peg newPeg)
        {
            MineModellerData.PegJobResultRow pjrs = this.Data.PegJobResult.NewPegJobResultRow();
            if (this.DataAccess is SQLiteDataAccess)
            {
                // The file's ResultID is unique across groups: the next free one, after the results not yet saved.
                pjrs["ResultID"] = ((SQLiteDataAccess)this.DataAccess).GetRowID("PegJobResult", "ResultID") + this.Data.PegJobResult.Select(null, null, System.Data.DataViewRowState.Added).Length;
            }
            pjrs.BackSightPegID = newPeg.BacksightPegID;
            if (newPeg.FloorElevation == null)
            {
                pjrs.SetFloorElevationNull();
            }
            else
            { pjrs.FloorElevation = (double)newPeg.FloorElevation; }
            if (newPeg.GradeElevation == null)
            {
                pjrs.SetGradeElevationNull();
            }
            else
            { pjrs.GradeElevation = (double)newPeg.GradeElevation; }
            pjrs.PegGroupCode = newPeg.PegGroup;
            pjrs.PegID = newPeg.Name;
            pjrs.PegTypeCode = newPeg.PegType;
            if (newPeg.ReefElevation == null)
            {
                pjrs.SetReefElevationNull();
            }
            else
            { pjrs.ReefElevation = (double)newPeg.ReefElevation; }
            pjrs.WorkplaceID = newPeg.Workplace;
            pjrs.X = newPeg.Location.X;
            pjrs.Y = newPeg.Location.Y;
            pjrs.Z = newPeg.Location.Z;
            pjrs.SetParentRow(pjr);
            this.Data.PegJobResult.AddPegJobResultRow(pjrs);

            // The same peg values go into both tables, so the result row keeps a record of the peg
            // as this job left it.
            MineModellerData.PegRow pr = this.GetPegRowFromPeg(newPeg);
            pr.SetParentRow(pjr);
            this.Data.Peg.AddPegRow(pr);
        }

        /// <summary>
        /// Builds a detached Peg row from the peg; the caller must set its parent and add it to the
        /// table.
        /// </summary>
        public MineModellerData.PegRow GetPegRowFromPeg(Peg newPeg)
        {
            MineModellerData.PegRow pr = this.Data.Peg.NewPegRow();
            pr.BackSightPegID = newPeg.BacksightPegID;
            pr.PegID = newPeg.Name;
            if (newPeg.FloorElevation == null)
            {
                pr.SetFloorElevationNull();
            }
            else
            { pr.FloorElevation = (double)newPeg.FloorElevation; }
            if (newPeg.GradeElevation == null)
            {
                pr.SetGradeElevationNull();
            }
            else
            { pr.GradeElevation = (double)newPeg.GradeElevation; }
            pr.PegGroupCode = newPeg.PegGroup;
            pr.PegTypeCode = newPeg.PegType;
            if (newPeg.ReefElevation == null)
            {
                pr.SetReefElevationNull();
            }
            else
            { pr.ReefElevation = (double)newPeg.ReefElevation; }
            pr.WorkplaceID = newPeg.Workplace;
            pr.X = newPeg.Location.X;
            pr.Y = newPeg.Location.Y;
            pr.Z = newPeg.Location.Z;
            return pr;
        }

        /// <summary>
        /// Each peg gets a result row recording its last values under the new job before its Peg
        /// row is deleted.
        /// </summary>
        public void DeletePegs(List<Peg> pegs, SurveyJob job)
        {
            try
            {
                MineModellerData.PegJobRow pjr = this.Data.PegJob.NewPegJobRow();
                if (this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PegJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobType = job.Type;
                pjr.JobDescription = job.Description;
                pjr.PegGroupCode = pegs[0].PegGroup;
                this.Data.PegJob.AddPegJobRow(pjr);

                foreach (Peg pg in pegs)
                {
                    // This has to run before Delete, because it looks up and writes to the peg
                    // row, and a row that has been deleted cannot be written.
                    this.UpdatePegJobRow(pjr, pg);
                    // A peg not found in its group gives null here and throws, which leads into
                    // the rollback.
                    this.Data.Peg.FindByPegGroupCodePegID(pg.PegGroup, pg.Name).Delete();
                }

                this.DataAccess.Update(this.Data);

                job.JobID = pjr.JobID;
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Every peg must already exist; each gets a result row and has its Peg row overwritten and
        /// moved under the new job.
        /// </summary>
        public void UpdatePeg(List<Peg> pegs, SurveyJob job)
        {
            try
            {
                MineModellerData.PegJobRow pjr = this.Data.PegJob.NewPegJobRow();
                if (this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PegJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobType = job.Type;
                pjr.JobDescription = job.Description;
                pjr.PegGroupCode = pegs[0].PegGroup;
                this.Data.PegJob.AddPegJobRow(pjr);

                foreach (Peg pg in pegs)
                {
                    this.UpdatePegJobRow(pjr, pg);
                }

                this.DataAccess.Update(this.Data);

                job.JobID = pjr.JobID;
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Maps every column, turning database nulls into null for the backsight and the three
        /// nullable elevations.
        /// </summary>
        public static Peg FromRow(MineModellerData.PegRow pr)
        {
            Peg p = new Peg() { Name = pr.PegID };
            p.BacksightPegID = (pr.IsBackSightPegIDNull()) ? null : pr.BackSightPegID;
            p.FloorElevation = (pr.IsFloorElevationNull()) ? null : (Double?)pr.FloorElevation;
            p.GradeElevation = (pr.IsGradeElevationNull()) ? null : (Double?)pr.GradeElevation;
            p.Location = new SPoint3D(pr.X, pr.Y, pr.Z);
            p.PegGroup = pr.PegGroupCode;
            p.PegType = pr.PegTypeCode;
            p.ReefElevation = (pr.IsReefElevationNull()) ? null : (Double?)pr.ReefElevation;
            p.Workplace = pr.WorkplaceID;
            return p;
        }
        /// <summary>
        /// Looks up the existing peg by group and name, adds a result row with the new values, then
        /// overwrites that peg and moves it under this job.
        /// </summary>
        private void UpdatePegJobRow(MineModellerData.PegJobRow pjr, Peg newPeg)
        {
            MineModellerData.PegJobResultRow pjrs = this.Data.PegJobResult.NewPegJobResultRow();
            if (this.DataAccess is SQLiteDataAccess)
            {
                // The file's ResultID is unique across groups: the next free one, after the results not yet saved.
                pjrs["ResultID"] = ((SQLiteDataAccess)this.DataAccess).GetRowID("PegJobResult", "ResultID") + this.Data.PegJobResult.Select(null, null, System.Data.DataViewRowState.Added).Length;
            }
            // If the peg does not exist, pr is null and nothing fails until the first write to pr
            // below, after the result row has already been added; the caller's rollback removes
            // it.
            MineModellerData.PegRow pr = this.Data.Peg.FindByPegGroupCodePegID(newPeg.PegGroup, newPeg.Name);
            pjrs.BackSightPegID = newPeg.BacksightPegID;
            if (newPeg.FloorElevation == null)
            {
                pjrs.SetFloorElevationNull();
            }
            else
            { pjrs.FloorElevation = (double)newPeg.FloorElevation; }
            if (newPeg.GradeElevation == null)
            {
                pjrs.SetGradeElevationNull();
            }
            else
            { pjrs.GradeElevation = (double)newPeg.GradeElevation; }
            pjrs.PegGroupCode = newPeg.PegGroup;
            pjrs.PegID = newPeg.Name;
            pjrs.PegTypeCode = newPeg.PegType;
            if (newPeg.ReefElevation == null)
            {
                pjrs.SetReefElevationNull();
            }
            else
            { pjrs.ReefElevation = (double)newPeg.ReefElevation; }
            pjrs.WorkplaceID = newPeg.Workplace;
            pjrs.X = newPeg.Location.X;
            pjrs.Y = newPeg.Location.Y;
            pjrs.Z = newPeg.Location.Z;
            pjrs.SetParentRow(pjr);
            this.Data.PegJobResult.AddPegJobResultRow(pjrs);

            pr.BackSightPegID = newPeg.BacksightPegID;
            // PegID and PegGroupCode are the lookup key, so writing them again leaves them as they
            // were.
            pr.PegID = newPeg.Name;
            if (newPeg.FloorElevation == null)
            {
                pr.SetFloorElevationNull();
            }
            else
            { pr.FloorElevation = (double)newPeg.FloorElevation; }
            if (newPeg.GradeElevation == null)
            {
                pr.SetGradeElevationNull();
            }
            else
            { pr.GradeElevation = (double)newPeg.GradeElevation; }
            pr.PegGroupCode = newPeg.PegGroup;
            pr.PegTypeCode = newPeg.PegType;
            if (newPeg.ReefElevation == null)
            {
                pr.SetReefElevationNull();
            }
            else
            { pr.ReefElevation = (double)newPeg.ReefElevation; }
            pr.WorkplaceID = newPeg.Workplace;
            pr.X = newPeg.Location.X;
            pr.Y = newPeg.Location.Y;
            pr.Z = newPeg.Location.Z;
            // The peg now belongs to this job, which marks it as changed by the latest job.
            pr.SetParentRow(pjr);
        }

        /// <summary>
        /// Makes repeated passes, adding a peg only once its backsight is already in the result, is
        /// null, or is not in the list. Example with input C(backsight B), B(backsight A), A(no
        /// backsight): pass 1 adds A, pass 2 adds B, pass 3 adds C, and pass 4 adds nothing, which
        /// ends the loop. A peg whose backsight is in the list but never gets added, as in a chain
        /// that loops back on itself, is left out of the result.
        /// </summary>
        public static IList<Peg> SortByTraverse(List<Peg> pegs)
        {
            IList<Peg> result = new List<Peg>();
            // Names are compared ignoring case, so "p1" and "P1" count as the same peg, and a
            // second peg with an already-used name is never added.
            Dictionary<string, bool> usedPegs = new Dictionary<string, bool>(new CaseInsensitiveStringComparer());
            foreach (var p in pegs)
            {
                usedPegs[p.Name] = false;
            }
            bool resolved;
            do
            {
                resolved = false;
                foreach (var p in pegs)
                {
                    bool bsIsUsed = false;
                    // TryGetValue sets bsIsUsed only when the backsight is in the list; the null
                    // check comes first because a dictionary key cannot be null.
                    bool bsFound = p.BacksightPegID != null && usedPegs.TryGetValue(p.BacksightPegID, out bsIsUsed);
                    if (!usedPegs[p.Name] && (bsIsUsed || !bsFound))
                    {
                        result.Add(p);
                        usedPegs[p.Name] = true;
                        resolved = true;
                    }
                }
            } while (resolved);

            return result;
        }

        /// <summary>
        /// Matches strings ignoring case; the hash uses the lower-case form, so strings that
        /// compare equal get the same hash.
        /// </summary>
        private sealed class CaseInsensitiveStringComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Compare(x, y, true) == 0;
            }

            public int GetHashCode(string obj)
            {
                return obj.ToLower().GetHashCode();
            }
        }

        /// <summary>
        /// Sorted pegs are saved one by one, as a new peg or as an update depending on whether the
        /// group already holds that name, all under one job and one Update.
        /// </summary>
        public void CreateOrUpdatePeg(List<Peg> pegs, SurveyJob job, string pegGroup, bool autoAddWorkplaces = false)
        {
            try
            {
                this.FireProgress("Creating Job", 1);
                MineModellerData.PegJobRow pjr = this.Data.PegJob.NewPegJobRow();
                if (this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PegJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobType = job.Type;
                pjr.JobDescription = job.Description;
                pjr.PegGroupCode = pegGroup;
                this.Data.PegJob.AddPegJobRow(pjr);

                int pc = pegs.Count;
                int i = 0;
                foreach (Peg pg in SortByTraverse(pegs))
                {
                    // A missing workplace is added with its ID used for both values when
                    // autoAddWorkplaces is set; otherwise the throw rolls back every row added so
                    // far, including workplaces added earlier in the loop.
                    if (this.Data.Workplace.FindByWorkPlaceID(pg.Workplace) == null)
                    {
                        if (autoAddWorkplaces == true)
                        {
                            // Add new workplace
                            this.Data.Workplace.AddWorkplaceRow(pg.Workplace, pg.Workplace);
                        }
                        else
                        {
                            throw new Exception("Workplace " + pg.Workplace + " not defined.");
                        }
                    }

                    if (this.Data.Peg.FindByPegGroupCodePegID(pg.PegGroup, pg.Name) == null)
                    {
                        this.PegRowFromPeg(pjr, pg);
                    }
                    else
                    {
                        this.UpdatePegJobRow(pjr, pg);
                    }
                    // Reports on the 1st, 101st, 201st peg and so on; with 250 pegs and i = 100
                    // the percentage is 101 * 100 / 250 = 40. The division only runs inside the
                    // loop, so an empty list cannot divide by zero.
                    if (i % 100 == 0) this.FireProgress("Adding Peg " + (i + 1).ToString() + " of " + pc.ToString(), (int)(((i + 1) * 100) / pc));
                    i++;
                }

                this.DataAccess.Update(this.Data);

                job.JobID = pjr.JobID;
                this.FireProgress("Complete", 100);
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                this.FireProgress("Error: ", 0);
                throw;
            }
        }

        /// <summary>
        /// A null JobID creates a new point job; otherwise the existing row is found and updated in
        /// place. JobType is not written here.
        /// </summary>
        public void CreateOrUpdateOffsetJob(OffsetJob job, string pegGroup)
        {
            try
            {
                this.FireProgress("Creating Job", 1);
                MineModellerData.PointJobRow pjr;

                if (job.JobID == null)
                {
                    pjr = this.Data.PointJob.NewPointJobRow();
                }
                else
                {
                    pjr = this.Data.PointJob.FindByJobID((int)job.JobID);
                    if (pjr == null)
                    {
                        throw new InvalidOperationException("The Job is not a valid Offset Job");
                    }
                }
                // Only a new job on SQLite gets a key from the store; an existing job keeps its
                // key.
                if (job.JobID == null && this.DataAccess is SQLiteDataAccess)
                {
                    pjr.JobID = (int)((SQLiteDataAccess)this.DataAccess).GetRowID("PointJob", "JobID");
                }
                pjr.ApprovedBy = job.Approved;
                pjr.Surveyor = job.Surveyor;
                pjr.JobDate = job.DateCreated;
                pjr.JobData = job.ToString();
                pjr.JobDescription = job.Description;
                pjr.PegGroupCode = pegGroup;
                // Only a new row is added, because a row that was found is already in the table.
                if (job.JobID == null)
                {
                    this.Data.PointJob.AddPointJobRow(pjr);
                }

                this.DataAccess.Update(this.Data);

                job.JobID = pjr.JobID;
                this.FireProgress("Complete", 100);
            }
            catch (Exception)
            {
                this.Data.RejectChanges();
                this.FireProgress("Error: ", 0);
                throw;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void FireProgress(string s, int pCompolete)
        {
            if (this.Progress != null) this.Progress(s, pCompolete);
        }

        #endregion Private Methods
    }
}
