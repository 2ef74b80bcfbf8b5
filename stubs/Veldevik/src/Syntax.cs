// Stand-in for the Veldevik syntax library (Veldevik.Syntax: lexers, parsers, code completion), which no registry serves.
// Own code written from the callers: no colouring; a parser gives the editor its comment prefix and answers completion
// requests through CodeCompletionArgs. Only the members the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Lexer
{
    /// <summary>What an editor needs of its lexer.</summary>
    public interface ILexer
    {
        string GetSingleLineComment();
    }
}

namespace Veldevik.Syntax
{
    using Veldevik.Syntax.Lexer;

    [Flags]
    public enum SyntaxOptions
    {
        None = 0,
        Outline = 1,
        CodeCompletion = 2,
        SmartIndent = 4,
        AsyncNotify = 8,
        AsyncNotifications = AsyncNotify,
        EnableAutomaticAsyncTypingNotify = AsyncNotify,
        Default = Outline | CodeCompletion | SmartIndent | AsyncNotify,
    }

    /// <summary>Colour data of one character of a line (unused by this stand-in's plain editor).</summary>
    public struct StringItemInfo
    {
        public byte TextStyle;
        public byte State;
    }

    /// <summary>A completion request: the parser or a NeedCodeCompletion handler sets Provider and NeedShow.</summary>
    public class CodeCompletionArgs : EventArgs
    {
        public IListMembers Provider { get; set; }
        public bool NeedShow { get; set; }
        public char KeyChar { get; set; }
        public Point StartPosition { get; set; }
    }

    public delegate void CodeCompletionEvent(object sender, CodeCompletionArgs e);

    /// <summary>Scheme-driven lexer component; XmlScheme is kept as given (no colouring here).</summary>
    public class Parser : Component, ILexer
    {
        public Parser() { }
        public Parser(IContainer container) : this() { container?.Add(this); }

        public string XmlScheme { get; set; }

        public virtual string GetSingleLineComment() { return string.Empty; }
    }

    /// <summary>Base of the language parsers.</summary>
    public class SyntaxParser : Parser
    {
        public SyntaxParser() { }
        public SyntaxParser(IContainer container) : base(container) { }

        public virtual SyntaxOptions Options { get; set; } = SyntaxOptions.Default;

        public override string GetSingleLineComment() { return "//"; }

        /// <summary>Colours one line; the plain stand-in keeps the line state.</summary>
        public virtual int ParseText(int state, int line, string str, ref StringItemInfo[] colorData) { return state; }

        public virtual void ReparseText(bool useThread, int first, int last) { }

        public virtual void ReparseText() { ReparseText(false, 0, int.MaxValue); }

        /// <summary>Answers a completion request at position (X column, Y line); the base offers nothing.</summary>
        public virtual void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e) { }

        public virtual void CodeCompletion(string text, StringItemInfo[] textData, Point position, bool useThread, CodeCompletionArgs e)
        {
            CodeCompletion(text, textData, position, e);
        }
    }
}

namespace Veldevik.Syntax.CodeCompletion
{
    public enum ClassMemberType { Member, Method, Property, Field, Event, Type, Namespace, Keyword }

    public interface IListMember
    {
        string InsertText { get; set; }
        string DisplayText { get; set; }
        string DataType { get; set; }
        ClassMemberType MemberType { get; set; }
    }

    public class ListMember : IListMember
    {
        public string InsertText { get; set; }
        public string DisplayText { get; set; }
        public string DataType { get; set; }
        public ClassMemberType MemberType { get; set; }
        public override string ToString() { return DisplayText ?? InsertText; }
    }

    public interface IListMembers : IEnumerable<IListMember>
    {
        int Count { get; }
        IListMember AddListMember(IListMember member);
    }

    public class ListMembers : IListMembers
    {
        private readonly List<IListMember> items = new List<IListMember>();
        public int Count { get { return items.Count; } }
        public IListMember this[int index] { get { return items[index]; } }
        public IListMember AddListMember(IListMember member) { items.Add(member); return member; }
        public IEnumerator<IListMember> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace Veldevik.Syntax.Parsers
{
    /// <summary>Base of the SQL parsers: SQL line comments.</summary>
    public class SqlParser : SyntaxParser
    {
        public override string GetSingleLineComment() { return "--"; }
    }
}

namespace Veldevik.Syntax.Parsers.Advanced.TSQL
{
    /// <summary>Keywords of Transact-SQL, which MSSQLParser offers for completion.</summary>
    public static class TSqlKeywords
    {
        public static readonly string[] Keywords =
        {
            "SELECT", "DISTINCT", "TOP", "FROM", "WHERE", "GROUP", "BY", "HAVING", "ORDER", "ASC", "DESC", "INNER", "LEFT",
            "RIGHT", "FULL", "OUTER", "JOIN", "ON", "AND", "OR", "NOT", "IN", "LIKE", "BETWEEN", "IS", "NULL", "AS",
            "UNION", "ALL", "INSERT", "INTO", "VALUES", "UPDATE", "SET", "DELETE", "CASE", "WHEN", "THEN", "ELSE", "END",
        };
    }
}

namespace Veldevik.Syntax.Parsers.Advanced
{
    using Veldevik.Syntax.Parsers.Advanced.TSQL;

    /// <summary>Transact-SQL parser: line comments and keyword completion.</summary>
    public class MSSQLParser : SqlParser
    {
        public override void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
            var members = new ListMembers();
            foreach (var k in TSqlKeywords.Keywords)
                members.AddListMember(new ListMember { InsertText = k, DisplayText = k, MemberType = ClassMemberType.Keyword });
            e.Provider = members;
            e.NeedShow = true;
        }
    }
}
