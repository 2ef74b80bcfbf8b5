/*
 * Resolves report templates for survey jobs. A fixed table maps peg job type names to template
 * names, and TemplateItems maps each template name to the job Type whose property names become the
 * template's variables. GetTemplate prefers the document stored in the container's Template rows,
 * falls back to a Templates folder beside the assembly declaring IEditContainer, and returns null
 * when neither exists. WaitCursor shows the wait cursor while it lives and restores the saved one
 * on Dispose, so it fits a using block.
 */
using BrireLix.Instruments;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.TemplateManager;
using Syncfusion.DocIO.DLS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public static class TemplateFunctions
    {

        #region PegJob Templates
        /// <summary>
        /// Several job types share one template: the tilt setup and form lines-and-levels jobs both
        /// use the double setup button template.
        /// </summary>
        static private Dictionary<string, string> _pegJobTypes = new Dictionary<string, string>(new CaseInsensitiveStringComparer())
		{
			{TiltSetupButtonJob.JobTypeName, DoubleSetupButtonJob.TemplateName},
			{SetFormLinesAndLevelsJob.JobTypeName, DoubleSetupButtonJob.TemplateName},
			{SingleSetupButtonJob.JobTypeName, SingleSetupButtonJob.TemplateName},
			{NoLabelPolarPegNoCheckJob.JobTypeName, PolarPegJob.TemplateName},
			{LineSetupPegJob.JobTypeName, LineSetupPegJob.TemplateName}
		};

        static public string[] GetTemplateVariables(IEditContainer container, string name)
        {
            List<string> names = new List<string>();
            TemplateItem item;
            // An unknown template name leaves the list empty, so callers get a zero-length array,
            // not null.
            if (TemplateItems.Templates.TryGetValue(name, out item))
            {
                TemplateFiller.GetPropertyNames(item.Type, string.Empty, names);
            }

            return names.ToArray();
        }

        static public string GetPegJobTemplateName(string jobTypeName)
        {
            string name = null;
            // TryGetValue sets name to null on a miss, so an unmapped job type returns null.
            _pegJobTypes.TryGetValue(jobTypeName, out name);

            return name;
        }
        #endregion

        static public WordDocument GetTemplate(IEditContainer container, string name)
        {

            MineModellerData.TemplateRow row = container.Data.Template.FindByName(name);

            // A stored row whose Document is null counts as missing, so the file copy is used
            // instead.
            if (row == null || row.IsDocumentNull())
            {
                //load from binary folder
                string FileName = Path.Combine(System.IO.Path.GetDirectoryName(new Uri(typeof(IEditContainer).Assembly.CodeBase).LocalPath), @"Templates\" + name + ".doc");
                // For a template name N the path is the assembly's folder plus Templates\N.doc,
                // with CodeBase turned into a local path through Uri.
                if (File.Exists(FileName))
                    return new WordDocument(FileName);
                else
                    return null;
            }
            else
                return new WordDocument(new MemoryStream(row.Document));
        }

    }

    #region TemplateItem
	public class TemplateItem
	{
        private string _name;
        private Type _type;

        public TemplateItem(string name, Type type)
        {
            _name = name;
            _type = type;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }
	}
    #endregion

	public static class TemplateItems
	{

		private static Dictionary<string, TemplateItem> _templateItems;

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so two jobs with the same TemplateName would
		/// make this static constructor fail.
		/// </summary>
		static TemplateItems()
		{
			_templateItems = new Dictionary<string, TemplateItem>(new CaseInsensitiveStringComparer());

			Add(CutAndFillJob.TemplateName, typeof(CutAndFillJob));
			Add(DoubleSetupButtonJob.TemplateName, typeof(DoubleSetupButtonJob));
			Add(JoinJob.TemplateName, typeof(JoinJob));
			Add(SingleSetupButtonJob.TemplateName, typeof(SingleSetupButtonJob));

			Add(CalibrateSchulerMeansGyroJob.TemplateName, typeof(CalibrateSchulerMeansGyroJob));
			Add(CalibrateTransitGyroJob.TemplateName, typeof(CalibrateTransitGyroJob));
			Add(CalculateSchulerMeansGyroJob.TemplateName, typeof(CalculateSchulerMeansGyroJob));
			Add(CalculateTransitGyroJob.TemplateName, typeof(CalculateTransitGyroJob));


			Add(AreaReportJob.TemplateName, typeof(AreaReportJob));
			Add(PolarPegJob.TemplateName, typeof(PolarPegJob));

			Add(TraverseJob.TemplateName, typeof(TraverseJob));
		}

        public static Dictionary<string,TemplateItem> Templates
        {
            get{ return _templateItems; }
        }
        private static void Add(string name, Type type)
        {
            _templateItems.Add(name, new TemplateItem(name, type));
        }

	}


    public class WaitCursor : IDisposable
    {
        private Cursor _cursor;

        public WaitCursor()
        {
            // The previous cursor is captured before the change so Dispose can put it back; nested
            // WaitCursors restore correctly when disposed in reverse order.
            _cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _cursor;
        }
    }
}
