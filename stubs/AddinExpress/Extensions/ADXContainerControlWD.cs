// Stand-in for Add-in Express's AddinExpress.Extensions.ADXContainerControlWD (the control that holds a Word
// task pane in its region; Add-in Express is not served here). A pane may name a subclass of it with
// GetContainerControlType; the stand-in host makes one per pane and puts the pane in it. A subclass may
// override BackColor and Padding; the padding it returns is the one the layout uses.
using System;
using System.Windows.Forms;

namespace AddinExpress.Extensions
{
    public class ADXContainerControlWD : UserControl
    {
        public new virtual Padding Padding
        {
            get => base.Padding;
            set => base.Padding = value;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            var padding = Padding;
            if (base.Padding != padding)
                base.Padding = padding;
            base.OnLayout(e);
        }
    }
}
