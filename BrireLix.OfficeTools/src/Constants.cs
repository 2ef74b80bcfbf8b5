namespace BrireLix.OfficeTools
{
    /// <summary>
    /// Namespaces that custom XML documents read by ExcelTools carry, with their prefixes. The XSLT one is the W3C
    /// namespace; the two work-package ones only need to be distinct names of their own.
    /// </summary>
    public static class Constants
    {
        public const string XSLT_NAMESPACE = "http://www.w3.org/1999/XSL/Transform";
        public const string XSLT_NAMESPACE_PREFIX = "xsl";
        public const string K2_WORK_PACKAGE_NAMESPACE = "urn:brirelix:officetools:workpackage";
        public const string K2_WORK_PACKAGE_NAMESPACE_PREFIX = "wp";
        public const string K2_INSTANCE_NAMESPACE = "urn:brirelix:officetools:instance";
        public const string K2_INSTANCE_NAMESPACE_PREFIX = "inst";
    }
}
