/*
 * Kinds of GPS fix; the two numbered members serialize to XML as "2d" and "3d".
 */
namespace BrireLix.Spatial.GPX
{
  public enum Fix
  {
    none,
    [System.Xml.Serialization.XmlEnum("2d")]
    Item2d,
    [System.Xml.Serialization.XmlEnum("3d")]
    Item3d,
    dgps,
    pps
  }
}
