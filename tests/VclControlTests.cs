/*
 * Runs VCL controls inside a shown form and checks layout, alignment, tab order, focus moves, key
 * routing and hit testing. Box controls log every key event into the static Log, prefixed with
 * their name, and the form logs what it sees first when KeyPreview is on. Run clears the log,
 * shows a fresh form and frees it afterwards. Key posts to the focused window and pumps the queue,
 * so every handler has run before the next check. All tests share Log, which depends on tests
 * never running in parallel.
 */
using System;
using System.Collections.Generic;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using Xunit;

public class VclControlTests
{
    static readonly List<string> Log = new List<string>();

    /// <summary>
    /// Sets name, bounds, parent and alignment in that order, so Align works on the given bounds,
    /// and TabStop puts the control in the tab order. Each handler logs name, event, key and shift
    /// state, for example "b down 65 ssShift".
    /// </summary>
    class Box : TCustomControl
    {
        public Box(TWinControl p, string n, int l, int t, int w, int h, TAlign a = TAlign.alNone) : base(null)
        {
            Name = n; TabStop = true; SetBounds(l, t, w, h); Parent = p; Align = a;
            set_OnKeyDown((object s, ref ushort k, TShiftState sh) => Log.Add(n + " down " + k + " " + sh));
            set_OnKeyPress((object s, ref char k) => Log.Add(n + " press " + k));
            set_OnKeyUp((object s, ref ushort k, TShiftState sh) => Log.Add(n + " up " + k + " " + sh));
        }
    }

    /// <summary>
    /// A non-windowed child with no handle of its own, so it can only be found through its parent.
    /// </summary>
    class Dot : TControl
    {
        public Dot(TWinControl p) : base(null) { Name = "dot"; SetBounds(5, 5, 10, 10); Parent = p; }
    }

    class Form : TForm
    {
        public Form() : base(Forms.Application, 0)
        {
            SetBounds(0, 0, 300, 200);
            // With KeyPreview the form sees keys first; Q is taken here.
            set_OnKeyDown((object s, ref ushort k, TShiftState sh) => { Log.Add("form down " + k); if (k == 81) k = 0; });
            set_OnKeyPress((object s, ref char k) => { Log.Add("form press " + k); if (k == 'q') k = '\0'; });
        }
        /// <summary>
        /// Gives the tests access to the protected SelectNext.
        /// </summary>
        public void Next(TWinControl c, bool forward, bool tabStop) { SelectNext(c, forward, tabStop); }
    }

    static void Run(Action<Form> body)
    {
        Log.Clear();
        var f = new Form();
        try { f.Show(); body(f); } finally { f.Free(); }
    }

    /// <summary>
    /// Bounds as "left,top,right,bottom" text, so a whole rectangle compares in one assertion.
    /// </summary>
    static string B(TControl c) { var r = c.BoundsRect; return r.Left + "," + r.Top + "," + r.Right + "," + r.Bottom; }

    static void Key(uint msg, int key, int data = 0)
    {
        // Posting instead of sending routes the message through the application's loop, where tab,
        // shortcut and key-preview handling happen; data is the message's lParam.
        Windows.PostMessage(Windows.GetFocus(), msg, key, data);
        Forms.Application.ProcessMessages();
    }

    static string Tabs(TWinControl w)
    {
        // Names are joined in tab order with children after their parent, so in "abcnd" n is the
        // child of c.
        var l = new TList(); w.GetTabOrderList(l);
        var s = ""; for (int i = 0; i < l.Count; i++) s += ((TControl)l[i]).Name;
        return s;
    }

    [Fact]
    public void ControlTreeLayout()
    {
        Run(f =>
        {
            var top = new Box(f, "top", 0, 0, 10, 30, TAlign.alTop);
            var a = new Box(f, "a", 200, 100, 40, 20);
            Assert.True(a.HandleAllocated());
            Assert.True(Windows.IsWindow(a.Handle) != (LongBool)0);
            Assert.Equal(f.Handle, Windows.GetParent(a.Handle));
            Assert.Equal(f.ClientWidth, top.Width);
            a.Hide();
            Assert.True(Windows.IsWindowVisible(a.Handle) == (LongBool)0);
            a.Show();
            Assert.True(Windows.IsWindowVisible(a.Handle) != (LongBool)0);
            // With right and bottom anchors, a keeps its distance to those edges: the form grows
            // by 100 by 50, so a moves from 200,100 to 300,150 at the same 40 by 20 size.
            a.Anchors = TAnchors.akRight | TAnchors.akBottom;
            f.SetBounds(0, 0, 400, 250);
            Assert.Equal("300,150,340,170", B(a));
            Assert.Equal(f.ClientWidth, top.Width);
            new Dot(a);
            // Scaling by 3/2 keeps a's position and makes it 60 by 30; the dot's 5 and 15 become
            // 7.5 and 22.5, stored as 8 and 23.
            a.ScaleBy(3, 2);
            Assert.Equal("300,150,360,180", B(a));
            Assert.Equal("8,8,23,23", B(a.get_Controls(0)));
            Assert.Same(a, f.ControlAtPos(Types.Point(310, 160), false, true, false));
            // The name matches regardless of case.
            Assert.Same(a, f.FindChildControl("A"));
            uint h = a.Handle;
            // Removing the control also destroys its window.
            f.RemoveControl(a);
            Assert.Null(a.Parent);
            Assert.True(Windows.IsWindow(h) == (LongBool)0);
            a.Free();
            // A parented control is made of the class whose factory is passed.
            var made = TWinControl.CreateParentedControl(TCustomControl.CustomControlFactory.Instance, f.Handle);
            Assert.IsType<TCustomControl>(made);
            made.Free();
        });
    }

