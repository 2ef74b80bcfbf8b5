/*
 * Lists names found in a parsed script: top-level function declarations whose names end in "Fn"
 * and have exactly two child nodes, and top-level variable identifiers. Both listings return
 * nothing for blank script text, and otherwise compile the script on first use when no compiled
 * result is cached yet, then walk only the program's direct children. A separate helper turns an
 * array value into a sequence of doubles.
 */
using System.Collections;
using Acornima;
using System.Collections.Generic;
using Acornima.Ast;
using System;
using System.Linq;
using System.Xml.Serialization;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using BrireLix.QubeXL.Objects.Enums;

namespace BrireLix.QubeXL.Objects;

public partial class Script
  : INamed
{
    public string Name { get; }

    public IEnumerable<string> ListDeclaredFunctions()
    {
        if (string.IsNullOrWhiteSpace(this._script))
            yield break;

        // Compile runs only when no cached result exists; the loop below reads
        // _compiledScript.Value, so Compile is relied on to fill it.
        if (!_compiledScript.HasValue)
            this.Compile();

        foreach (var child in this._compiledScript.Value.Program.ChildNodes)
        {
            if (child is not FunctionDeclaration fd)
                continue;

            // Declarations with any child-node count other than two are skipped.
            if (fd.ChildNodes.Count() != 2)
                continue;

            // A declaration without an id becomes an empty name, which fails the suffix test and
            // is skipped; the test ignores case, so "sumFN" passes.
            var funcName = fd.Id?.Name ?? string.Empty;

            if (!funcName.EndsWith("Fn", StringComparison.CurrentCultureIgnoreCase))
                continue;

            yield return funcName;
        }
    }

    public IEnumerable<string> ListVars()
    {
        if (string.IsNullOrWhiteSpace(this._script))
            yield break;

        if (!_compiledScript.HasValue)
            this.Compile();

        foreach (var child in this._compiledScript.Value.Program.ChildNodes)
        {
            if (child is not VariableDeclaration vd)
                continue;

            // Every top-level variable declarator whose target is a plain identifier is yielded.
            foreach (var decl in vd.Declarations)
                if (decl.Id is Identifier id)
                    yield return id.Name;
        }
    }
}

public class ScriptHelperFunctions
{
    private IEnumerable<double> ToSeries(dynamic value)
    {
        if (value is Array array)
        {
            foreach (var item in array)
            {
                yield return Convert.ToDouble(item);
            }
        }
    }
}
