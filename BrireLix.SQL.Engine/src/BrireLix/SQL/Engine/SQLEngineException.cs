using System;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Indicates an error has occured within the SQL.Engine.
  /// </summary>
  public class SQLEngineException : Exception
  {
    /// <summary>
    /// Creates a new instance of SQLEngineException
    /// </summary>
    public SQLEngineException(string msg)
      : base(msg)
    {
    }

    /// <summary>
    /// Creates a new instance of SQLEngineException
    /// </summary>
    public SQLEngineException(string msg, Exception inner)
      : base(msg, inner)
    {
    }
  }
}
