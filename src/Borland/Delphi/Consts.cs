/*
 * Holds the message templates that the run-time code fills through SysUtils.Format, with %s and %d
 * consumed in order. The fields are static and not read-only, so a template assigned at run time
 * changes every message made after that point. Variants only carries its unit name.
 */
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    /// <summary>Resource strings of the VCL (read through System.LoadResourceString).</summary>
    [TUnitName("Borland.Vcl.Consts")]
    public sealed class Consts
    {
        /// <summary>
        /// %d is replaced by the requested row number.
        /// </summary>
        public static string SScanLine = "Row %d is outside the bitmap";
        public static string SParentRequired = "%s needs a parent window first";
        public static string SWindowDCError = "No device context could be made for the window";
        public static string SIconToClipboard = "Icons cannot go to the clipboard";
        public static string SChangeIconSize = "The size of an icon is fixed";
        public static string SUnknownClipboardFormat = "The clipboard format is not known";
        public static string SNoCanvasHandle = "The canvas has no device context to draw on";
        public static string SInvalidIcon = "The data is not an icon";
        public static string SOutOfResources = "A system object could not be made";
        public static string SMenuIndexError = "No menu item at that index";
        public static string SMenuReinserted = "The menu item is already in a menu";
        public static string SMenuNotFound = "The item is not in this menu";
        public static string SPrinting = "A print job is already running";
        public static string SNotPrinting = "No print job is running";
        public static string SControlParentSetToSelf = "A control cannot be its own parent";
    }

    /// <summary>Resource strings of the run-time library.</summary>
    [TUnitName("Borland.Vcl.RTLConsts")]
    public sealed class RTLConsts
    {
        public static string SResNotFound = "No resource named %s";
        public static string SInvalidName = "%s cannot be a component name";
        /// <summary>
        /// Used by TComponentHelper.ValidateRename, with the rejected name.
        /// </summary>
        public static string SDuplicateName = "The name %s is already taken";
        /// <summary>
        /// The source class name comes first, then the destination's. TPersistentHelper passes
        /// "nil" for a null source.
        /// </summary>
        public static string SAssignError = "%s cannot be assigned to %s";
        public static string SListIndexError = "Index %d is outside the list";
        public static string SReadError = "The stream ended before the data was read";
        public static string SInvalidProperty = "The property value is not valid";
        public static string SInvalidDate = "%s is not a date";
        /// <summary>
        /// The whole format string is substituted here, not just the bad specifier.
        /// SArgumentMissing below works the same way.
        /// </summary>
        public static string SInvalidFormat = "The format %s does not fit its argument";
        public static string SArgumentMissing = "The format %s has no argument";
        /// <summary>
        /// RaiseLastWin32Error passes the numeric code first and the system's message text second.
        /// It falls back to SUnkOSError when the code is 0.
        /// </summary>
        public static string SOSError = "The system reported error %d: %s";
        public static string SUnkOSError = "A system call failed";
    }

    /// <summary>
    /// Has no members; only its unit name is carried.
    /// </summary>
    [TUnitName("Borland.Vcl.Variants")]
    public sealed class Variants
    {
    }
}
