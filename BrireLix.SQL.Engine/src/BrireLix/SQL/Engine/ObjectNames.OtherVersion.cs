/*
 * Decides whether an object name needs the dialect's quotes. Normalize strips the quotes from a
 * quoted name whose content is a plain identifier and adds quotes to an unquoted name that is not
 * one. A plain identifier starts with an ASCII letter, '_' or '$', and its later characters may
 * also be digits.
 */
using System;
using System.ComponentModel;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of ObjectNames.
  /// </summary>
  public static class ObjectNames
  {

    public const string ValidNameChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_$";

    public const string ValidStartNameChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_$";

    public static string Normalize(string name, ISQLDialect dialect)
    {
      // A null name and "*" pass through untouched, so a select-all column list stays unquoted.
      if (name == null) return name;
      if (name == "*") return name;
      bool validName;
      int i, j;
      string s = dialect.StartNameQuote();
      string e = dialect.EndNameQuote();
      validName = true;

      // With double-quote delimiters, "\"abc\"" becomes "abc" and "\"a b\"" stays as it is;
      // stripping repeats while the result is still wrapped in quotes.
      if (name.StartsWith(s) && name.EndsWith(e))
      {
        do
        {
          // A name made only of the two quote characters is returned as it is.
          if (name.Length == 2)
            return name;
          if (ObjectNames.ValidStartNameChars.IndexOf(name[1]) < 0)
            validName = false;
          if (validName)
          {
            for (i = 1; i < name.Length - 1; i++)
            {
              if (ObjectNames.ValidNameChars.IndexOf(name[i]) < 0)
              {
                validName = false;
                break;
              }
            }
          }
          if (!validName)
            break;
          name = name.Substring(1, name.Length - 2);
        } while (name.StartsWith(s) && name.EndsWith(e));
        return name;
      }

      // An unquoted name fails the test if it starts with a digit or contains another character,
      // so "order date" and "1st" both come back wrapped in the dialect's quotes.
      if ((name != string.Empty) && (ObjectNames.ValidStartNameChars.IndexOf(name[0]) < 0))
        validName = false;
      if (validName)
      {
        for (j = 1; j < name.Length; j++)
        {
          if (ObjectNames.ValidNameChars.IndexOf(name[j]) < 0)
          {
            validName = false;
            break;
          }
        }
      }
      if (!validName)
        return s + name + e;

      return name;

    }

  }
}
