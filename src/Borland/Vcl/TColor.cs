/*
 * Lists colour constants. Plain colours hold red in the low byte, then green, then blue. System
 * colours count up from 0xFF000000, which is negative as an int.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// A colour: 0x00BBGGRR for a plain RGB value, or 0xFF000000 | index for a system colour
    /// (an index for GetSysColor). ColorToRGB turns system colours into RGB values.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public enum TColor : int
    {
        /// <summary>
        /// clScrollBar is index 0 (0xFF000000). clWindow, -16777211, is 0xFF000005, so index 5.
        /// </summary>
        clScrollBar = -16777216,
        clBackground = -16777215,
        clActiveCaption = -16777214,
        clInactiveCaption = -16777213,
        clMenu = -16777212,
        clWindow = -16777211,
        clWindowFrame = -16777210,
        clMenuText = -16777209,
        clWindowText = -16777208,
        clCaptionText = -16777207,
        clActiveBorder = -16777206,
        clInactiveBorder = -16777205,
        clAppWorkSpace = -16777204,
        clHighlight = -16777203,
        clHighlightText = -16777202,
        clBtnFace = -16777201,
        clBtnShadow = -16777200,
        clGrayText = -16777199,
        clBtnText = -16777198,
        clInactiveCaptionText = -16777197,
        clBtnHighlight = -16777196,
        cl3DDkShadow = -16777195,
        cl3DLight = -16777194,
        clInfoText = -16777193,
        clInfoBk = -16777192,
        /// <summary>
        /// Blue sits in the high byte, so clRed is 0x0000FF and clBlue is 0xFF0000.
        /// </summary>
        clBlack = 0x000000,
        clMaroon = 0x000080,
        clGreen = 0x008000,
        clOlive = 0x008080,
        clNavy = 0x800000,
        clPurple = 0x800080,
        clTeal = 0x808000,
        clGray = 0x808080,
        clSilver = 0xC0C0C0,
        clRed = 0x0000FF,
        clLime = 0x00FF00,
        clYellow = 0x00FFFF,
        clBlue = 0xFF0000,
        clFuchsia = 0xFF00FF,
        clAqua = 0xFFFF00,
        clWhite = 0xFFFFFF,
        /// <summary>
        /// Neither this nor clDefault is negative, and both lie above 0xFFFFFF, so they are neither
        /// RGB values nor system colours.
        /// </summary>
        clNone = 0x1FFFFFFF,
        clDefault = 0x20000000
    }
}
