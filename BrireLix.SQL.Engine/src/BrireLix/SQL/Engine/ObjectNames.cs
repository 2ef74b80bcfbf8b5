/*
 * Decides whether a SQL identifier needs quoting in a given dialect, using that dialect's start
 * and end quote strings. A name counts as plain when its first character is an ASCII letter,
 * underscore or dollar sign and the rest are ASCII letters, digits, underscores or dollar signs. A
 * name already in quotes loses them when its inner text is plain. A name not in quotes gets them
 * when it isn't plain. Null and "*" pass through unchanged.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Manages the queries names and parents.
	/// </summary>
	public static class ObjectNames
	{
		/// <summary>
		/// List of valid chars to obtain a valid SQL object name.
		/// </summary>
		public const string ValidNameChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_$";

		/// <summary>
		/// List of valid chars to obtain a valid SQL start object name.
		/// </summary>
		public const string ValidStartNameChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_$";

		
		/// <summary>
		/// Normalizes a name according to a specific dialect.
		/// </summary>
		/// <remarks>
		/// This function will read the specified dialect and also the name as a
		/// string. It will check if the name meets the requirements of the dialect
		/// and add or remove the quotes if necessary.
		/// </remarks>
		/// <param name="name">Name to normalize.</param>
		/// <param name="dialect">Dialect to normalize to.</param>
		/// <returns>The normalized name.</returns>
		public static string Normalize(string name, ISQLDialect dialect)
		{
		  // Without a dialect there are no quotes to add or remove.
		  if (name == null || dialect == null)
			return name;
		  if (name == "*")
			return name;
	  
		  // Check if it has quotes.
		  bool pureObjectName;
		  string startnq = dialect.StartNameQuote();
		  string endnq = dialect.EndNameQuote();
		  
		  pureObjectName = true;
		  
		  // The quoted branch only ever strips quotes; it never adds them.
		  if (name.StartsWith(startnq) && name.EndsWith(endnq))
		  {
			do
			{
			  // Two characters or fewer is a bare quote pair or a lone quote. It is returned as is,
			  // since stripping it would leave no name.
			  if (name.Length <= 2)
				return name;
			  
			  // Validate that the start char is valid.
			  if (ObjectNames.ValidStartNameChars.IndexOf(name[1]) < 0)
				pureObjectName = false;
			  
			  // Validate that the rest of the chars are valid.
			  if (pureObjectName)
				for (int i=1; i<name.Length-1; i++)
					if (ObjectNames.ValidNameChars.IndexOf(name[i]) < 0)
					{
						pureObjectName = false;
						break;
					}

			  // If not pure than there is no more checking to do.
			  if (!pureObjectName)
				break;
						  
			  // Remove quotes.
			  name = name.Substring(1, name.Length-2);

			  // See if there are doubled quotes.
			} while (name.StartsWith(startnq) && name.EndsWith(endnq));
			return name;
		  }
		  else
		  {
			// Validate that the start char is valid.
			if (name != string.Empty && ObjectNames.ValidStartNameChars.IndexOf(name[0]) < 0)
			  pureObjectName = false;
			
			// Validate that the rest of the chars are valid.
			if (pureObjectName)
			  for (int i=1; i<name.Length; i++)
				  if (ObjectNames.ValidNameChars.IndexOf(name[i]) < 0)
				  {
					  pureObjectName = false;
					  break;
				  }
		  }		
		  
		  // Need to quote.
		  if (!pureObjectName)
			return startnq + name + endnq;
		  else
			return name;
		}
	}
}
