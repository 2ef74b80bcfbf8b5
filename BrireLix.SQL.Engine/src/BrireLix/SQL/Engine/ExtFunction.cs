/*
 * Wraps a named function, held as a MethodInfo, so it can be called with an argument array.
 * Evaluate invokes it as a static method with no target object. Any exception, such as a wrong
 * argument count or type or a throw inside the function, becomes a null result. ArgCount reads the
 * parameter count by reflection. Setting Name raises NameChanged with the new value before the
 * field changes.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Represents a function that can be used by any source.
	/// </summary>
	public class ExtFunction : INamed
	{
		private string fName;
		private MethodInfo dlgFunction;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtFunction"/> class.
		/// </summary>
		/// <param name="name">The name of the available function.</param>
		public ExtFunction(string name)
		{
			fName = name;
		}

		/// <summary>
		/// Gets or sets the commonly used name of the function.
		/// </summary>
		/// <value>The function name.</value>
		public string Name
		{
			get
			{
				return fName;
			}
			set
			{
				// Handlers run before the assignment, so reading Name inside a handler still
				// returns the old name.
				if (NameChanged != null)
					NameChanged(this, value);
				fName = value;
			}
		}

		/// <summary>
		/// Executed when name of the function is changed.
		/// </summary>
		public event NameChangedDelegate NameChanged;

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="args">The list of arguments as defined in ArgCount.</param>
		/// <returns>The result of the executed function.</returns>
		public object Evaluate(object[] args)
		{
			CheckFunction();

			// Invoke wraps exceptions raised inside the function in TargetInvocationException. The
			// catch swallows those and argument errors alike, so a null result may mean either a
			// failure or a genuine null return.
			try
			{
				// Invoke the requested function.
				return dlgFunction.Invoke(null, args);
			}
			catch (System.Exception)
			{
				// Arguments exception.
				return null;
			}
		}

		/// <summary>
		/// Returns the number of arguments the function expects.
		/// </summary>
		/// <returns>Count of arguments.</returns>
		public int ArgCount()
		{
			CheckFunction();

			return dlgFunction.GetParameters().Length;
		}

		// Check if the function is loaded.
		private void CheckFunction()
		{
			if (dlgFunction == null)
			{
				// We weren't able to initialize.
			}
		}
	}
}
