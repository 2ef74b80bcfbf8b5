// Stand-in for DevExpress dashboard (WinForms) members that the spatial dashboard designer (048) calls: plain.
// Own code written from the callers.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public partial class DeserializationSettings
    {
        static readonly HashSet<Type> trusted = new HashSet<Type>();
        /// <summary>Marks a type as safe to rebuild from layout XML.</summary>
        public static void RegisterTrustedClass(Type t) { lock (trusted) trusted.Add(t); }
        /// <summary>Runs a load that may rebuild trusted types.</summary>
        public static void InvokeTrusted(Action a) => a();
    }
}
