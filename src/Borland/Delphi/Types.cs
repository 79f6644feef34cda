/*
 * Gives plain value types for a point and for a rectangle given by its edges, plus static helpers
 * that build, test and move them. Rectangles are half-open: Left and Top are inside, Right and
 * Bottom are just outside. Bounds, IsRectEmpty and PtInRect all follow that rule.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Sequential layout keeps X then Y in declared order in memory; TRect uses the same layout for
    /// its four edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TPoint
    {
        public int X;
        public int Y;

        public TPoint(int X, int Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    /// <summary>A rectangle by its edges; Right and Bottom lie just outside it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public TRect(int Left, int Top, int Right, int Bottom)
        {
            this.Left = Left;
            this.Top = Top;
            this.Right = Right;
            this.Bottom = Bottom;
        }

        public TPoint TopLeft
        {
            get { return new TPoint(Left, Top); }
            set { Left = value.X; Top = value.Y; }
        }

        public TPoint BottomRight
        {
            get { return new TPoint(Right, Bottom); }
            set { Right = value.X; Bottom = value.Y; }
        }
    }
}

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Types")]
    public sealed class Types
    {
        public static TPoint Point(int AX, int AY)
        {
            return new TPoint(AX, AY);
        }

        public static TRect Rect(int ALeft, int ATop, int ARight, int ABottom)
        {
            return new TRect(ALeft, ATop, ARight, ABottom);
        }

        /// <summary>The rectangle at ALeft, ATop of the given width and height.</summary>
        public static TRect Bounds(int ALeft, int ATop, int AWidth, int AHeight)
        {
            // Width and height are added to the origin. For example, Bounds(10, 20, 30, 40) gives
            // the edges 10, 20, 40, 60.
            return new TRect(ALeft, ATop, ALeft + AWidth, ATop + AHeight);
        }

        public static bool IsRectEmpty(TRect Rect)
        {
            // Empty when the width or height is zero or negative.
            return Rect.Right <= Rect.Left || Rect.Bottom <= Rect.Top;
        }

        public static bool OffsetRect(ref TRect Rect, int DX, int DY)
        {
            Rect.Left += DX;
            Rect.Right += DX;
            Rect.Top += DY;
            Rect.Bottom += DY;
            // Always returns true; the rectangle is moved in place through the ref parameter.
            return true;
        }

        public static bool PtInRect(TRect Rect, TPoint P)
        {
            // Right and Bottom are exclusive. For Rect(0, 0, 10, 10), the point (9, 9) is inside
            // but (10, 0) is not.
            return P.X >= Rect.Left && P.X < Rect.Right && P.Y >= Rect.Top && P.Y < Rect.Bottom;
        }
    }
}
