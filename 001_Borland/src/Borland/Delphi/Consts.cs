using Borland.Delphi;

namespace Borland.Vcl.Units
{
    /// <summary>Resource strings of the VCL (read through System.LoadResourceString).</summary>
    [TUnitName("Borland.Vcl.Consts")]
    public sealed class Consts
    {
        public static string SScanLine = "Scan line index out of range";
        public static string SParentRequired = "Control '%s' has no parent window";
        public static string SWindowDCError = "Error creating window device context";
        public static string SIconToClipboard = "Clipboard does not support Icons";
        public static string SChangeIconSize = "Cannot change the size of an icon";
        public static string SUnknownClipboardFormat = "Unsupported clipboard format";
    }

    /// <summary>Resource strings of the run-time library.</summary>
    [TUnitName("Borland.Vcl.RTLConsts")]
    public sealed class RTLConsts
    {
        public static string SResNotFound = "Resource %s not found";
        public static string SInvalidName = "''%s'' is not a valid component name";
        public static string SDuplicateName = "A component named %s already exists";
        public static string SAssignError = "Cannot assign a %s to a %s";
        public static string SListIndexError = "List index out of bounds (%d)";
        public static string SDuplicateString = "String list does not allow duplicates";
        public static string SSortedListError = "Operation not allowed on sorted list";
        public static string SReadError = "Stream read error";
        public static string SInvalidProperty = "Invalid property value";
        public static string SInvalidDate = "'%s' is not a valid date";
        public static string SInvalidFormat = "Format '%s' invalid or incompatible with argument";
        public static string SArgumentMissing = "No argument for format '%s'";
        public static string SOSError = "System Error.  Code: %d.\n%s";
        public static string SUnkOSError = "A call to an OS function failed";
    }

    [TUnitName("Borland.Vcl.Variants")]
    public sealed class Variants
    {
    }
}
