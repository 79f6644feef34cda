/*
 * Runs paint, control canvas, docking and frame scrolling rules on live windows. Each test runs
 * inside WithForm, which shows a 400x300 form, runs the body, frees the form and then pumps the
 * messages that remain. Painted counts Paint calls and records the DC and the csCustomPaint and
 * csPaintCopy flags seen during Paint, so tests can tell when and how it was painted. Site is a
 * dock site using the dock manager, and its optional flag vetoes undocking. The scroll tests place
 * a child below a 200x100 frame and check bar position, range and the child's top against each
 * other.
 */
using System;
using System.ComponentModel;
using Borland.Vcl;
using Borland.Vcl.Units;
using Xunit;
using W = Borland.Vcl.Units.Windows;

public class VclPaintDockScrollTests
{
    /// <summary>
    /// The fields are written only inside Paint, so they show the state during the last paint.
    /// </summary>
    class Painted : TCustomControl
    {
        public int Count; public uint Dc; public bool Custom, Copy;
        public Painted(Component o) : base(o) { }
        protected override void Paint()
        {
            // Canvas.Handle read here is the DC that Paint draws on.
            Count++; Dc = Canvas.Handle;
            Custom = (ControlState & TControlState.csCustomPaint) != 0;
            Copy = (ControlState & TControlState.csPaintCopy) != 0;
        }
    }

    class Site : TCustomControl
    {
        public Site(Component o, bool keep = false) : base(o)
        {
            DockSite = true; UseDockManager = true;
            // With keep set, OnUnDock sets allow to false, so no client can be moved off this
            // site.
            if (keep) set_OnUnDock((object s, TControl c, TWinControl t, ref bool allow) => allow = false);
        }
    }

    static void WithForm(Action<TForm> body)
    {
        var form = new TForm(Forms.Application);
        // Show gives the form its window; finally frees it even after a failed assertion.
        try { form.SetBounds(0, 0, 400, 300); form.Show(); body(form); }
        finally { form.Free(); Forms.Application.ProcessMessages(); }
    }

    static T Add<T>(TWinControl parent, T c, int l, int t, int w, int h) where T : TControl
    {
        c.Parent = parent; c.SetBounds(l, t, w, h); return c;
    }

    static Painted Shown(TForm form)
    {
        var p = Add(form, new Painted(form), 10, 10, 50, 40);
        // Pumping messages lets the first paint happen, and Count is then reset so tests count
        // only their own paints.
        Forms.Application.ProcessMessages();
        p.Count = 0;
        return p;
    }

    [Fact]
    public void PaintMessageReachesPaintOnItsCanvas()
    {
        WithForm(form =>
        {
            var p = Shown(form);
            p.Invalidate();
            Forms.Application.ProcessMessages();
            // One Invalidate and one pump give exactly one Paint, with a DC and with csCustomPaint
            // set.
            Assert.Equal(1, p.Count);
            Assert.NotEqual(0u, p.Dc);
            Assert.True(p.Custom);
        });
    }

    [Fact]
    public void PaintRulesValidAreaDcOfMessageAndCanvasRelease()
    {
        WithForm(form =>
        {
            var p = Shown(form);
            W.UpdateWindow(p.Handle);               // nothing invalid: no paint
            Assert.Equal(0, p.Count);
            var r = Types.Rect(0, 0, 5, 5);
            // Only a 5x5 area is invalidated, without erasing.
            W.InvalidateRect(p.Handle, ref r, false);
            W.UpdateWindow(p.Handle);
            // The first UpdateWindow painted and validated the area, so the second finds nothing
            // and Count stays 1.
            W.UpdateWindow(p.Handle);               // validated by the first paint
            Assert.Equal(1, p.Count);
            // The canvas borrowed the paint DC only while Paint ran; csCustomPaint only then.
            Assert.False(p.Canvas.HandleAllocated());
            Assert.Equal((TControlState)0, p.ControlState & TControlState.csCustomPaint);
            // A DC in the message (WM_PRINTCLIENT style) is painted on and leaves the window invalid.
            uint dc = W.CreateCompatibleDC(0);
            // Invalidating first shows that painting on the passed DC leaves the window invalid:
            // the Perform adds one paint and UpdateWindow another, 1 + 1 + 1 = 3.
            p.Invalidate();
            p.Perform(Messages.WM_PAINT, (int)dc, 0);
            Assert.Equal(dc, p.Dc);
            W.UpdateWindow(p.Handle);
            Assert.Equal(3, p.Count);
            W.DeleteDC(dc);
        });
    }

