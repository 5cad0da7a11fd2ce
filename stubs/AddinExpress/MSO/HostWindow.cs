// Part of the Add-in Express stand-in: the window the stand-in host shows in place of Word's main window
// (Word and Add-in Express are not available here). Above the document it shows the module's ribbon tabs
// as groups of plain buttons and dropdowns whose use raises OnClick/OnAction, and an Office Theme choice;
// beside it the task panes;
// it passes keys to the module's OnKeyDown and asks DocumentBeforeClose before it closes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.WD;
using Word = Microsoft.Office.Interop.Word;

namespace AddinExpress.MSO
{
    internal class HostWindow : Form
    {
        private const int HeaderSize = 24;
        private readonly Word.Application word;
        private readonly FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
        private readonly Panel documentArea = new Panel { Dock = DockStyle.Fill };
        private readonly Dictionary<ADXWordTaskPane, PaneRegion> regions = new Dictionary<ADXWordTaskPane, PaneRegion>();

        public HostWindow(ADXAddinModule module)
        {
            Module = module;
            word = module.HostApplication as Word.Application;
            Text = "Word";
            Size = new Size(1200, 800);
            Controls.Add(ribbon);
            Controls.Add(documentArea);
            documentArea.BringToFront();
            BuildRibbon();

            if (word != null)
            {
                word.DocumentOpen += OnDocumentOpen;
                word.DocumentChange += OnDocumentChange;
                word.DocumentBeforeClose += OnDocumentClosing;
            }
            ShowActiveDocument();
        }

        public ADXAddinModule Module { get; }

        /// <summary>The Word window in front (the active document's), or null.</summary>
        public object ActiveWordWindow => word?.Documents.Count > 0 ? word.ActiveWindow : null;

        private IEnumerable<object> Components =>
            Module.GetContainer()?.Components.Cast<object>() ?? Enumerable.Empty<object>();

        public void RemoveRibbon() => ribbon.Controls.Clear();

        private void OnUiThread(Action action)
        {
            if (InvokeRequired) Invoke(action);
            else action();
        }

        private void ShowActiveDocument()
        {
            var window = ActiveWordWindow as Word.Window;
            foreach (var pane in regions.Keys.Where(p => p.WindowObj == null))
                pane.WindowObj = window;
            documentArea.Controls.Clear();
            if (window != null)
                documentArea.Controls.Add(window.Control);
            Text = window != null ? window.Caption : "Word";
            foreach (var pane in regions.Keys.ToList())
                UpdateRegion(pane);
        }

        private void OnDocumentOpen(Word.Document document) =>
            OnUiThread(() =>
            {
                foreach (var events in Components.OfType<ADXWordAppEvents>())
                    Module.RunHandler(() => events.RaiseDocumentOpen(document));
            });

        private void OnDocumentChange(Word.Document document) =>
            OnUiThread(() =>
            {
                ShowActiveDocument();
                // Word shows a window's panes again when the window comes to the front.
                foreach (var item in Components.OfType<ADXWordTaskPanesManager>().SelectMany(m => m.Items))
                {
                    if (item.Enabled && item.CurrentTaskPaneInstance != null)
                        Module.RunHandler(item.CurrentTaskPaneInstance.ShowInHost);
                }
            });

