/*
 * Builds TMenu trees with small helpers, then checks the native menu handles they produce and how
 * shortcuts, commands and popups are dispatched. Menu tests record clicks in a log string, so the
 * order in which parent and child OnClick handlers run can be asserted. Printer tests put all
 * drawing between BeginDoc and EndDoc, because the canvas shares the printer handle and raises
 * EPrinter outside a print job.
 */
using System;
using System.Text;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using Xunit;

public class VclMenuPrinterTests
{
    /// <summary>
    /// The new item is owned by the menu and appended to the given parent; a shortcut of 0 means no
    /// shortcut, and a null click leaves OnClick unset.
    /// </summary>
    static TMenuItem Item(TMenu m, TMenuItem parent, string caption, TShortCut sc = 0, TNotifyEvent click = null)
    {
        var i = new TMenuItem(m);
        i.Caption = caption;
        i.ShortCut = sc;
        if (click != null) i.OnClick += click;
        parent.Add(i);
        return i;
    }

    // Alt is read from bit 29 of the key data, so no keyboard state is needed.
    static bool Key(TMenu m, char key)
    {
        var msg = new TWMKey(new TMessage(Messages.WM_KEYDOWN, key, 0x20000000));
        return m.IsShortCut(ref msg);
    }

    static TShortCut Alt(char key) { return Menus.ShortCut(key, TShiftState.ssAlt); }

    /// <summary>
    /// Reads the caption the native menu shows at a position, including any shortcut text after a
    /// tab; the buffer holds 256 characters.
    /// </summary>
    static string Text(uint menu, int pos)
    {
        var b = new StringBuilder(256);
        Windows.GetMenuString(menu, (uint)pos, b, b.Capacity, (uint)Windows.MF_BYPOSITION);
        return b.ToString();
    }

    [Fact]
    public void Menu_HandlesShortcutsCommandsAndPopups()
    {
        // The form provides the window handle the menu bar is built for and is freed in finally.
        var f = new TForm(Forms.Application);
        try
        {
            var m = new TMenu(f);
            string log = "";
            // File's click logs "file ", so the log shows that a parent's click runs before the
            // shortcut reaches a child.
            var file = Item(m, m.Items, "File", 0, s => log += "file ");
            var open = Item(m, file, "Open", Alt('O'), s => log += "open ");
            Item(m, file, "Save");
            Item(m, m.Items, "Help");
            // Assigning WindowHandle builds the bar: File and Help give two items, and File
            // becomes a popup with Open and Save.
            m.WindowHandle = f.Handle;
            Assert.Equal(2, Windows.GetMenuItemCount(m.Handle));
            Assert.Equal(file.Handle, Windows.GetSubMenu(m.Handle, 0));
            Assert.Equal(2, Windows.GetMenuItemCount(file.Handle));
            Assert.Equal((uint)open.Command, Windows.GetMenuItemID(file.Handle, 0));
            // Alt+O runs File's click and then Open's, giving "file open ".
            Assert.True(Key(m, 'O'));
            Assert.Equal("file open ", log);
            // DispatchCommand runs only Open and DispatchPopup runs only File, so the log grows to
            // "file open open file ".
            Assert.True(m.DispatchCommand(open.Command));
            Assert.True(m.DispatchPopup(file.Handle));
            Assert.Equal("file open open file ", log);
            // The same items are found by command id, by popup handle and by shortcut value.
            Assert.Same(open, m.FindItem(open.Command, TFindItemKind.fkCommand));
            Assert.Same(file, m.FindItem((int)file.Handle, TFindItemKind.fkHandle));
            Assert.Same(open, m.FindItem((int)Alt('O'), TFindItemKind.fkShortCut));
            // A long caption after other items still fits the bar's snapshot.
            Item(m, m.Items, new string('x', 1100));
            // Reassigning WindowHandle rebuilds the bar, now with three items.
            m.WindowHandle = f.Handle;
            Assert.Equal(3, Windows.GetMenuItemCount(m.Handle));
        }
        finally { f.Free(); }
    }

    [Fact]
    public void Menu_DisabledHiddenAndRemovedItems()
    {
        // Without an owner form the menu is freed explicitly in finally.
        var m = new TMenu(null);
        try
        {
            string log = "";
            var file = Item(m, m.Items, "File");
            var open = Item(m, file, "Open", Alt('O'), s => log += "open ");
            var save = Item(m, file, "Save", Alt('S'), s => log += "save ");
            // File's handle is read once and reused, so the checks below show changes landing in
            // that same native popup.
            uint h = file.Handle;
            open.Enabled = false;
            Assert.NotEqual(0u, Windows.GetMenuState(h, open.Command, (uint)Windows.MF_BYCOMMAND) & (uint)Windows.MF_GRAYED);
            // Neither the key nor the command may reach the disabled Open; their results are not
            // checked, only the empty log further down.
            Key(m, 'O');
            m.DispatchCommand(open.Command);
            open.Enabled = true;
            file.Enabled = false;   // a disabled parent blocks its items' shortcuts
            Key(m, 'O');
            Assert.Equal("", log);
            file.Enabled = true;
            // Hiding Open takes it out of the native popup, so Save moves to position 0 and shows
            // its shortcut after a tab.
            open.Visible = false;
            Assert.Equal(1, Windows.GetMenuItemCount(h));
            Assert.Equal("Save\tAlt+S", Text(h, 0));
            // After Remove, Save's command and shortcut are no longer found, and the test frees
            // the detached item itself.
            file.Remove(save);
            Assert.Equal(0, Windows.GetMenuItemCount(h));
            Assert.Null(m.FindItem(save.Command, TFindItemKind.fkCommand));
            Assert.False(m.DispatchCommand(save.Command));
            Assert.False(Key(m, 'S'));
            Assert.Equal("", log);
            save.Free();
        }
        finally { m.Free(); }
    }