    [Fact]
    public void ControlCanvasTakesWindowDcAndPaintToPaintsControl()
    {
        WithForm(form =>
        {
            var p = Shown(form);
            // Reading Handle gets the window DC without calling Paint, so Count is still 0 before
            // PaintTo.
            var cc = new TControlCanvas(); cc.Control = p;
            Assert.NotEqual(0u, cc.Handle);
            var bmp = new TBitmap(); bmp.Width = 100; bmp.Height = 100;
            // PaintTo into the bitmap at offset 5,5 calls Paint once, with csPaintCopy set during
            // Paint and cleared afterwards.
            p.PaintTo(bmp.Canvas, 5, 5);
            Assert.Equal(1, p.Count);
            Assert.True(p.Copy);
            Assert.Equal((TControlState)0, p.ControlState & TControlState.csPaintCopy);
            cc.Free(); bmp.Free();
        });
    }

    [Fact]
    public void ControlCanvasPoolAndPaintToChildren()
    {
        WithForm(form =>
        {
            var p = Shown(form);
            var all = new TControlCanvas[5];
            // Each canvas reads Handle, so five DCs are asked for in turn.
            for (int i = 0; i < 5; i++) { all[i] = new TControlCanvas(); all[i].Control = p; Assert.NotEqual(0u, all[i].Handle); }
            Assert.False(all[0].HandleAllocated());     // at most four live DCs: the oldest gave its up
            Assert.True(all[1].HandleAllocated());
            all[1].Control = form;                      // another control: the old DC is released
            Assert.False(all[1].HandleAllocated());
            foreach (var c in all) c.Free();
            // PaintTo of the form paints its visible windowed children, not hidden ones.
            var hidden = Add(form, new Painted(form), 70, 10, 20, 20);
            hidden.Visible = false;
            uint dc = W.CreateCompatibleDC(0);
            form.PaintTo(dc, 0, 0);
            W.DeleteDC(dc);
            Assert.Equal(new[] { 1, 0 }, new[] { p.Count, hidden.Count });
        });
    }

    [Fact]
    public void DockSiteTakesLaysOutAndGivesUpControls()
    {
        WithForm(form =>
        {
            var site = Add(form, new Site(form), 0, 0, 200, 100);
            var a = Add(form, new Painted(form), 250, 10, 30, 30);
            var b = Add(form, new Painted(form), 250, 50, 30, 30);
            Assert.True(a.ManualDock(site));
            // Docking b to the right of a splits the 200-wide site: a at 0 and b at 100, each 100
            // wide and 100 high.
            Assert.True(b.ManualDock(site, a, TAlign.alRight));
            Assert.Equal(2, site.DockClientCount);
            // The indexer returns dock clients in docking order.
            Assert.Same(b, site[1]);
            Assert.Same(site, a.Parent);
            Assert.Equal(new[] { 0, 100, 100, 100 }, new[] { a.Left, b.Left, a.Width, a.Height });
            // ManualDock(null) undocks a: b fills the site's 200 width, and a is back to its width
            // of 30.
            Assert.True(a.ManualDock(null));
            Assert.Equal(1, site.DockClientCount);
            Assert.Null(a.HostDockSite);
            Assert.Equal(new[] { 200, 30 }, new[] { b.Width, a.Width });
        });
    }

