/*
 * Supplies a license key read once from the HOOPS_LICENSE environment variable, or a built-in
 * constant when unset.
 */
using System;
public class HOOPS_LICENSE
{
  private const string defaultkey = "YOUR_HOOPS_LICENSE_KEY";

  private const string ENV_KEY = "HOOPS_LICENSE";

  private static string GetKey()
  {
    return Environment.GetEnvironmentVariable(ENV_KEY) ?? defaultkey;
  }
  public static readonly string KEY = GetKey();
}

public class VISUALIZE_LICENSE : HOOPS_LICENSE
{
}