    [Fact]
    public void Menu_ShortCutTextAndMovedShortCut()
    {
        // The text puts Shift before Ctrl, and parsing ignores case.
        var sc = Menus.ShortCut('S', TShiftState.ssCtrl | TShiftState.ssShift);
        Assert.Equal("Shift+Ctrl+S", Menus.ShortCutToText(sc));
        Assert.Equal(sc, Menus.TextToShortCut("shift+ctrl+s"));
        Assert.Equal(Menus.ShortCut(0x73, TShiftState.ssAlt), Menus.TextToShortCut("Alt+F4"));
        // A modifier with no key parses to 0.
        Assert.Equal((TShortCut)0, Menus.TextToShortCut("Ctrl+"));
        var m = new TMenu(null);
        try
        {
            string log = "";
            TMenuItem a = null, b = null;
            // The parent's click hands the shortcut on; the item holding it then is run.
            var file = Item(m, m.Items, "File", 0, s => { a.ShortCut = 0; b.ShortCut = Alt('N'); });
            a = Item(m, file, "A", Alt('N'), s => log += "a ");
            b = Item(m, file, "B", 0, s => log += "b ");
            Assert.True(Key(m, 'N'));
            Assert.Equal("b ", log);
            // Opening the popup gives hotkeys and drops the surplus separators.
            Item(m, file, "-"); Item(m, file, "-"); Item(m, file, "C"); Item(m, file, "-");
            // Removing File's handler means opening the popup runs no click.
            file.OnClick -= file.get_OnClick();
            Assert.True(m.DispatchPopup(file.Handle));
            // Of the six items, the second separator in the row and the trailing one are dropped,
            // leaving A, B, a separator and C; the separator's empty text gives "||".
            Assert.Equal(4, Windows.GetMenuItemCount(file.Handle));
            Assert.Equal("&A|&B\tAlt+N||&C", Text(file.Handle, 0) + "|" + Text(file.Handle, 1) + "|" + Text(file.Handle, 2) + "|" + Text(file.Handle, 3));
            Assert.Equal((uint)Windows.MF_SEPARATOR, Windows.GetMenuState(file.Handle, 2, (uint)Windows.MF_BYPOSITION));
        }
        finally { m.Free(); }
    }

    [Fact]
    public void PrinterCanvas_ScalesFontToPrinter()
    {
        // Printers.Printer() supplies the printer; BeginDoc starts the job that gives the canvas
        // its handle.
        TPrinter p = Printers.Printer();
        p.BeginDoc();
        try
        {
            p.Canvas.Font.Size = 10;
            p.Canvas.TextOut(100, 100, "Hallo");
            int dpi = Windows.GetDeviceCaps(p.Handle, Windows.LOGPIXELSY);
            Assert.Equal(p.Handle, p.Canvas.Handle);
            // The height is the negative pixel height for the printer's dpi, e.g. at 600 dpi
            // -MulDiv(10, 600, 72) = -83.
            Assert.Equal(-Windows.MulDiv(10, dpi, 72), p.Canvas.Font.Height);
            Assert.Equal(10, p.Canvas.Font.Size);
            tagLOGFONT lf;
            // The LOGFONT behind the font handle carries the same height, so the font object
            // itself is scaled for the printer.
            Windows.GetObject(p.Canvas.Font.Handle, 0, out lf);
            Assert.Equal(p.Canvas.Font.Height, lf.lfHeight);
        }
        finally { p.EndDoc(); }
    }

    /// <summary>
    /// Passes only when the action throws EPrinter; any other exception propagates, and no
    /// exception fails the test.
    /// </summary>
    static void Raises(Action a)
    {
        try { a(); } catch (EPrinter) { return; }
        Assert.True(false, "EPrinter expected");
    }

    [Fact]
    public void PrinterCanvas_DrawsOnlyWhilePrinting()
    {
        TPrinter p = Printers.Printer();
        // Before BeginDoc, drawing raises.
        Raises(() => p.Canvas.LineTo(10, 10));
        p.BeginDoc();
        try
        {
            var screen = new TFont();
            screen.Size = 12;
            // Assign keeps Size 12 and derives the height again for the printer; -50 equals
            // -MulDiv(12, 300, 72), so this check holds for a 300 dpi printer.
            p.Canvas.Font.Assign(screen);
            p.Canvas.Rectangle(0, 0, 50, 50);
            Assert.Equal(12, p.Canvas.Font.Size);
            Assert.Equal(-50, p.Canvas.Font.Height);
        }
        finally { p.EndDoc(); }
        // EndDoc releases the canvas handle, after which drawing and a second EndDoc both raise.
        Assert.False(p.Canvas.HandleAllocated());
        Raises(() => p.Canvas.TextOut(0, 0, "x"));
        Raises(() => p.EndDoc());
        // A second job gives the canvas a nonzero handle again, equal to the printer's.
        p.BeginDoc();
        try
        {
            p.Canvas.MoveTo(5, 5);
            p.Canvas.LineTo(10, 10);
            Assert.Equal(p.Handle, p.Canvas.Handle);
            Assert.NotEqual(0u, p.Canvas.Handle);
        }
        finally { p.EndDoc(); }
    }
}
