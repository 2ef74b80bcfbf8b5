/*
 * Script holds a named piece of JavaScript source, compiles it through Jint into a cached prepared
 * program, and evaluates it through the nested Context, which owns a Jint engine that is created
 * lazily and a dictionary of named values. Setting Code to different text discards the cached
 * program, so the next Calculate, CalculateDouble, CalculateBoolean or Call compiles it again.
 * Each value set through the Context indexer is stored and also pushed into the engine, and
 * createEngine replays the stored values into any new engine, which is how a clone's values reach
 * its own engine. Per-thread contexts live in a ThreadStatic dictionary keyed by Script:
 * GetThreadContext clones a context the first time a thread asks for a given script, and
 * FreeThreadContext drops it. ScriptException carries a message together with the line, offsets
 * and text of a script error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Security.Principal;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Threading;
using Jint;
using Acornima;
using Jint.Native;
using Jint.Runtime.Interop;
using MathNet.Numerics.Distributions;

namespace BrireLix.QubeXL.Objects
{    
    /// <summary>
    /// A named piece of script code that can be compiled and evaluated.
    /// </summary>
    public partial class Script : INamed
    {
        public partial class Context
        {
            /// <summary>
            /// The script whose Code and Program are read on every evaluation; clones made by Clone
            /// point at the same Script.
            /// </summary>
            Script script;
            /// <summary>
            /// Null until first needed; the Engine getter and the indexer setter both create it on
            /// demand.
            /// </summary>
            Engine engine;
            /// <summary>
            /// Keeps every value assigned through the indexer so that createEngine can replay them
            /// into a fresh engine and Clone can copy them; a clone's dictionary holds the same
            /// value objects.
            /// </summary>
            Dictionary<string, Object> parameters = new Dictionary<string, Object>();

            public Context(Script script)
            {
                this.script = script;
            }

            public event NameChangedDelegate NameChanged;            

            public Engine Engine
            {
                get
                {
                    if (engine == null)
                        createEngine();

                    return engine;
                }
            }

            void createEngine()
            {
                // AllowClr lets script code reach CLR types through Jint's interop layer.
                engine = new Engine(opt =>
                {
                    opt.AllowClr();
                });

                // The types are exposed as globals named Financial, Helpers and Bernoulli, so
                // scripts call their static members, for example Helpers.Divide(a, b).
                engine.SetValue<TypeReference>(@"Financial", TypeReference.CreateTypeReference(engine, typeof(Excel.FinancialFunctions.Financial)));
                engine.SetValue<TypeReference>(@"Helpers", TypeReference.CreateTypeReference(engine, typeof(ScriptHelperFunctions)));  

                engine.SetValue<TypeReference>(@"Bernoulli", TypeReference.CreateTypeReference(engine, typeof(MathNet.Numerics.Distributions.Bernoulli)));

                // Parameters are replayed after the built-in globals, so a parameter named
                // Financial, Helpers or Bernoulli replaces that type reference in this engine.
                foreach (KeyValuePair<string, object> kvp in parameters)
                    engine.SetValue(kvp.Key, kvp.Value);
            }

            /// <summary>
            /// Gets the parameters
            /// </summary>
            public IDictionary<string, Object> Parameters
            {
                get { return parameters; }
            }

            /// <summary>
            /// Sets Parameter Value
            /// </summary>
            public object this[string name]
            {
                set
                {
                    // The engine is created first, so any earlier parameters are replayed before
                    // this value is set.
                    if (engine == null)
                        createEngine();

                    // Assigning an existing name replaces the stored value instead of throwing.
                    parameters[name] = value;
                    engine.SetValue(name, value);
                }
            }

            /// <summary>
            /// Sets Rows with Context
            /// </summary>
            public RowSet Rows
            {
                // Each of these setters stores its object under a fixed global name through the
                // indexer.
                set { this["Rows"] = value; }
            }

            /// <summary>
            /// Sets Row with Context
            /// </summary>
            public Row Row
            {
                set { this["Row"] = value; }
            }

            /// <summary>
            /// Sets Table with Context
            /// </summary>
            public Table ThisTable
            {
                // The script sees the table as the global This, not ThisTable.
                set { this["This"] = value; }
            }

            /// <summary>
            /// Sets Model with Context
            /// </summary>
            public Model Model
            {
                set { this["Model"] = value; }
            }

            /// <summary>
            /// Sets ThisObject with Context
            /// </summary>
            public QubeXLObject ThisObject
            {
                set { this["ThisObject"] = value; }
            }

            /// <summary>
            /// Calculates the rule, returning a double
            /// </summary>
            /// <returns></returns>
            public double CalculateDouble()
            {
                // Empty or whitespace code gives NaN without compiling and without counting an
                // evaluation.
                if (string.IsNullOrWhiteSpace(script.Code))
                    return double.NaN;

                // Compile rethrows any parse error, so a bad script throws here on each call,
                // because Program stays null after a failed compile.
                if (!script.Compiled)
                    script.Compile();

                // EvaluationCount is static and shared by every context on every thread, hence the
                // atomic increment.
                Interlocked.Increment(ref EvaluationCount);
                // Evaluate returns the completion value of the last statement in the prepared
                // program, for example 6 for the code "a = 2; a * 3".
                return Engine.Evaluate(script.Program.Value).AsNumber();
            }

            /// <summary>
            /// Calculates the rule, returning an appropriate object
            /// the caller will need to cast this.
            /// 
            /// Floating Point -> Double
            /// Boolean -> Bool
            /// Object -> object
            /// String -> string
            /// Nothing -> null
            /// 
            /// </summary>
            /// <returns></returns>
            public object Calculate()
            {
                if (string.IsNullOrWhiteSpace(script.Code))
                    return null;

                if (!script.Compiled)
                    script.Compile();

                Interlocked.Increment(ref EvaluationCount);
                var result = Engine.Evaluate(script.Program.Value);
                // Any type not listed, such as Undefined, falls through to the null return below,
                // so "var x = 1;" yields null.
                switch (result.Type)
                {
                    case Jint.Runtime.Types.Boolean:
                        return result.AsBoolean();
                    case Jint.Runtime.Types.Null:
                        return null;
                    case Jint.Runtime.Types.Number:
                        return result.AsNumber();
                    case Jint.Runtime.Types.Object:
                        // ToObject converts the JavaScript object into a CLR object, which the
                        // caller must cast.
                        return result.ToObject();
                    case Jint.Runtime.Types.String:
                        return result.AsString();
                }
                return null;
            }

            /// <summary>
            /// Calculates the rule, returning Boolean
            /// </summary>
            /// <returns></returns>
            public bool CalculateBoolean()
            {
                // Empty or whitespace code gives false without compiling or counting an
                // evaluation.
                if (string.IsNullOrWhiteSpace(script.Code))
                    return false;

                if (!script.Compiled)
                    script.Compile();

                Interlocked.Increment(ref EvaluationCount);
                return Engine.Evaluate(script.Program.Value).AsBoolean();
            }

            /// <summary>
            /// Calls a function within a script
            /// </summary>
            public object Call(string functionName, params object[] args)
            {
                if (string.IsNullOrWhiteSpace(script.Code))
                    return null;

                if (!script.Compiled)
                    script.Compile();

                // The whole program runs first so its function declarations exist in the engine's
                // global scope before Call looks up functionName; top-level statements therefore
                // run again on every Call, and Call does not add to EvaluationCount.
                Engine.Execute(script.Program.Value);
                // Each argument is converted with this context's engine before the call, and the
                // result is turned back into a CLR object.
                return Engine.Call(functionName, args.Select(a => ToJsValue(a)).ToArray()).ToObject();                
            }

            public Context Clone()
            {
                // The clone has no engine yet; its own engine is built on first use and receives
                // the copied parameters from createEngine.
                var clone = new Context(script);

                // Copy over the parameters
                foreach (var param in parameters)
                    clone.parameters.Add(param.Key, param.Value);

                return clone;
            }

            /// <summary>
            /// Gets a run-time compatible context
            /// </summary>
            /// <returns></returns>
            public Context GetThreadContext()
            {
                // contexts is ThreadStatic, so it starts out null on each thread and is created
                // here on the first request from that thread.
                if (contexts == null)
                    contexts = new Dictionary<Script, Context>();

                Context ctx;

                // The cache is keyed by Script, not by context: two contexts of the same script on
                // one thread get the same clone, taken from whichever context asked first, and
                // later parameter changes on the asking context do not reach it.
                if (contexts.TryGetValue(script, out ctx))
                    return ctx;

                ctx = Clone();

                contexts.Add(script, ctx);

                return ctx;
            }

            /// <summary>
            /// Releases context for this particular thread
            /// </summary>
            public void FreeThreadContext()
            {
                // GetThreadContext must have run earlier on this thread, because contexts is null
                // until then.
                contexts.Remove(script);
            }

            private Jint.Native.JsValue ToJsValue(object a)
            {
                // The conversion is tied to this context's engine, creating it if needed.
                return JsValue.FromObject(Engine, a);
            }
        }

        public enum CalculationStateEnum
        {
            Calculated = 0,
            NotCalculated = 1,
            Calculating = 2
        }

        // Execution Context
        public Context ExeContext;

        /// <summary>
        /// Evaluation Count
        /// </summary>
        public static int EvaluationCount;

        // Thread Contexts
        [ThreadStatic]
        static Dictionary<Script, Context> contexts;

        /// <summary>
        /// Item description
        /// </summary>
        string description;
        /// <summary>
        /// Only stored and returned by CalculationState; the shown code never changes it on its
        /// own.
        /// </summary>
        CalculationStateEnum calculationState = CalculationStateEnum.NotCalculated;
        
        /// <summary>
        /// Scriptname
        /// </summary>
        string name = string.Empty;
        string group = string.Empty;        
        UniqueId uniqueId = new UniqueId();
        /// <summary>
        /// Source text behind Code; it can be null if Code is set to null.
        /// </summary>
        string script = string.Empty;
        EventHandler codeChangedEvent;
        /// <summary>
        /// Null means the source needs compiling; Compiled tests exactly this, and Code,
        /// MarkNeedsCompile and a successful Compile change it.
        /// </summary>
        Prepared<Acornima.Ast.Script>? program;
        NameChangedDelegate m_nameChangedEvent;        
        bool m_compileError = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public Script()
        {
            // Each Script starts with its own default context bound to itself.
            ExeContext = new Context(this);
        }

        /// <summary>
        /// Calculation state
        /// </summary>
        public CalculationStateEnum CalculationState
        {
            get { return calculationState; }
            set { calculationState = value; }
        }

        /// <summary>
        /// Retrieves the script name
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                // Handlers run before the field is updated, so during the event Name still returns
                // the old name and the new one arrives as the argument.
                if (name != value)
                {
                    if (m_nameChangedEvent != null)
                        m_nameChangedEvent(this, value);

                    name = value;
                }
            }
        }

        /// <summary>
        /// Retrieves the group name
        /// </summary>
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        

        /// <summary>
        /// Retrieves the script description
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Retrieves the unique id
        /// </summary>
        public UniqueId UniqueId
        {
            get { return uniqueId; }
        }

        /// <summary>
        /// Retrieves/Sets the code
        /// </summary>
        public string Code
        {
            get { return script; }
            set
            {
                string oldCode = script;
                script = value;

                // A null old value counts as empty, so changing null to "" keeps the program and
                // raises no event.
                if (oldCode == null) oldCode = string.Empty;

                // Setting identical text again keeps the compiled program and raises no
                // CodeChanged.
                if (string.Compare(oldCode, script ?? string.Empty) != 0)
                {
                    this.program = null;

                    if (codeChangedEvent != null)
                        codeChangedEvent(this, EventArgs.Empty);
                }
            }
        }

        public override string ToString()
        {
            return Name + " {" + script + "}";
        }

        public event EventHandler CodeChanged
        {
            add
            {
                // Lock-free subscription: if another thread swaps the delegate between the read
                // and the CompareExchange, the returned value differs from oldHandler and the loop
                // retries with the fresh delegate.
                EventHandler handler = codeChangedEvent;
                EventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler =
                        (EventHandler)System.Delegate.Combine(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref codeChangedEvent, newHandler, oldHandler);
                } while (handler != oldHandler);
            }
            remove
            {
                EventHandler handler = codeChangedEvent;
                EventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    EventHandler newHandler =
                        (EventHandler)System.Delegate.Remove(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref codeChangedEvent, newHandler, oldHandler);
                } while (handler != oldHandler);
            }
        }

        /// <summary>
        /// Gets the compiled version of this program
        /// </summary>
        public Prepared<Acornima.Ast.Script>? Program
        {
            get { return program; }
        }

        /// <summary>
        /// Same compare-and-swap retry pattern as CodeChanged, applied to the name-change delegate.
        /// </summary>
        public event NameChangedDelegate NameChanged
        {
            add
            {
                NameChangedDelegate current = m_nameChangedEvent;
                NameChangedDelegate expected;
                do
                {
                    expected = current;
                    NameChangedDelegate updated = (NameChangedDelegate)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref m_nameChangedEvent, updated, expected);
                }
                while ((object)current != expected);                
            }
            remove
            {
                NameChangedDelegate current = m_nameChangedEvent;
                NameChangedDelegate expected;
                do
                {
                    expected = current;
                    NameChangedDelegate updated = (NameChangedDelegate)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref m_nameChangedEvent, updated, expected);
                }
                while ((object)current != expected);                
            }
        }

        public bool HasScript { get { return !string.IsNullOrWhiteSpace(script); } }

        public bool CompileError
        {
            get { return m_compileError; }
        }

        /// <summary>
        /// Compiles the current string
        /// </summary>
        public void Compile(string code = null)
        {
            // A code argument is compiled in place of the stored script without changing Code, so
            // Program can then differ from Code.
            code = code ?? script;

            // Blank input returns without touching program or the error flag.
            if (string.IsNullOrWhiteSpace(code))
                return;

            try
            {
                // The flag is cleared before parsing, so a successful compile resets an earlier
                // error.
                m_compileError = false;
                // The source is prepared after an empty function declaration.
                program = Engine.PrepareScript("function __eval_expr() {}; " + code, null);
            }
            catch
            {
                // On failure the error flag is set and program keeps whatever it held before,
                // which is null after a code change.
                m_compileError = true;
                throw;
            }
        }


        /// <summary>
        /// Flags that we need to recompile
        /// </summary>
        public void MarkNeedsCompile()
        {
            this.program = null;
        }

        /// <summary>
        /// Gets Whether this code has been successfully compiled
        /// </summary>
        public bool Compiled
        {
            // True once a prepared program is cached; this says nothing about CompileError.
            get { return program != null; }
        }

        /// <summary>
        /// Read the script
        /// </summary>
        /// <param name="r"></param>
        public void Read(BinaryReader r)
        {
            // Fields are read in the order Write emits them: id, name, group, code. Description
            // and calculation state are not stored. The Name and Code setters are bypassed, so no
            // events fire and any cached program is not cleared.
            uniqueId = new UniqueId(r.ReadString());
            this.name = r.ReadString();
            this.Group = r.ReadString();
            this.script = r.ReadString();
        }

        /// <summary>
        /// Write the script
        /// </summary>
        /// <param name="w"></param>
        public void Write(BinaryWriter w)
        {
            // BinaryWriter.Write throws on a null string, so a null name, group or code makes this
            // throw.
            w.Write(uniqueId.ToString());
            w.Write(this.name);
            w.Write(this.Group);            
            w.Write(this.script);
        }

        /// <summary>
        /// Yields script functions suitable for context menus
        /// </summary>
        public IEnumerable<string> MenuFunctions()
        {
            yield return null;
        }

        /// <summary>
        /// Yields script functions suitable for action menus
        /// </summary>
        public IEnumerable<string> ActionFunctions()
        {
            yield return null;
        }
    }

    /// <summary>
    /// This is a script exception
    /// </summary>
    public class ScriptException : System.ApplicationException
    {
        /// <summary>
        /// Text
        /// </summary>
        public string Text;

        /// <summary>
        /// Context offet
        /// </summary>
        public int ContextOffset;
        
        /// <summary>
        /// Error Offset
        /// </summary>
        public int Offset;

        /// <summary>
        /// Error line
        /// </summary>
        public int Line;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="line"></param>
        /// <param name="offset"></param>
        /// <param name="contextOffset"></param>
        /// <param name="text"></param>
        public ScriptException(string msg, int line, int offset, int contextOffset, string text)
            : base(msg)
        {
            Text = text;
            Offset = offset;
            ContextOffset = contextOffset;
            Line = line;
        }
    }
}
