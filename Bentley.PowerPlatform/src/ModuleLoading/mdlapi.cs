/*
 * Defines exceptions for a module that fails to load, one of which also carries a second exception
 * raised while the first was being handled. It also provides a process-wide stack of handlers that
 * run when the application domain unloads or the process exits. AddHandler pushes handlers, and
 * the singleton's own event hook runs them. Both take one shared lock, so registering and running
 * never overlap.
 */
using System;
using System.Runtime.CompilerServices;
using Bentley.Windowing;

namespace ModuleLoading
{
    [Serializable]
    class ModuleLoadException : Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        
        public ModuleLoadException(string message)
            : base (message)
        {
        }
    };

    [Serializable]
    class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// The placeholders take, in order, the type, the message, the inner (primary) exception
        /// text and the nested exception text.
        /// </summary>
        const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        Exception m_NestedException;
        
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The key must match the one GetObjectData writes, or deserialization of the nested
            // exception fails.
            NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException
        {
            get
            {
                return m_NestedException;
            }
            set
            {
                m_NestedException = value;
            }
        }

        public override string ToString()
        {
            // Despite the names, nestedString holds the primary InnerException and innerString
            // holds NestedException, which matches the format's primary-then-nested order. A
            // missing exception prints as empty.
            string nestedString = (null != InnerException) ? (InnerException.ToString()) : (string.Empty);
            string innerString = (null != NestedException) ? (NestedException.ToString()) : (string.Empty);
            return string.Format(formatString, this.GetType(), (Message != null) ? (Message) : (string.Empty), (nestedString != null) ? (nestedString) : (string.Empty), (innerString != null) ? (innerString) : (string.Empty));
        }

        [System.Security.SecurityCriticalAttribute]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The nested exception is stored after the base fields under the key the serialization
            // constructor reads back.
            info.AddValue("NestedException", NestedException, typeof(Exception));
        }
    };
}

namespace ModuleLoading
{
    /// <summary>
    /// The stack holds the EventHandler delegates to run at shutdown, and only the single
    /// _ModuleUninitializer instance is used.
    /// </summary>
    class ModuleUninitializer : System.Collections.Stack
    {
        static object @lock = new object(); // use a private lock
    
        /// <summary>
        /// Creating this instance runs the private constructor, which hooks the unload events
        /// before any handler is added.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
    
        [System.Security.SecuritySafeCriticalAttribute]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;

            // The constrained region lets the finally block run even under resource failure.
            // Monitor.Enter sets lockTaken only once the lock is held, so the lock is released
            // only if it was acquired.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // The handler is prepared ahead of time so it can run during unload without
                // needing fresh compilation.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
        }
    
        [System.Security.SecurityCriticalAttribute]
        static ModuleUninitializer() // explicit static constructor tells C# compiler not to mark type as beforefieldinit, which guarantees that the static constructor is run immediately before first use.
        {
        }
    
        [System.Security.SecuritySafeCriticalAttribute]
        ModuleUninitializer()
        {
            // One delegate serves both DomainUnload and ProcessExit, so the same stack runs on
            // whichever event is raised.
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        [System.Security.SecurityCriticalAttribute]
        void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;

            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration yields the most recently pushed handler first, so handlers run
                // in reverse order of registration. A handler that throws stops the rest, but the
                // finally still releases the lock.
                foreach (EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
        }
    };
}
