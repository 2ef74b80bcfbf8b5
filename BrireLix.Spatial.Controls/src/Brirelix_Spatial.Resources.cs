namespace Brirelix_Spatial.Properties
{
    /// <summary>
    /// the resource strings frmNewColumnName reads from the Brirelix_Spatial resources, which are not in the sources:
    /// each text is its resource name (as Gstr and 031's Properties.Resources do).
    /// </summary>
    internal static class Resources
    {
        internal static string frmNewColumnName_cmdOK_Click_Column_Name_must_be_provided_ => nameof(frmNewColumnName_cmdOK_Click_Column_Name_must_be_provided_);
        internal static string frmNewColumnName_cmdOK_Click_Duplicate_name_would_be_specified_as_a_property_column_ => nameof(frmNewColumnName_cmdOK_Click_Duplicate_name_would_be_specified_as_a_property_column_);
    }
}
