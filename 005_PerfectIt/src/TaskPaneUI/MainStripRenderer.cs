using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Controls;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.TaskPaneUI
{
    [ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
    public class MainStripRenderer : ToolStripProfessionalRenderer
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(MainStripRenderer));

        public MainStripRenderer()
        {
            const string Name = "MainStripRenderer";
            Logger.TraceEnter(Name);
            var sw_total = Stopwatch.GetTimestamp();
            try
            {
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                base.OnRenderToolStripBorder(e);
            else if (e.ToolStrip is MainStripEx toolbarEx)
            {
                var affectedBounds = e.AffectedBounds;
                var item = toolbarEx.Items.Count > 0 ? toolbarEx.Items[0] : null;
                var toolbarHeightWithoutBottomBorder = item?.Bounds.Bottom - 1 ?? toolbarEx.Height;
                var borderPen = new Pen(toolbarEx.BorderColor);
                e.Graphics.DrawLine(borderPen, new Point(affectedBounds.Left, toolbarHeightWithoutBottomBorder), new Point(affectedBounds.Right, toolbarHeightWithoutBottomBorder));
                borderPen.Dispose();
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                var textRect = e.TextRectangle;
                e.TextRectangle = new Rectangle(textRect.Location, new Size(textRect.Width, e.Item.Height - e.Item.Padding.Vertical));
                base.OnRenderItemText(e);
            }
            else
            {
                if (e.Item is MainStripDropDownButtonEx dropDownButton)
                {
                    if (!dropDownButton.IsOpened)
                    {
                        if (dropDownButton.Selected)
                            e.TextColor = ThemeStyle.TopMenuButton.TextColor.Focused;
                        else
                            e.TextColor = ThemeStyle.TopMenuButton.TextColor.Normal;
                    }
                }
                base.OnRenderItemText(e);
            }
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Owner is ToolStripDropDown)
                base.OnRenderDropDownButtonBackground(e);
            else
            {
                base.OnRenderDropDownButtonBackground(e);
                if (e.Item is MainStripDropDownButtonEx dropDownButton 
                    && (dropDownButton.Selected || dropDownButton.IsOpened)
                    && e.ToolStrip is MainStripEx toolbarEx)
                {
                    var dropdownButton = (ToolStripDropDownButton)e.Item;
                    var rect = new Rectangle(Point.Empty, dropdownButton.Size);
                    rect.Inflate(-1 * 1, -1 * 1);
                    var brush = new SolidBrush(dropDownButton.IsOpened ? Color.White : toolbarEx.ItemSelectedColor);
                    e.Graphics.FillRectangle(brush, rect);
                    brush.Dispose();
                }
            }
        }
    }
}
