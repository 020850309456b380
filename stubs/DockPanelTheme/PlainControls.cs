// Stand-in for a DockPanelSuite theme package: the plain drawn parts of PlainTheme (tab strips,
// pane caption, auto-hide strip, drop indicators, dock outline), system colours only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    internal static class Plain
    {
        internal const ControlStyles Paint = ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw | ControlStyles.UserPaint;
        internal const TextFormatFlags Text = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
            | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

        internal static bool CanClose(IDockContent c)
            => c != null && c.DockHandler.CloseButton && c.DockHandler.CloseButtonVisible;

        /// <summary>A drop-target square: frame, and the part the content would take (dock side or all) filled.</summary>
        internal static void DrawTarget(Graphics g, Rectangle r, DockStyle dock, bool hot)
        {
            g.FillRectangle(hot ? SystemBrushes.Highlight : SystemBrushes.Window, r);
            g.DrawRectangle(SystemPens.ControlDarkDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            var inner = Rectangle.Inflate(r, -6, -6);
            g.DrawRectangle(SystemPens.ControlDark, inner);
            g.FillRectangle(hot ? SystemBrushes.Window : SystemBrushes.Highlight, Part(inner, dock, 3));
        }

        /// <summary>The part of r that a window docked to side d would take (1/div of it).</summary>
        internal static Rectangle Part(Rectangle r, DockStyle d, int div)
        {
            int w = r.Width / div, h = r.Height / div;
            return d == DockStyle.Left ? new Rectangle(r.X, r.Y, w, r.Height) : d == DockStyle.Right ? new Rectangle(r.Right - w, r.Y, w, r.Height)
                : d == DockStyle.Top ? new Rectangle(r.X, r.Y, r.Width, h) : d == DockStyle.Bottom ? new Rectangle(r.X, r.Bottom - h, r.Width, h)
                : d == DockStyle.Fill ? r : Rectangle.Empty;
        }
    }

    /// <summary>Small flat button drawing an "x" (close) or a pin (auto-hide on/off).</summary>
    internal sealed class PlainButton : Control
    {
        private readonly bool m_pin;
        private bool m_hot;

        public PlainButton(bool pin, EventHandler click)
        {
            m_pin = pin;
            SetStyle(Plain.Paint, true);
            SetStyle(ControlStyles.Selectable, false);
            Size = new Size(16, 16);
            Click += click;
        }

        protected override void OnMouseEnter(EventArgs e) { m_hot = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { m_hot = false; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            using (var pen = new Pen(ForeColor, m_pin ? 1 : 2))
            {
                if (m_hot) g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                if (m_pin) { g.DrawRectangle(pen, 5, 3, 5, 6); g.DrawLine(pen, 3, 9, 12, 9); g.DrawLine(pen, 8, 9, 8, 13); }
                else { g.DrawLine(pen, 4, 4, 11, 11); g.DrawLine(pen, 11, 4, 4, 11); }
            }
        }
    }

    /// <summary>Tab strip of a pane: document tabs on top, tool window tabs below (shown from two tabs on).</summary>
    internal sealed class PlainPaneStrip : DockPaneStripBase
    {
        private readonly PlainButton m_close;

        public PlainPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(Plain.Paint, true);
            BackColor = SystemColors.Control;
            m_close = new PlainButton(false, (s, e) => DockPane.CloseActiveContent()) { Visible = false };
            Controls.Add(m_close);
        }

        private bool IsDocument => Appearance == DockPane.AppearanceStyle.Document;
        protected override int MeasureHeight() => IsDocument || Tabs.Count > 1 ? Font.Height + 10 : 0;
        protected override void EnsureTabVisible(IDockContent content) => Invalidate();
        protected override void OnRefreshChanges() { UpdateClose(); Invalidate(); }

        private void UpdateClose()
        {
            bool show = IsDocument && Plain.CanClose(DockPane.ActiveContent);
            if (m_close.Visible != show) m_close.Visible = show;
        }

        // Buttons are placed on layout and again on paint: under Mono a resize does not always lay out.
        private void PlaceButton() => m_close.Location = new Point(ClientSize.Width - m_close.Width - 4, (ClientSize.Height - m_close.Height) / 2 + 1);
        protected override void OnLayout(LayoutEventArgs e) { PlaceButton(); base.OnLayout(e); }

        private static string TextOf(Tab tab) => tab.Content.DockHandler.TabText ?? "";

        /// <summary>Tab rectangles: natural width, all squeezed evenly when they do not fit.</summary>
        private Rectangle TabRect(int index)
        {
            int avail = ClientSize.Width - 4 - (m_close.Visible ? m_close.Width + 8 : 0), total = 0;
            var widths = new int[Tabs.Count];
            for (int i = 0; i < widths.Length; i++) total += widths[i] = TextRenderer.MeasureText(TextOf(Tabs[i]), Font).Width + 16;
            int x = 2;
            for (int i = 0; i < widths.Length; i++)
            {
                int w = total > avail ? Math.Max(12, avail / widths.Length) : widths[i];
                if (i == index) return IsDocument ? new Rectangle(x, 3, w, Height - 3) : new Rectangle(x, 0, w, Height - 3);
                x += w;
            }
            return Rectangle.Empty;
        }

        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
                if (TabRect(i).Contains(point)) return i;
            return -1;
        }

        protected override Rectangle GetTabBounds(Tab tab) => TabRect(Tabs.IndexOf(tab));

        public override GraphicsPath GetOutline(int index)
        {
            var path = new GraphicsPath();
            path.AddRectangle(RectangleToScreen(TabRect(index)));
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return path;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateClose();
            PlaceButton();
            var g = e.Graphics;
            g.Clear(BackColor);
            int edge = IsDocument ? Height - 1 : 0;
            g.DrawLine(SystemPens.ControlDark, 0, edge, Width, edge);
            for (int i = 0; i < Tabs.Count; i++)
            {
                var r = TabRect(i);
                bool active = Tabs[i].Content == DockPane.ActiveContent;
                if (active) g.FillRectangle(SystemBrushes.Window, r);
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - (IsDocument ? 0 : 1));
                if (active && DockPane.IsActivated)
                    g.FillRectangle(SystemBrushes.Highlight, r.X, IsDocument ? r.Y : r.Bottom - 2, r.Width, 2);
                TextRenderer.DrawText(g, TextOf(Tabs[i]), Font, r, SystemColors.ControlText, Plain.Text);
            }
        }
    }

    /// <summary>Caption of a tool window pane: title, auto-hide pin and close button.</summary>
    internal sealed class PlainCaption : DockPaneCaptionBase
    {
        private readonly PlainButton m_close, m_pin;

        public PlainCaption(DockPane pane) : base(pane)
        {
            SetStyle(Plain.Paint, true);
            m_close = new PlainButton(false, (s, e) => DockPane.CloseActiveContent());
            m_pin = new PlainButton(true, (s, e) => DockPane.SetDockState(DockHelper.ToggleAutoHideState(DockPane.DockState)));
            Controls.Add(m_close);
            Controls.Add(m_pin);
        }

        protected override int MeasureHeight() => Font.Height + 8;
        protected override void OnRefreshChanges() { UpdateButtons(); Invalidate(); }

        private void UpdateButtons()
        {
            var toggled = DockHelper.ToggleAutoHideState(DockPane.DockState);
            bool close = Plain.CanClose(DockPane.ActiveContent), pin = toggled != DockPane.DockState && DockPane.IsDockStateValid(toggled);
            if (m_close.Visible != close) m_close.Visible = close;
            if (m_pin.Visible != pin) m_pin.Visible = pin;
            BackColor = DockPane.IsActivated ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
            ForeColor = DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
        }

        private void PlaceButtons()
        {
            int x = ClientSize.Width - 2, y = (ClientSize.Height - m_close.Height) / 2;
            foreach (var b in new[] { m_close, m_pin })
                if (b.Visible) { x -= b.Width + 2; b.Location = new Point(x, y); }
        }

        protected override void OnLayout(LayoutEventArgs e) { PlaceButtons(); base.OnLayout(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateButtons();
            PlaceButtons();
            e.Graphics.Clear(BackColor);
            int buttons = (m_close.Visible ? 18 : 0) + (m_pin.Visible ? 18 : 0);
            var r = new Rectangle(4, 0, Math.Max(0, ClientSize.Width - 8 - buttons), ClientSize.Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText ?? "", Font, r, ForeColor,
                Plain.Text & ~TextFormatFlags.HorizontalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>Tabs of auto-hidden panes along the four edges of the dock panel.</summary>
    internal sealed class PlainAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] States =
            { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

        public PlainAutoHideStrip(DockPanel panel) : base(panel)
        {
            SetStyle(Plain.Paint, true);
            BackColor = SystemColors.Control;
        }

        protected override int MeasureHeight() => Font.Height + 8;

        // This control spans the whole dock panel and relies on its Region to show only the edge
        // strips. Mono ignores regions of child controls, so the strip would hide the side dock
        // windows: keep it behind all other children (the dock panel leaves the edges free for it).
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null) Parent.ControlAdded += (s, a) => KeepBehind();
            KeepBehind();
        }

        private void KeepBehind()
        {
            if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1) SendToBack();
        }

        private IEnumerable<KeyValuePair<Tab, Rectangle>> TabRects()
        {
            foreach (var state in States)
            {
                var strip = GetTabStripRectangle(state);
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                int pos = vertical ? strip.Top : strip.Left;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        int len = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 16;
                        yield return new KeyValuePair<Tab, Rectangle>(tab, vertical
                            ? new Rectangle(strip.X, pos, strip.Width, len) : new Rectangle(pos, strip.Y, len, strip.Height));
                        pos += len;
                    }
                    pos += 8;
                }
            }
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (var t in TabRects())
                if (t.Value.Contains(point)) return t.Key.Content;
            return null;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            foreach (var t in TabRects())
                if (t.Key == tab) return t.Value;
            return Rectangle.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            KeepBehind();
            var g = e.Graphics;
            g.Clear(BackColor);
            foreach (var t in TabRects())
            {
                var r = t.Value;
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                string text = t.Key.Content.DockHandler.TabText ?? "";
                if (r.Height > r.Width)
                {
                    // left and right edges: text turned by 90 degrees, reading downwards
                    var saved = g.Save();
                    g.TranslateTransform(r.Right, r.Top);
                    g.RotateTransform(90);
                    using (var f = new StringFormat(StringFormatFlags.NoWrap)
                           { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString(text, Font, SystemBrushes.ControlText, new RectangleF(0, 0, r.Height, r.Width), f);
                    g.Restore(saved);
                }
                else TextRenderer.DrawText(g, text, Font, r, SystemColors.ControlText, Plain.Text);
            }
        }
    }

    // Drag docking: DockPanelSuite turns end-user docking off under Mono (DockPanel.AllowEndUserDocking),
    // so the parts below are only used under .NET Framework; they are kept plain and small.

    /// <summary>Drop targets shown while a pane is dragged: one square at a panel edge, or a cross of five over a pane.</summary>
    internal sealed class PlainIndicator : Control, DockPanel.IPanelIndicator, DockPanel.IPaneIndicator
    {
        private const int Cell = 30;
        private readonly DockStyle[] m_docks;
        private DockStyle m_status = DockStyle.None;

        public PlainIndicator(params DockStyle[] docks)
        {
            m_docks = docks;
            SetStyle(Plain.Paint, true);
            Size = docks.Length == 1 ? new Size(Cell, Cell) : new Size(3 * Cell, 3 * Cell);
            Region = new Region(DisplayingGraphicsPath);
        }

        private Rectangle CellOf(DockStyle d)
        {
            if (m_docks.Length == 1) return new Rectangle(0, 0, Cell, Cell);
            int x = d == DockStyle.Left ? 0 : d == DockStyle.Right ? 2 : 1, y = d == DockStyle.Top ? 0 : d == DockStyle.Bottom ? 2 : 1;
            return new Rectangle(x * Cell, y * Cell, Cell, Cell);
        }

        public GraphicsPath DisplayingGraphicsPath
        {
            get { var path = new GraphicsPath(); foreach (var d in m_docks) path.AddRectangle(CellOf(d)); return path; }
        }

        public DockStyle Status { get => m_status; set { if (m_status != value) { m_status = value; Invalidate(); } } }

        public DockStyle HitTest(Point pt)
        {
            foreach (var d in m_docks)
                if (Visible && CellOf(d).Contains(PointToClient(pt))) return d;
            return DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (var d in m_docks) Plain.DrawTarget(e.Graphics, CellOf(d), d, m_status == d);
        }
    }

    /// <summary>Frame (a borderless form cut to a 4 pixel ring) showing where a dragged pane would go.</summary>
    internal sealed class PlainOutline : DockOutlineBase
    {
        private OutlineForm m_frame;

        protected override void OnShow()
        {
            Rectangle r = DockTo is DockPane pane ? Plain.Part(pane.RectangleToScreen(pane.ClientRectangle), Dock, 2)
                : DockTo is DockPanel panel ? Plain.Part(panel.RectangleToScreen(FlagFullEdge ? panel.DockArea : panel.DocumentWindowBounds), Dock, Dock == DockStyle.Fill ? 1 : 3)
                : FloatWindowBounds;
            if (r.Width < 8 || r.Height < 8) { OnClose(); return; }
            if (m_frame == null) m_frame = new OutlineForm();
            m_frame.Bounds = r;
            var ring = new Region(new Rectangle(0, 0, r.Width, r.Height));
            ring.Exclude(new Rectangle(4, 4, r.Width - 8, r.Height - 8));
            m_frame.Region = ring;
            if (!m_frame.Visible) m_frame.Show();
        }

        protected override void OnClose() { m_frame?.Dispose(); m_frame = null; }

        private sealed class OutlineForm : Form
        {
            public OutlineForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                BackColor = SystemColors.Highlight;
            }

            protected override bool ShowWithoutActivation => true;
        }
    }
}
