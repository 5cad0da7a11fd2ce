using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Accessible object of an <see cref="AdvancedListBox"/>: its children are the error items,
    /// each read out through an <see cref="ErrorItemAccessibleObject"/>.
    /// </summary>
    public class AdvancedListBoxAccessibleObject : Control.ControlAccessibleObject
    {
        private readonly AdvancedListBox _owner;

        public AdvancedListBoxAccessibleObject(AdvancedListBox owner) : base(owner)
        {
            _owner = owner;
        }

        public override AccessibleRole Role => AccessibleRole.List;

        public override int GetChildCount() => _owner.Items.Count;

        public override AccessibleObject GetChild(int index)
        {
            if (index < 0 || index >= _owner.Items.Count)
                return null;
            return _owner.Items[index] is ErrorItem item ? new ErrorItemAccessibleObject(item, this) : null;
        }
    }
}
