// VECode and VEConstants (named by SqlLayerEditor4 only, defined nowhere). VECode's two texts are resource strings of the
// command-text editor's file menu, which no resource file holds: each text is its name (as the part's other resource stand-ins);
// VEConstants are the line-break characters a connection string may carry, which the editor strips in this order.
internal static class VECode
{
    internal static string Tool_CommandTextMenu => nameof(Tool_CommandTextMenu);
    internal static string Tool_CommandTextSyntaxMenu => nameof(Tool_CommandTextSyntaxMenu);
}

internal static class VEConstants
{
    internal const string REPLACE_NEW_LINE = "\n";
    // the carriage return of a CR LF break, left once REPLACE_NEW_LINE is out
    internal const string REPLACE_CRLF = "\r";
}
