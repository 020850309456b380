// Stand-in for a DockPanelSuite theme package (none is served for DockPanelSuite 3.1.1):
// a plain theme with simple GDI+ drawing, written against the library's public API.
// DockPanel.Theme must be set before panels show, and every factory of ThemeBase.Extender
// must be set before a theme can be applied; this class sets them all.
// Use: dockPanel.Theme = new DockPanelTheme.PlainTheme();
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>Plain DockPanelSuite theme: system colours, text tabs, "x" close buttons.</summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            var f = new PlainFactories();
            Extender.DockPaneFactory = f; Extender.FloatWindowFactory = f; Extender.DockWindowFactory = f;
            Extender.DockPaneStripFactory = f; Extender.DockPaneCaptionFactory = f;
            Extender.AutoHideStripFactory = f; Extender.AutoHideWindowFactory = f;
            Extender.DockPaneSplitterControlFactory = f; Extender.WindowSplitterControlFactory = f;
            Extender.DockIndicatorFactory = f; Extender.PaneIndicatorFactory = f; Extender.PanelIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
        }
    }

    /// <summary>All factories in one object; most return the library's own classes or small subclasses.</summary>
    internal sealed class PlainFactories :
        DockPanelExtender.IDockPaneFactory, DockPanelExtender.IFloatWindowFactory,
        DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneStripFactory,
        DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory,
        DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
        DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockIndicatorFactory,
        DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory,
        DockPanelExtender.IDockOutlineFactory
    {
        public DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show)
            => new PlainPane(content, visibleState, show);
        public DockPane CreateDockPane(IDockContent content, FloatWindow floatWindow, bool show)
            => new PlainPane(content, floatWindow, show);
        public DockPane CreateDockPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show)
            => new PlainPane(content, previousPane, alignment, proportion, show);
        public DockPane CreateDockPane(IDockContent content, Rectangle floatWindowBounds, bool show)
            => new PlainPane(content, floatWindowBounds, show);

        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane) => new PlainFloatWindow(dockPanel, pane);
        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) => new PlainFloatWindow(dockPanel, pane, bounds);

        public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) => new PlainDockWindow(dockPanel, dockState);
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new PlainPaneStrip(pane);
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new PlainCaption(pane);
        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new PlainAutoHideStrip(panel);
        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new PlainAutoHideWindow(panel);
        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);
        public SplitterBase CreateSplitterControl(ISplitterHost host) => new PlainSplitter(host);
        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler)
            => new DockPanel.DockDragHandler.DockIndicator(handler);
        /// <summary>
        /// Both indicator factories ignore their theme argument, so the indicators take no images
        /// from the theme; the library's bundled themes pass the theme on to their indicators.
        /// </summary>
        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            => new PlainIndicator(DockStyle.Fill, DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom);
        public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PlainIndicator(style);
        public DockOutlineBase CreateDockOutline() => new PlainOutline();
    }

    // The library's pane, float window and dock window have non-public constructors: expose them.
    internal sealed class PlainPane : DockPane
    {
        public PlainPane(IDockContent c, DockState s, bool show) : base(c, s, show) { }
        public PlainPane(IDockContent c, FloatWindow w, bool show) : base(c, w, show) { }
        public PlainPane(IDockContent c, DockPane p, DockAlignment a, double prop, bool show) : base(c, p, a, prop, show) { }
        public PlainPane(IDockContent c, Rectangle r, bool show) : base(c, r, show) { }
    }

    internal sealed class PlainFloatWindow : FloatWindow
    {
        public PlainFloatWindow(DockPanel d, DockPane p) : base(d, p) { }
        public PlainFloatWindow(DockPanel d, DockPane p, Rectangle r) : base(d, p, r) { }
    }

    internal sealed class PlainDockWindow : DockWindow { public PlainDockWindow(DockPanel d, DockState s) : base(d, s) { } }

    /// <summary>Window an auto-hidden pane slides out in; the base class lays out neither splitter nor pane.</summary>
    internal sealed class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
    {
        public PlainAutoHideWindow(DockPanel panel) : base(panel) { }

        protected override void OnLayout(LayoutEventArgs e)
        {
            DockStyle side;
            switch (DockState)
            {
                case DockState.DockLeftAutoHide: side = DockStyle.Right; break;
                case DockState.DockRightAutoHide: side = DockStyle.Left; break;
                case DockState.DockTopAutoHide: side = DockStyle.Bottom; break;
                default: side = DockStyle.Top; break;
            }
            if (m_splitter.Dock != side) m_splitter.Dock = side;
            if (ActivePane != null) ActivePane.Bounds = DisplayingRectangle;
            base.OnLayout(e);
        }
    }

    /// <summary>Splitter between a side dock window (or auto-hide window) and the rest; drag resizes it.</summary>
    internal sealed class PlainSplitter : SplitterBase
    {
        private readonly ISplitterHost m_host;
        public PlainSplitter(ISplitterHost host) { m_host = host; BackColor = SystemColors.Control; }

        protected override int SplitterSize => m_host.IsDockWindow
            ? m_host.DockPanel.Theme.Measures.SplitterSize : m_host.DockPanel.Theme.Measures.AutoHideSplitterSize;

        protected override void StartDrag()
        {
            if (m_host is ISplitterDragSource source && m_host is Control owner)
                m_host.DockPanel.BeginDrag(source, owner.RectangleToScreen(Bounds));
        }
    }
}
