using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BrireLix.Spatial.Controls;
using Veldevik.Syntax;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The script editors' parser (ScriptEditHelpers.GetJSParser, as the column expression and event script editors make it):
	/// completion offers the members of the host objects the editor registers, through the TypeScript service (014).
	/// </summary>
	public class ScriptEditorTests
	{
		public class SurveyObject
		{
			public double Depth { get; set; }

			public string Station(int index) => "S" + index;
		}

		[Fact]
		public void CompletionOffersTheMembersOfTheRegisteredHostObjects()
		{
			// The V8 library is looked for beside ClearScript's (shadow-copied) assembly; there is no build of it for Arm.
			var shadow = Path.GetDirectoryName(typeof(Microsoft.ClearScript.V8.V8ScriptEngine).Assembly.Location);
			var native = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClearScriptV8.linux-x64.so");
			if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
				return;
			if (File.Exists(native) && !File.Exists(Path.Combine(shadow, Path.GetFileName(native))))
				File.Copy(native, Path.Combine(shadow, Path.GetFileName(native)));

			using (var parser = ScriptEditHelpers.GetJSParser(new Dictionary<string, object> { { "survey", new SurveyObject() } }))
			{
				var args = new CodeCompletionArgs();
				parser.CodeCompletion("var d = 1;\nsurvey.", null, new System.Drawing.Point(7, 1), args);

				var names = args.Provider.Select(m => m.DisplayText).ToList();
				Assert.True(args.NeedShow);
				Assert.Contains("Depth", names);
				Assert.Contains("Station", names);
			}
		}
	}
}
