// Stand-in for Add-in Express's ribbon components in AddinExpress.MSO (ADXRibbonTab, ADXRibbonGroup,
// ADXRibbonButton, ADXRibbonDropDown, ADXRibbonItem, ADXKeyboardShortcut, IRibbonControl and their
// delegates and enums; Add-in Express is not served here). The controls hold their settings; the stand-in
// host window shows the tabs' groups as plain buttons and dropdowns above the document and raises
// OnClick/OnAction when they are used.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace AddinExpress.MSO
{
    /// <summary>Raised by a button: the button, the ribbon control clicked, and whether it is pressed.</summary>
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    /// <summary>Raised by a dropdown: the dropdown, the ribbon control, and the chosen item's id and index.</summary>
    public delegate void ADXRibbonOnActionDropDown_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);

    /// <summary>The ribbons a control appears on.</summary>
    [Flags]
    public enum ADXRibbons
    {
        msrWordDocument = 1
    }

    public enum ADXRibbonXControlSize
    {
        Regular,
        Large
    }

    /// <summary>The ribbon control passed to a handler.</summary>
    public interface IRibbonControl
    {
        string Id { get; }

        /// <summary>The window the control was used in.</summary>
        object Context { get; }
    }

    internal class RibbonControlContext : IRibbonControl
    {
        public RibbonControlContext(string id, object context)
        {
            Id = id;
            Context = context;
        }

        public string Id { get; }

        public object Context { get; }
    }

    /// <summary>What every ribbon component has; Changed tells the host to show the new settings.</summary>
    public abstract class ADXRibbonControl : Component
    {
        private string caption;
        private bool enabled = true;

        protected ADXRibbonControl(IContainer container)
        {
            container?.Add(this);
        }

        public string Id { get; set; }

        public string Caption
        {
            get => caption;
            set { caption = value; OnChanged(); }
        }

        public bool Enabled
        {
            get => enabled;
            set { enabled = value; OnChanged(); }
        }

        public Color ImageTransparentColor { get; set; }

        public ADXRibbons Ribbons { get; set; }

        internal event EventHandler Changed;

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The controls of a tab or a group, in the order they appear.</summary>
    public class ADXRibbonControls : Collection<ADXRibbonControl>
    {
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }

        public ADXRibbonControls Controls { get; } = new ADXRibbonControls();
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }

        public ADXRibbonControls Controls { get; } = new ADXRibbonControls();
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        private Image glyph;

        public ADXRibbonButton(IContainer container) : base(container) { }

        public Image Glyph
        {
            get => glyph;
            set { glyph = value; OnChanged(); }
        }

        public bool ShowCaption { get; set; } = true;

        public ADXRibbonXControlSize Size { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        internal void RaiseClick(IRibbonControl control) => OnClick?.Invoke(this, control, false);
    }

    public class ADXRibbonDropDown : ADXRibbonControl
    {
        private string selectedItemId;

        public ADXRibbonDropDown(IContainer container) : base(container)
        {
            Items = new ADXRibbonItems(OnChanged);
        }

        public ADXRibbonItems Items { get; }

        /// <summary>The id of the item shown as chosen.</summary>
        public string SelectedItemId
        {
            get => selectedItemId;
            set { selectedItemId = value; OnChanged(); }
        }

        /// <summary>Text whose width sets the dropdown's width.</summary>
        public string SizeString { get; set; }

        public event ADXRibbonOnActionDropDown_EventHandler OnAction;

        /// <summary>The user chose the item at <paramref name="index"/>: it becomes the selection and OnAction is raised.</summary>
        internal void RaiseAction(IRibbonControl control, int index)
        {
            var id = Items[index].Id;
            SelectedItemId = id;
            OnAction?.Invoke(this, control, id, index);
        }
    }

    /// <summary>The items of a dropdown; every change tells the host.</summary>
    public class ADXRibbonItems : Collection<ADXRibbonItem>
    {
        private readonly Action changed;

        internal ADXRibbonItems(Action changed) { this.changed = changed; }

        protected override void InsertItem(int index, ADXRibbonItem item) { base.InsertItem(index, item); changed(); }

        protected override void SetItem(int index, ADXRibbonItem item) { base.SetItem(index, item); changed(); }

        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }

        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    /// <summary>An item of a dropdown.</summary>
    public class ADXRibbonItem
    {
        public string Id { get; set; }

        public string Caption { get; set; }

        public Color ImageTransparentColor { get; set; }

        public string SuperTip { get; set; }

        /// <summary>Any object the add-in keeps with the item.</summary>
        public object Tag2 { get; set; }

        public ADXRibbonItem AsRibbonItem => this;
    }

    /// <summary>A keyboard shortcut the add-in claims; keys reach the module through OnKeyDown.</summary>
    public class ADXKeyboardShortcut : Component
    {
        public ADXKeyboardShortcut(IContainer container)
        {
            container?.Add(this);
        }
    }
}
