/*
 * Resolves report templates for survey jobs: it maps job type names to template names, lists the
 * property names a registered template's job type exposes, and loads a template as a WordDocument.
 * GetTemplateVariables depends on the TemplateItems registry for the job type. GetTemplate prefers
 * the document stored in the data set's Template table and otherwise falls back to a .dotm file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.TemplateManager;
using BrireLix.Instruments;
using Syncfusion.DocIO.DLS;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
	public static class TemplateFunctions
	{
		/// <summary>
		/// Keys are job type names and values are template names matching TemplateItems keys; two
		/// job types share "Double Setup Buttons". A key clash under IgnoreCaseComparer throws
		/// during type initialization.
		/// </summary>
		static Dictionary<string, string> mapJobTypeNamesToTemplate = new Dictionary<string, string>(new IgnoreCaseComparer())
											{
													{ "Line Setup - Peg Points", "Double Setup Buttons" },
													{ "Line Setup", "Double Setup Buttons" },
													{ "Line Setup Buttons", "Line Setup Buttons" },
													{ "Sting and Transit - Peg Points", "Sting and Transit" },
													{ LineSetupPegJob.JobTypeName, LineSetupPegJob.TemplateName },
											};

		public static string[] GetTemplateVariables(IEditContainer container, string name)
		{
			List<string> results = new List<string>();

			TemplateItem template;
			// An unregistered name leaves results empty, so an empty array is returned.
			if (TemplateItems.Templates.TryGetValue(name, out template))
			{
				TemplateFiller.GetPropertyNames(template.Type, string.Empty, results);
			}

			return results.ToArray();
		}

		public static string GetPegJobTemplateName(string jobTypeName)
		{
			string ans = null;
			// An unknown name leaves ans null, so null is returned; a null jobTypeName throws
			// ArgumentNullException.
			mapJobTypeNamesToTemplate.TryGetValue(jobTypeName, out ans);
			return ans;
		}

		public static WordDocument GetTemplate(IEditContainer container, string name)
		{
			MineModellerData.TemplateRow row = container.Data.Template.FindByName(name);

			// A missing row and a row without a stored document are both handled by the file
			// fallback.
			if (row == null || row.IsDocumentNull())
			{
				// The file is looked for in a "templates" folder beside the assembly that defines
				// IEditContainer, named after the template with a .dotm extension.
				string fileName = Path.Combine(Path.GetDirectoryName(new Uri(typeof(IEditContainer).Assembly.CodeBase).LocalPath), "templates\\" + name + ".dotm");

				if (File.Exists(fileName))
				{
					return new WordDocument(fileName);
				}

				return null;
			}
			else
			{
				return new WordDocument(new MemoryStream(row.Document));
			}
		}
	}
}
