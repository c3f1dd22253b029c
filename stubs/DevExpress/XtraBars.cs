// Stand-in for the DevExpress types that src/ uses, built on System.Windows.Forms; not the real suite.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        private bool enabled = true;
        internal readonly List<ToolStripButton> Buttons = new List<ToolStripButton>();

        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; foreach (ToolStripButton button in Buttons) button.Enabled = value; }
        }

        internal void PerformClick()
        {
            if (enabled && ItemClick != null) ItemClick(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool RotateWhenVertical { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();
    }

    /// <summary>Takes no room: the bars are tool strips docked on the manager's form.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl() { Size = Size.Empty; }
    }

    /// <summary>Puts a tool strip on Form for each bar, docked by its DockStyle, when EndInit runs.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { }

        /// <summary>
        /// In this stub only each link's Caption, Name, Enabled and BeginGroup are used. DockCol,
        /// DockRow and OptionsBar are ignored, and None and Standalone bars are docked at the top,
        /// whereas DevExpress positions and configures bars by these settings.
        /// </summary>
        public void EndInit()
        {
            foreach (Bar bar in Bars)
            {
                var strip = new ToolStrip { Text = bar.Text, GripStyle = ToolStripGripStyle.Hidden };
                strip.Dock = bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right
                    : bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                if (strip.Dock == DockStyle.Left || strip.Dock == DockStyle.Right)
                    strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                {
                    if (link.BeginGroup) strip.Items.Add(new ToolStripSeparator());
                    BarItem item = link.Item;
                    var button = new ToolStripButton(item.Caption) { Enabled = item.Enabled, Name = item.Name };
                    button.Click += (sender, e) => item.PerformClick();
                    item.Buttons.Add(button);
                    strip.Items.Add(button);
                }
                Form.Controls.Add(strip);
            }
        }
    }
}