    [Fact]
    public void FocusAndKeys()
    {
        Run(f =>
        {
            var a = new Box(f, "a", 0, 0, 10, 10);
            var b = new Box(f, "b", 0, 20, 10, 10);
            b.TabOrder = (TTabOrder)0;
            Assert.Equal("ba", Tabs(f));
            a.SetFocus();
            Assert.True(a.Focused());
            f.Next(a, true, true);
            Assert.True(b.Focused());
            Key(Messages.WM_KEYDOWN, 16); Key(Messages.WM_KEYDOWN, 65); Key(Messages.WM_KEYUP, 65); Key(Messages.WM_KEYUP, 16);
            // Shift makes the pressed character upper case, and the release of shift itself
            // reports no shift.
            Assert.Equal(new[] { "b down 16 ssShift", "b down 65 ssShift", "b press A", "b up 65 ssShift", "b up 16 0" }, Log);
        });
    }

    [Fact]
    public void TabAndShortcutsAreTakenBeforeTheControl()
    {
        Run(f =>
        {
            var a = new Box(f, "a", 0, 0, 10, 10);
            var b = new Box(f, "b", 0, 20, 10, 10);
            new Box(f, "c", 0, 40, 10, 10);
            var menu = new TPopupMenu(f) { WindowHandle = f.Handle };
            var item = new TMenuItem(menu) { ShortCut = Menus.ShortCut(72, TShiftState.ssCtrl) };
            item.OnClick += s => Log.Add("menu");
            menu.Items.Add(item);
            a.PopupMenu = menu;
            f.OnShortCut = (ref TWMKey m, ref bool handled) => handled = m.CharCode == 75;
            a.SetFocus();
            // The tab key down is used to move focus and never reaches a; only its release, now
            // arriving at b, is logged.
            Key(Messages.WM_KEYDOWN, 9); Key(Messages.WM_KEYUP, 9);
            Assert.True(b.Focused());
            Key(Messages.WM_KEYDOWN, 16); Key(Messages.WM_KEYDOWN, 9); Key(Messages.WM_KEYUP, 9); Key(Messages.WM_KEYUP, 16);
            Assert.True(a.Focused());
            // Ctrl with key 72 matches the popup menu item, so the menu fires instead of a's key
            // down, and key 75 is claimed by the form's OnShortCut; only the releases reach a.
            Key(Messages.WM_KEYDOWN, 17); Key(Messages.WM_KEYDOWN, 72); Key(Messages.WM_KEYUP, 72); Key(Messages.WM_KEYDOWN, 75); Key(Messages.WM_KEYUP, 75); Key(Messages.WM_KEYUP, 17);
            Assert.Equal(new[] { "b up 9 0", "b down 16 ssShift", "a up 9 ssShift", "a up 16 0",
                "a down 17 ssCtrl", "menu", "a up 72 ssCtrl", "a up 75 ssCtrl", "a up 17 0" }, Log);
        });
    }