    [Fact]
    public void DockRulesSplitMoveBetweenSitesAndVeto()
    {
        WithForm(form =>
        {
            var one = Add(form, new Site(form), 0, 0, 200, 100);
            var two = Add(form, new Site(form, true), 0, 150, 200, 100);
            var a = Add(form, new Painted(form), 250, 10, 30, 30);
            var b = Add(form, new Painted(form), 250, 50, 30, 30);
            // With alTop, b takes the top half across the full width, so b.Top is 0 and a.Top is
            // 50.
            a.ManualDock(one); b.ManualDock(one, a, TAlign.alTop);
            Assert.Equal(new[] { 50, 0, 200 }, new[] { a.Top, b.Top, b.Width });
            // Moving b to two leaves a alone on one, filling its full height of 100.
            Assert.True(b.ManualDock(two));
            Assert.Equal(new[] { 1, 1 }, new[] { one.DockClientCount, two.DockClientCount });
            Assert.Equal(new[] { 0, 100 }, new[] { a.Top, a.Height });
            Assert.False(b.ManualDock(one));             // two's OnUnDock refuses
            Assert.Same(two, b.HostDockSite);
            a.Parent = form;                             // taken off its site: undocked
            // a keeps the 200 width it had on the site, and resizing the site no longer reaches
            // it.
            one.Width = 300;
            Assert.Equal(new[] { 0, 200 }, new[] { one.DockClientCount, a.Width });
            Assert.Null(a.HostDockSite);
        });
    }

    [Fact]
    public void FrameScrollsChildByPositionAndMessages()
    {
        WithForm(form =>
        {
            // The child sits at 250 with height 20, so the automatic range is 250 + 20 = 270.
            var f = Add(form, new TFrame(form), 0, 0, 200, 100);
            var c = Add(f, new Painted(form), 10, 250, 20, 20);
            var bar = f.VertScrollBar;
            Assert.Equal(270, bar.get_Range());
            // The position moves the child up by the same amount: 250 - 30 = 220.
            bar.Position = 30;
            Assert.Equal(220, c.Top);
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 1, 0);          // SB_LINEDOWN by Increment (8)
            // 30 + 8 = 38, and the child's top is 250 - 38 = 212.
            Assert.Equal(new[] { 38, 212 }, new[] { bar.Position, c.Top });
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 3, 0);          // SB_PAGEDOWN by the client height
            // A page is 100, the frame's client height: 38 + 100 = 138, and SB_PAGEUP returns to
            // 38.
            Assert.Equal(138, bar.Position);
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 2, 0);          // SB_PAGEUP
            Assert.Equal(38, bar.Position);
        });
    }

    [Fact]
    public void ScrollRulesClampTrackingRangeAndScrollInView()
    {
        WithForm(form =>
        {
            var f = Add(form, new TFrame(form), 0, 0, 200, 100);
            var c = Add(f, new Painted(form), 10, 250, 20, 20);
            var bar = f.VertScrollBar;
            bar.Position = 1000;
            Assert.Equal(170, bar.Position);             // Range - client height
            bar.Position = -5;
            Assert.Equal(0, bar.Position);
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 7, 0);          // SB_BOTTOM
            Assert.Equal(170, bar.Position);
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 6, 0);          // SB_TOP
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 5 | (60 << 16), 0); // SB_THUMBTRACK ignored without Tracking
            Assert.Equal(0, bar.Position);
            W.SendMessage(f.Handle, Messages.WM_VSCROLL, 4 | (60 << 16), 0); // SB_THUMBPOSITION
            // The high word carries 60, so the child moves to 250 - 60 = 190.
            Assert.Equal(new[] { 60, 190 }, new[] { bar.Position, c.Top });
            // ScrollInView scrolls until the child's bottom is in view: 270 - 100 = 170, putting
            // its top at 80.
            f.ScrollInView(c);
            Assert.Equal(new[] { 170, 80 }, new[] { bar.Position, c.Top });
            c.Top = -150;                                // content shrinks to 40: position clamps to 0
            // At position 170, a top of -150 is content position 20, so the range is 20 + 20 = 40;
            // below the client height the position clamps to 0 and the top shows 20.
            Assert.Equal(new[] { 40, 0, 20 }, new[] { bar.get_Range(), bar.Position, c.Top });
            bar.set_Range(500);                          // an explicit range ends AutoScroll
            Assert.False(f.AutoScroll);
            // With AutoScroll off, moving the child beyond the range leaves the range at 500.
            c.Top = 900;
            Assert.Equal(500, bar.get_Range());
        });
    }
}
