/*
 * Forwards language-service queries to the script-side parser object: definition lookups,
 * references, highlights, signature help, checker creation and documentation generation.
 * Definition lookups first fetch the source file, then hand it with the raw result to
 * GetDefinitionResults. The other queries go through proxy classes, and their results are
 * converted to the declared return types at run time through dynamic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common.TypeScript.Types;
using Microsoft.ClearScript.V8;
using Microsoft.ClearScript;
using Veldevik.Common.TypeScript.Native;

namespace Veldevik.Common.TypeScript.Compiler
{
    public partial class V8Parser: IDisposable
    {
        public IEnumerable<DefinitionInfo> GetDefinitionAtPosition(string fileName, Point position)
        {
            // Any exception, whether from the script call or from building results, is swallowed
            // and yields an empty list, so callers cannot tell a failure from having no
            // definitions.
            try
            {
            var m_fileName = parser.getSourceFile(fileName);
            // The script receives position.Y as its first coordinate and position.X as its second.
            var bug = parser.getDefinitionAtPosition(fileName, position.Y, position.X);
            return GetDefinitionResults(m_fileName, bug);
        	}catch{return new List<DefinitionInfo>();}
        }

        public IEnumerable<DefinitionInfo> GetDefinitionAtPosition(string fileName, int position)
        {
            try
            {
            var m_fileName = parser.getSourceFile(fileName);
			// This variant passes a single integer offset instead of a point.
			var bug = parser.getDefinitionAtPositionFlat(fileName,position);
        	return GetDefinitionResults(m_fileName, bug);
            }catch{return new List<DefinitionInfo>();}
        }

        public IEnumerable<ReferenceEntry> GetReferencesAtPosition(string fileName, Point position)
        {
            // Unlike the definition lookups there is no catch here, so script errors and a failed
            // run-time conversion to the return type reach the caller.
            var results = (dynamic)FindReferencesProxy.GetReferencesAtPosition(this.parser, fileName, position);
            return results;
        }

        public IEnumerable<DocumentHighlights> GetDocumentHighlights(string fileName, Point position)
        {
            var results = (dynamic)FindReferencesProxy.GetDocumentHighlights(this.parser, fileName, position);
            return results;
        }

        public IEnumerable<ReferencedSymbol> FindReferences(string fileName, Point position)
        {
            var results = (dynamic)FindReferencesProxy.FindReferences(this.parser, fileName, position);
            return results;
        }

        public void CreateChecker(string[] fileNames, ScriptKind scriptKind)
        {
            parser.createChecker(fileNames, scriptKind);
        }

        public void GenerateDocumentation(string[] fileNames, FormatCodeOptions options)
        {
            parser.generateDocumentation(fileNames, options);
        }

        public SignatureHelpItems GetSignatureHelpItems(string fileName, Point position)
        {
            var results = (dynamic)SignatureHelpItemsProxy.GetSignatureHelpItems(this.parser, fileName, position);
            return results;
        }
    }
}
