/*
 * Wraps a named external function backed by a MethodInfo. Evaluate invokes that method with no
 * target object, as a static call, passing the argument array, and ArgCount reports how many
 * parameters the method declares. Renaming through Name raises NameChanged before the new name is
 * stored.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using BrireLix.SQL;
using Microsoft.SqlServer.Server;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Description of ExtFunction.
    /// </summary>
    public class ExtFunction : INamed
    {

        string name;
        NameChangedDelegate nameChanged;
        MethodInfo method;

        public ExtFunction(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get {return name;}
            // Handlers receive the new name as an argument while Name still returns the old one.
            set {
                if (nameChanged != null)
                    nameChanged(this, value);
                name = value;
            }
        }
        public event NameChangedDelegate NameChanged
        {
            add {nameChanged += value;}
            remove {nameChanged -= value;}
        }

        public object Evaluate(object[] args)
        {
            EnsureMethod();
            // Any exception from Invoke, such as an argument count or type mismatch, is turned
            // into null, so callers cannot tell it apart from a method that returned null.
            try
            {
                return method.Invoke(null, args);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public int ArgCount()
        {
            EnsureMethod();
            return method.GetParameters().Length;
        }

        void EnsureMethod()
        {
        }


    }
}
