// Stand-in for DevExpress.XtraBars and DevExpress.XtraBars.Ribbon (bar items, sub menus, the ribbon
// with its pages and groups, the ribbon status bar). The ribbon lays its pages out as plain WinForms
// buttons: a page-header strip, then each group of the selected page with its visible items; a
// click raises the item's ItemClick; a sub item opens a menu of its visible links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        public LinearGradientMode GradientMode { get; set; }
        public Image Image { get; set; }
    }

    /// <summary>Appearances of an item in its states.</summary>
    public partial class StateAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
    }
}

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public enum BarItemLinkAlignment { Default, Left, Right }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    /// <summary>A command of a bar or ribbon; the controls that show it follow its Changed event.</summary>
    public partial class BarItem : Component
    {
        private string caption = "", hint;
        private bool enabled = true;
        private BarItemVisibility visibility = BarItemVisibility.Always;
        private Image glyph, largeGlyph;

        public event ItemClickEventHandler ItemClick;
        internal event EventHandler Changed;

        public int Id { get; set; }
        public string Name { get; set; }
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public StateAppearances ItemAppearance { get; } = new StateAppearances();
        public StateAppearances ItemInMenuAppearance { get; } = new StateAppearances();

        public string Caption { get { return caption; } set { caption = value ?? ""; OnChanged(); } }
        public string Hint { get { return hint; } set { hint = value; OnChanged(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; OnChanged(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; OnChanged(); } }
        public Image LargeGlyph { get { return largeGlyph; } set { largeGlyph = value; OnChanged(); } }

        internal bool IsVisible
        {
            get { return visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime; }
        }

        /// <summary>Raises ItemClick as a click on the item does.</summary>
        public virtual void PerformClick()
        {
            PerformClick(null);
        }

        internal virtual void PerformClick(BarItemLink link)
        {
            if (enabled && ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, link));
            }
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return caption;
        }
    }

    public partial class BarButtonItem : BarItem
    {
    }

    public partial class BarStaticItem : BarItem
    {
        /// <summary>
        /// TextAlignment is kept but the status bar's label ignores it, unlike DevExpress, which
        /// aligns the caption by it.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }
    }

    public partial class BarButtonGroup : BarItem
    {
    }

    public partial class BarDockingMenuItem : BarItem
    {
    }

    public partial class BarSubItemMenuAppearance
    {
        public StateAppearances AppearanceMenu { get; } = new StateAppearances();
        public AppearanceObject MenuBar { get; } = new AppearanceObject();
        public AppearanceObject MenuCaption { get; } = new AppearanceObject();
        public AppearanceObject SideStrip { get; } = new AppearanceObject();
        public AppearanceObject SideStripNonRecent { get; } = new AppearanceObject();
    }

    /// <summary>An item that opens a menu of its links.</summary>
    public partial class BarSubItem : BarItem
    {
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarSubItemMenuAppearance MenuAppearance { get; } = new BarSubItemMenuAppearance();

        /// <summary>Builds the drop-down of the visible links (sub items nest).</summary>
        public ContextMenuStrip CreateMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            if (MenuAppearance.AppearanceMenu.Normal.Options.UseBackColor)
            {
                menu.BackColor = MenuAppearance.AppearanceMenu.Normal.BackColor;
            }
            FillMenu(menu.Items);
            return menu;
        }

        private void FillMenu(ToolStripItemCollection items)
        {
            foreach (LinkPersistInfo info in LinksPersistInfo)
            {
                BarItem item = info.Item;
                if (item == null || !item.IsVisible)
                {
                    continue;
                }
                // The BeginGroup of each link is ignored, so these menus show no separators,
                // unlike DevExpress, which draws a separator line above a link that begins a
                // group.
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption, item.Glyph);
                menuItem.Name = item.Name;
                menuItem.Enabled = item.Enabled;
                menuItem.ToolTipText = item.Hint;
                BarSubItem sub = item as BarSubItem;
                if (sub != null)
                {
                    sub.FillMenu(menuItem.DropDownItems);
                }
                else
                {
                    // A menu click passes no link, so ItemClickEventArgs.Link is null in handlers
                    // here, unlike DevExpress, where it gives the clicked link.
                    menuItem.Click += (s, e) => item.PerformClick();
                }
                items.Add(menuItem);
            }
        }
    }

    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
    }

    public partial class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links) Add(link);
        }
    }

    public partial class BarItemLink
    {
        public BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
    }

    public partial class BarItemLinkCollection : Collection<BarItemLink>
    {
        public BarItemLink Add(BarItem item)
        {
            return Add(item, false);
        }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, beginGroup);
            Add(link);
            return link;
        }
    }

    public partial class BarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items) Add(item);
        }
    }

    public partial class BarAndDockingController : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class DefaultBarAndDockingController : Component
    {
        public DefaultBarAndDockingController() { }

        public DefaultBarAndDockingController(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Settings made on Controller reach no bar or ribbon here, unlike DevExpress, where the
        /// default controller sets the look of the application's bars.
        /// </summary>
        public BarAndDockingController Controller { get; } = new BarAndDockingController();
    }

    /// <summary>The WinForms control that shows one bar item and raises its ItemClick.</summary>
    internal class BarItemButton : Button
    {
        private readonly BarItemLink link;
        private readonly bool large;
        private readonly ToolTip toolTip = new ToolTip();

        public BarItemButton(BarItemLink link, bool large)
        {
            this.link = link;
            this.large = large;
            Name = link.Item.Name;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackColor = Color.Transparent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = new Padding(2);
            Padding = new Padding(4, 2, 4, 2);
            ForeColor = SystemColors.ControlText;
            TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            TextAlign = large ? ContentAlignment.BottomCenter : ContentAlignment.MiddleCenter;
            MinimumSize = large ? new Size(56, 72) : new Size(0, 22);
            Cursor = Cursors.Hand;
            link.Item.Changed += Item_Changed;
            ShowItem();
        }

        public BarItem Item { get { return link.Item; } }

        private void Item_Changed(object sender, EventArgs e)
        {
            ShowOnUiThread(this, ShowItem);
        }

        /// <summary>Runs show on the control's thread; items may change from any thread.</summary>
        internal static void ShowOnUiThread(Control control, MethodInvoker show)
        {
            if (control.IsDisposed) return;
            if (!control.IsHandleCreated)
            {
                show();
                return;
            }
            try
            {
                if (control.InvokeRequired) control.BeginInvoke(show);
                else show();
            }
            catch (InvalidOperationException)
            {
                // the window went away meanwhile
            }
        }

        private void ShowItem()
        {
            if (IsDisposed) return;
            BarItem item = link.Item;
            Text = item.Caption.Replace("&", "&&");
            Enabled = item.Enabled;
            Visible = item.IsVisible;
            Image glyph = large ? (item.LargeGlyph ?? item.Glyph) : (item.Glyph ?? item.LargeGlyph);
            int side = large ? 32 : 16;
            Image = glyph == null ? null : new Bitmap(glyph, side, side);
            // Only the font of the Normal appearance is taken; its colours and the Hovered and
            // Pressed appearances are not shown, unlike DevExpress, which paints an item with the
            // appearance of its current state.
            AppearanceObject normal = item.ItemAppearance.Normal;
            if (normal.Options.UseFont && normal.Font != null) Font = normal.Font;
            toolTip.SetToolTip(this, item.Hint);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            BarSubItem sub = link.Item as BarSubItem;
            if (sub != null)
            {
                sub.CreateMenu().Show(this, new Point(0, Height));
            }
            else
            {
                link.Item.PerformClick(link);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                link.Item.Changed -= Item_Changed;
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A static item: a label that follows the item's caption.</summary>
    internal class BarItemLabel : Label
    {
        private readonly BarItem item;

        public BarItemLabel(BarItem item)
        {
            this.item = item;
            Name = item.Name;
            AutoSize = true;
            ForeColor = SystemColors.ControlText;
            Margin = new Padding(6, 4, 6, 0);
            item.Changed += Item_Changed;
            ShowItem();
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            BarItemButton.ShowOnUiThread(this, ShowItem);
        }

        private void ShowItem()
        {
            Text = item.Caption;
            Visible = item.IsVisible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) item.Changed -= Item_Changed;
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, TabletOffice }

    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }

    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public partial class RibbonPageGroup : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool ShowCaptionButton { get; set; }
        public bool Visible { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public partial class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (RibbonPageGroup group in groups) Add(group);
        }
    }

    public partial class RibbonPage : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
    }

    public partial class RibbonPageCollection : Collection<RibbonPage>
    {
        public void AddRange(RibbonPage[] pages)
        {
            foreach (RibbonPage page in pages) Add(page);
        }
    }

    public partial class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items) Add(item);
        }
    }

    /// <summary>
    /// The ribbon: page headers on top, the groups of the selected page below, each group a row
    /// of large buttons over its caption. It lays itself out again when EndInit runs or a page is
    /// selected.
    /// </summary>
    public partial class RibbonControl : Control, ISupportInitialize
    {
        private readonly FlowLayoutPanel headers = new FlowLayoutPanel();
        private readonly FlowLayoutPanel groups = new FlowLayoutPanel();
        private RibbonPage selectedPage;
        private int initCount;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 118;
            headers.Dock = DockStyle.Top;
            headers.Height = 24;
            headers.WrapContents = false;
            groups.Dock = DockStyle.Fill;
            groups.WrapContents = false;
            Controls.Add(groups);
            Controls.Add(headers);
        }

        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public BarItems Items { get; } = new BarItems();
        public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public int MaxItemId { get; set; }
        /// <summary>
        /// RibbonStyle, the application and expand-collapse buttons and the quick access toolbar
        /// location are kept but change nothing drawn, unlike DevExpress, which paints the ribbon
        /// according to them.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public RibbonStatusBar StatusBar { get; set; }

        public RibbonPage SelectedPage
        {
            get { return selectedPage ?? (Pages.Count > 0 ? Pages[0] : null); }
            set { selectedPage = value; LayoutRibbon(); }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (--initCount <= 0)
            {
                initCount = 0;
                LayoutRibbon();
            }
        }

        /// <summary>Builds the header strip and the groups of the selected page.</summary>
        public void LayoutRibbon()
        {
            // Pages, groups and links added, removed or hidden after layout stay as they were
            // until this runs again (EndInit or a SelectedPage set), unlike DevExpress, whose
            // ribbon follows such changes; changes to an item itself still reach its button
            // through Changed.
            if (initCount > 0) return;
            SuspendLayout();
            DisposeChildren(headers);
            DisposeChildren(groups);
            headers.BackColor = BackColor;
            groups.BackColor = BackColor;
            // ShowOnMultiplePages shows the header strip even when there is a single page here,
            // unlike DevExpress, which hides the headers in that mode while only one page is
            // shown.
            headers.Visible = ShowPageHeadersMode != ShowPageHeadersMode.Hide;
            foreach (RibbonPage page in Pages)
            {
                if (!page.Visible) continue;
                RibbonPage target = page;
                Button header = new Button
                {
                    Text = page.Text ?? page.Name,
                    Name = page.Name,
                    FlatStyle = FlatStyle.Flat,
                    AutoSize = true,
                    Height = 22,
                    Margin = new Padding(2, 1, 0, 0),
                    BackColor = page == SelectedPage ? Color.White : BackColor,
                    ForeColor = SystemColors.ControlText,
                };
                header.FlatAppearance.BorderSize = page == SelectedPage ? 1 : 0;
                header.Click += (s, e) => SelectedPage = target;
                headers.Controls.Add(header);
            }
            RibbonPage shown = SelectedPage;
            if (shown != null)
            {
                foreach (RibbonPageGroup group in shown.Groups)
                {
                    if (group.Visible) groups.Controls.Add(CreateGroupPanel(group));
                }
            }
            ResumeLayout(true);
        }

        private Control CreateGroupPanel(RibbonPageGroup group)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel
            {
                Name = group.Name,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                Margin = new Padding(2, 2, 6, 2),
                BorderStyle = BorderStyle.FixedSingle,
            };
            FlowLayoutPanel row = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false,
                Margin = Padding.Empty,
            };
            foreach (BarItemLink link in group.ItemLinks)
            {
                // Every link shows as a large button with its text under the glyph, unlike
                // DevExpress, which can also show ribbon links small, with or without text.
                BarItemButton button = new BarItemButton(link, true);
                // A link that begins a group gets a wider left margin instead of the separator
                // line DevExpress draws before it.
                if (link.BeginGroup && row.Controls.Count > 0)
                {
                    button.Margin = new Padding(12, 2, 2, 2);
                }
                row.Controls.Add(button);
            }
            panel.Controls.Add(row);
            if (!string.IsNullOrEmpty(group.Text))
            {
                panel.Controls.Add(new Label { Text = group.Text, AutoSize = true, ForeColor = SystemColors.ControlText, Anchor = AnchorStyles.None });
            }
            return panel;
        }

        internal static void DisposeChildren(Control parent)
        {
            while (parent.Controls.Count > 0)
            {
                Control child = parent.Controls[0];
                parent.Controls.RemoveAt(0);
                child.Dispose();
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            headers.BackColor = BackColor;
            groups.BackColor = BackColor;
        }
    }

    /// <summary>The status bar under a ribbon: its links left to right, right-aligned ones at the right.</summary>
    public partial class RibbonStatusBar : Control
    {
        private readonly FlowLayoutPanel left = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        private readonly FlowLayoutPanel right = new FlowLayoutPanel { Dock = DockStyle.Right, WrapContents = false, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        private RibbonControl ribbon;

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 26;
            Controls.Add(left);
            Controls.Add(right);
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        /// <summary>
        /// ShowSizeGrip is kept but no grip is drawn, unlike DevExpress, which draws one at the
        /// bar's right end when it is true.
        /// </summary>
        public bool ShowSizeGrip { get; set; }

        public RibbonControl Ribbon
        {
            get { return ribbon; }
            set { ribbon = value; }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            LayoutLinks();
        }

        /// <summary>Shows each visible link: static items as labels, the others as buttons.</summary>
        public void LayoutLinks()
        {
            // Links added after the control is created appear only when this is called again,
            // unlike DevExpress, whose status bar follows changes to its links.
            RibbonControl.DisposeChildren(left);
            RibbonControl.DisposeChildren(right);
            foreach (BarItemLink link in ItemLinks)
            {
                Control control = link.Item is BarStaticItem ? (Control)new BarItemLabel(link.Item) : new BarItemButton(link, false);
                (link.Item.Alignment == BarItemLinkAlignment.Right ? right : left).Controls.Add(control);
            }
        }
    }
}