        private void OnDocumentClosing(Word.Document document) =>
            OnUiThread(() =>
            {
                foreach (var pane in regions.Keys.Where(p => p.WindowObj == document.ActiveWindow).ToList())
                {
                    // A task pane belongs to Word's window, not to a document: its item's last pane
                    // outlives the document and serves the window in front next (ShowActiveDocument).
                    if (pane.Item.TaskPaneInstances.Count == 1)
                    {
                        pane.WindowObj = null;
                        continue;
                    }
                    regions[pane].Dispose();
                    regions.Remove(pane);
                    pane.Item.RemoveInstance(pane);
                }
            });

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only keys that reach this form's ProcessCmdKey get to OnKeyDown. Keys typed while
            // another window has focus are never passed on.
            return Module.RaiseKeyDown(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Word asks before closing each open document; a handler may keep it open.
            if (word != null)
            {
                foreach (var document in word.Documents.ToList())
                {
                    foreach (var events in Components.OfType<ADXWordAppEvents>())
                    {
                        var cancel = false;
                        Module.RunHandler(() => cancel = events.RaiseDocumentBeforeClose(document));
                        if (cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (word != null)
            {
                word.DocumentOpen -= OnDocumentOpen;
                word.DocumentChange -= OnDocumentChange;
                word.DocumentBeforeClose -= OnDocumentClosing;
            }
            Module.RaiseBeginShutdown();
            base.OnFormClosed(e);
        }

        #region Ribbon

        private void BuildRibbon()
        {
            foreach (var tab in Components.OfType<ADXRibbonTab>().Where(t => t.Ribbons.HasFlag(ADXRibbons.msrWordDocument)))
            {
                foreach (var group in tab.Controls.OfType<ADXRibbonGroup>())
                {
                    // The ribbon group becomes a plain GroupBox with a fixed height of 72. In
                    // Word, Office itself lays out and sizes ribbon groups, and shows them with
                    // Office's own controls.
                    var box = new GroupBox { Text = group.Caption, Height = 72, Name = group.Id ?? string.Empty };
                    var row = new FlowLayoutPanel { Location = new Point(6, 18), AutoSize = true, WrapContents = false };
                    box.Controls.Add(row);
                    group.Changed += (s, e) => OnUiThread(() => box.Text = group.Caption);
                    foreach (var control in group.Controls)
                    {
                        if (control is ADXRibbonButton button)
                            row.Controls.Add(MakeButton(button));
                        else if (control is ADXRibbonDropDown dropDown)
                            row.Controls.Add(MakeDropDown(dropDown));
                    }
                    box.Width = Math.Max(row.PreferredSize.Width + 12, TextRenderer.MeasureText(box.Text ?? string.Empty, box.Font).Width + 20);
                    ribbon.Controls.Add(box);
                }
            }
            // Word's Office Theme (File > Options); choosing one raises OfficeColorSchemeChanged.
            var themes = new ComboBox { Name = "OfficeTheme", DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
            themes.Items.AddRange(Enum.GetNames(typeof(OfficeColorScheme)));
            themes.SelectedItem = Module.OfficeColorScheme.ToString();
            themes.SelectedIndexChanged += (s, e) => Module.ChangeColorScheme((OfficeColorScheme)Enum.Parse(typeof(OfficeColorScheme), (string)themes.SelectedItem));
            var theme = new GroupBox { Text = "Office Theme", Height = 72, Width = 124 };
            themes.Location = new Point(6, 24);
            theme.Controls.Add(themes);
            ribbon.Controls.Add(theme);
        }

        private IRibbonControl Context(ADXRibbonControl control) => new RibbonControlContext(control.Id, ActiveWordWindow);

        private Control MakeButton(ADXRibbonButton button)
        {
            var view = new Button { Name = button.Id ?? string.Empty, AutoSize = true, TextImageRelation = TextImageRelation.ImageAboveText };
            void Show()
            {
                // The caption is always shown: the stand-in's images may be blank.
                view.Text = button.Caption;
                view.Image = button.Glyph;
                view.Enabled = button.Enabled;
            }
            Show();
            button.Changed += (s, e) => OnUiThread(Show);
            view.Click += (s, e) => Module.RunHandler(() => button.RaiseClick(Context(button)));
            return view;
        }

        private Control MakeDropDown(ADXRibbonDropDown dropDown)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            var combo = new ComboBox { Name = dropDown.Id ?? string.Empty, DropDownStyle = ComboBoxStyle.DropDownList };
            if (!string.IsNullOrEmpty(dropDown.SizeString))
                combo.Width = TextRenderer.MeasureText(dropDown.SizeString, combo.Font).Width + SystemInformation.VerticalScrollBarWidth;
            panel.Controls.Add(label);
            panel.Controls.Add(combo);
            var updating = false;
            void Show()
            {
                updating = true;
                label.Text = dropDown.Caption;
                combo.Enabled = dropDown.Enabled;
                combo.BeginUpdate();
                combo.Items.Clear();
                foreach (var item in dropDown.Items)
                    combo.Items.Add(item.Caption ?? string.Empty);
                combo.EndUpdate();
                var selected = dropDown.Items.ToList().FindIndex(i => i.Id == dropDown.SelectedItemId);
                combo.SelectedIndex = selected;
                updating = false;
            }
            Show();
            dropDown.Changed += (s, e) => OnUiThread(Show);
            combo.SelectionChangeCommitted += (s, e) =>
            {
                if (!updating && combo.SelectedIndex >= 0)
                    Module.RunHandler(() => dropDown.RaiseAction(Context(dropDown), combo.SelectedIndex));
            };
            return panel;
        }

        #endregion

        #region Task panes

        /// <summary>A pane's region: header, container with the pane, and the splitter beside it.</summary>
        private class PaneRegion : IDisposable
        {
            public Panel Region;
            public Panel Header;
            public Label Title;
            public Control Container;
            public Splitter Splitter;
            public int Size;

            public void Dispose()
            {
                Splitter.Dispose();
                Region.Dispose();
            }
        }

        /// <summary>Docks a new pane beside the document, in a container of the type the pane names.</summary>
        public void AttachPane(ADXWordTaskPane pane)
        {
            var item = pane.Item;
            var dock = item.Position == ADXWordTaskPanePosition.Left ? DockStyle.Left
                : item.Position == ADXWordTaskPanePosition.Top ? DockStyle.Top
                : item.Position == ADXWordTaskPanePosition.Bottom ? DockStyle.Bottom
                : DockStyle.Right;
            var vertical = dock == DockStyle.Left || dock == DockStyle.Right;
            var r = new PaneRegion
            {
                Region = new Panel { Dock = dock, Visible = false },
                Header = new Panel { Dock = DockStyle.Top, Height = HeaderSize, Visible = item.AlwaysShowHeader },
                Title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Text = pane.Text },
                Container = (Control)Activator.CreateInstance(pane.ContainerControlType),
                Splitter = new Splitter { Dock = dock, Visible = false, MinSize = HeaderSize },
                Size = Math.Max(vertical ? pane.Width : pane.Height, 250),
            };
            if (item.SplitterSize > 0)
            {
                if (vertical) r.Splitter.Width = item.SplitterSize;
                else r.Splitter.Height = item.SplitterSize;
            }
            if (vertical) r.Region.Width = r.Size;
            else r.Region.Height = r.Size;

            var minimize = new Button { Dock = DockStyle.Right, Width = HeaderSize, Text = "_" };
            minimize.Click += (s, e) => pane.RegionState =
                pane.RegionState == ADXRegionState.Minimized ? ADXRegionState.Normal : ADXRegionState.Minimized;
            r.Header.Controls.Add(r.Title);
            r.Header.Controls.Add(minimize);
            if (item.CloseButton)
            {
                var close = new Button { Dock = DockStyle.Right, Width = HeaderSize, Text = "X" };
                close.Click += (s, e) => pane.Hide();
                r.Header.Controls.Add(close);
            }
            r.Title.BringToFront();

            r.Container.Dock = DockStyle.Fill;
            r.Container.Controls.Add(pane);
            r.Region.Controls.Add(r.Container);
            r.Region.Controls.Add(r.Header);
            r.Container.BringToFront();

            var oldSize = 0;
            r.Splitter.SplitterMoving += (s, e) => { if (oldSize == 0) oldSize = vertical ? r.Region.Width : r.Region.Height; };
            r.Splitter.SplitterMoved += (s, e) =>
            {
                // As in Word, the pane is asked at its old size whether it takes the new one.
                var newSize = r.Region.Size;
                if (oldSize != 0)
                {
                    if (vertical) r.Region.Width = oldSize;
                    else r.Region.Height = oldSize;
                }
                if (!pane.RaiseSplitterMove(newSize))
                {
                    r.Region.Size = newSize;
                    if (pane.RegionState == ADXRegionState.Normal)
                        r.Size = vertical ? r.Region.Width : r.Region.Height;
                }
                oldSize = 0;
            };

            // Docking runs from the back: ribbon first, then the region, the splitter, and the document last.
            Controls.Add(r.Region);
            Controls.Add(r.Splitter);
            r.Splitter.BringToFront();
            documentArea.BringToFront();
            ribbon.SendToBack();

            pane.TextChanged += (s, e) => r.Title.Text = pane.Text;
            pane.RegionChanged += UpdateRegion;
            regions[pane] = r;
            // Every pane gets the handle of this one host form, whereas in Word it is the handle
            // of the Word window in which the pane is docked.
            pane.CurrentWordWindowHandle = Handle;
        }

        /// <summary>Shows a pane's region when the pane is visible and belongs to the front window; a minimized region keeps only its header.</summary>
        private void UpdateRegion(ADXWordTaskPane pane)
        {
            if (!regions.TryGetValue(pane, out var r)) return;
            var shown = pane.RequestedVisible && pane.WindowObj == ActiveWordWindow;
            var vertical = r.Region.Dock == DockStyle.Left || r.Region.Dock == DockStyle.Right;
            var size = pane.RegionState == ADXRegionState.Minimized ? HeaderSize : r.Size;
            r.Header.Visible = pane.Item.AlwaysShowHeader || pane.RegionState == ADXRegionState.Minimized;
            if (vertical) r.Region.Width = size;
            else r.Region.Height = size;
            r.Region.Visible = shown;
            r.Splitter.Visible = shown && pane.RegionState == ADXRegionState.Normal;
        }

        #endregion
    }
}