    [Fact]
    public void AlignmentOrderAndConstraints()
    {
        Run(f =>
        {
            // Already aligned controls keep their strips; a new one goes inside them.
            var t1 = new Box(f, "t1", 0, 50, 10, 20, TAlign.alTop);
            var t2 = new Box(f, "t2", 0, 10, 10, 30, TAlign.alTop);
            var b1 = new Box(f, "b1", 0, 0, 10, 15, TAlign.alBottom);
            var b2 = new Box(f, "b2", 0, 150, 10, 10, TAlign.alBottom);
            var r1 = new Box(f, "r1", 0, 0, 20, 10, TAlign.alRight);
            var l1 = new Box(f, "l1", 200, 0, 30, 10);
            l1.Constraints.MaxWidth = (TConstraintSize)25;
            l1.Align = TAlign.alLeft;
            var c = new Box(f, "c", 0, 0, 5, 5, TAlign.alClient);
            // The client area is 292 by 173. t1 takes 0..20 and t2 goes below it despite its top
            // of 10; b1 takes the lowest strip 158..173 and b2 sits above it; r1 and the
            // width-capped l1 share the band from 50 to 148, and c fills the rest.
            Assert.Equal("0,0,292,20|0,20,292,50|0,158,292,173|0,148,292,158|272,50,292,148|0,50,25,148|25,50,272,148",
                string.Join("|", new[] { B(t1), B(t2), B(b1), B(b2), B(r1), B(l1), B(c) }));
            b2.Visible = false;
            f.RemoveControl(r1);
            // Without b2 and r1, c grows to the right edge and down to b1.
            Assert.Equal("25,50,292,158", B(c));
            // A constraint set later applies at once.
            c.Constraints.MaxHeight = (TConstraintSize)40;
            Assert.Equal("25,50,292,90", B(c));
            r1.Free();
            // A child anchored left and right keeps its minimum width when its parent shrinks.
            var p = new Box(f, "p", 0, 0, 200, 100);
            var s = new Box(p, "s", 10, 10, 100, 20);
            s.Anchors = TAnchors.akLeft | TAnchors.akRight | TAnchors.akTop;
            s.Constraints.MinWidth = (TConstraintSize)80;
            p.Width = 50;
            // The parent cannot shrink below 180: s keeps its left of 10, its right margin of 90
            // and its minimum width of 80, and 10 + 80 + 90 = 180.
            Assert.Equal("180|10,10,90,30", p.Width + "|" + B(s));
        });
    }

    [Fact]
    public void TabStopsSkipDisabledAndHiddenAndWrap()
    {
        Run(f =>
        {
            var a = new Box(f, "a", 0, 0, 10, 10);
            var b = new Box(f, "b", 0, 0, 10, 10);
            var c = new Box(f, "c", 0, 0, 10, 10);
            new Box(c, "n", 0, 0, 5, 5);
            var d = new Box(f, "d", 0, 0, 10, 10);
            Assert.Equal("abcnd", Tabs(f));
            // An order beyond the count puts b last.
            b.TabOrder = (TTabOrder)99;
            Assert.Equal("acndb", Tabs(f));
            // With the tab-stop check the next control after c is its child n; without the check
            // it is d.
            f.Next(c, true, true);
            Assert.Equal("n", f.ActiveControl.Name);
            f.Next(c, true, false);
            Assert.Same(d, f.ActiveControl);
            c.Visible = false; b.Enabled = false;
            // The hidden c, with its child, and the disabled b are skipped, and the order wraps
            // from d to a going forward and from a to d going back.
            f.Next(d, true, true);
            Assert.Same(a, f.ActiveControl);
            f.Next(a, false, true);
            Assert.Same(d, f.ActiveControl);
            // Hiding the focused control leaves no active control and gives focus to the form
            // itself.
            d.Hide();
            Assert.Null(f.ActiveControl);
            Assert.True(f.Focused());
        });
    }

    [Fact]
    public void HitTestingRules()
    {
        Run(f =>
        {
            var a = new Box(f, "a", 100, 100, 40, 20);
            var dot = new Dot(a);
            // The flags are AllowDisabled, AllowWinControls and AllLevels; 110,110 lies in a, and
            // a windowed control is returned only when AllowWinControls is set.
            Assert.Null(f.ControlAtPos(Types.Point(110, 110), false, false, false));
            // With all levels the search goes into a, where local 10,10 falls on the dot spanning
            // 5..15.
            Assert.Same(dot, f.ControlAtPos(Types.Point(110, 110), false, true, true));
            // Local 20,18 is outside the dot, so a itself is returned.
            Assert.Same(a, f.ControlAtPos(Types.Point(120, 118), false, true, true));
            dot.Enabled = false;
            Assert.Null(a.ControlAtPos(Types.Point(8, 8), false, false, false));
            Assert.Same(dot, a.ControlAtPos(Types.Point(8, 8), true, false, false));
            // FindChildControl does not return the non-windowed dot.
            Assert.Null(f.FindChildControl("dot"));
        });
    }

    [Fact]
    public void KeyPreviewAndAltState()
    {
        Run(f =>
        {
            new Box(f, "a", 0, 0, 10, 10).SetFocus();
            // Bit 29 of the key data marks the key as pressed with Alt, which is reported as
            // ssAlt; the pressed character stays lower case.
            Key(Messages.WM_KEYDOWN, 66, 1 << 29); Key(Messages.WM_KEYUP, 66, 1 << 29);
            f.KeyPreview = true;
            // With KeyPreview the form zeroes Q in both handlers, so a logs neither its down nor
            // its press but still gets the release; R passes through the form to a.
            Key(Messages.WM_KEYDOWN, 81); Key(Messages.WM_KEYUP, 81);
            Key(Messages.WM_KEYDOWN, 82);
            Assert.Equal(new[] { "a down 66 ssAlt", "a press b", "a up 66 ssAlt", "form down 81", "form press q", "a up 81 0",
                "form down 82", "a down 82 0", "form press r", "a press r" }, Log);
        });
    }
}
