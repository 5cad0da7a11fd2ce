using TorvoTor.Logging.NLog.Tracer.Adapters;
using PerfectIt.Properties;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Accessible object for an <see cref="ErrorItem"/>.
    /// </summary>
    public class ErrorItemAccessibleObject : AccessibleObject
    {
		/// <summary>
		/// The error item this accessible object describes.
		/// </summary>
		private ErrorItem _errorItem;

		/// <summary>
		/// The accessible object of the owning list box.
		/// </summary>
		private readonly AdvancedListBoxAccessibleObject _owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorItemAccessibleObject"/> class.
		/// </summary>
		public ErrorItemAccessibleObject(ErrorItem errorItem, AdvancedListBoxAccessibleObject owner)
		{
			// Every traced member follows one pattern: log entry, take a timestamp, and on an
			// exception log leave with the exception before rethrowing, so each entry is paired
			// with exactly one leave.
			_logger.TraceEnter("ErrorItemAccessibleObject(ErrorItem errorItem, AdvancedListBoxAccessibleObject owner)", (System.Tuple<string, string>[])null, new string[2] { "errorItem", "owner" }, new object[2] { errorItem, owner });
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			try
			{
				// No null check is made here, so a null item only fails later, when Name, Help or
				// State read it.
				_errorItem = errorItem;
				_owner = owner;
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("ErrorItemAccessibleObject(ErrorItem errorItem, AdvancedListBoxAccessibleObject owner)", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("ErrorItemAccessibleObject(ErrorItem errorItem, AdvancedListBoxAccessibleObject owner)", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}


		/// <summary>
		/// Gets the name of the accessible object.
		/// </summary>
		public override string Name
        {
            get
            {
                // ToString is called twice per read; a null, empty or whitespace-only text gives a
                // null Name rather than an empty one.
                if (!string.IsNullOrWhiteSpace(_errorItem.ToString()))
                {
                    return _errorItem.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a description of how the suggestion should be treated.
        /// </summary>
        public override string Help
        {
            get
            {
                // Any light other than Amber, Green or White leaves Help as an empty string, not
                // null.
                string light = string.Empty;
                switch (_errorItem.Light)
                {
                    case TrafficLight.Amber:
                        light = Resources.GIVE_THIS_SUGGESTION_SERIOUS_CONSIDERATION;
                        break;
                    case TrafficLight.Green:
                        light = Resources.YOU_DONT_HAVE_TO_CONSIDER_THIS_SUGGESTION;
                        break;
                    case TrafficLight.White:
                        light = Resources.YOU_MAY_WISH_TO_CONSIDER_THIS_SUGGESTION;
                        break;
                }

                return light;
            }
        }

        /// <summary>
        /// Gets the accessible role of the accessible object.
        /// </summary>
        public override AccessibleRole Role => AccessibleRole.ListItem;

        /// <summary>
        /// Modifies the selection or moves the keyboard focus of the accessible object.
        /// </summary>
        /// <param name="flags">One of the System.Windows.Forms.AccessibleSelection values that specifies how to select the object.</param>
        public override void Select(AccessibleSelection flags)
        {
			_logger.TraceEnter("Select(AccessibleSelection flags)", (System.Tuple<string, string>[])null, new string[1] { "flags" }, new object[1] { flags });
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			try
			{
				base.Select(flags);
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("Select(AccessibleSelection flags)", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("Select(AccessibleSelection flags)", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}


		/// <summary>
		/// Gets the state of this accessible object.
		/// </summary>
		public override AccessibleStates State
        {
            get
            {
                // The item the owning list box has selected is reported as selected on top of the
                // base state.
                return ((ListBox)_owner.Owner).SelectedItems.Contains(_errorItem) ? base.State | AccessibleStates.Selected : base.State;
            }
        }

        /// <summary>
        /// Declared after the members that use it, but as a static field it is set before any
        /// instance exists.
        /// </summary>
        private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(ErrorItemAccessibleObject));
	}
}
