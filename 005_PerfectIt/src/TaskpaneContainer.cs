/*
 * An Add‑in Express task pane container whose background and padding depend on the host Office
 * version. It takes the add‑in module instance when constructed. On each read it returns a themed
 * background for the Black color scheme on host version 16 or later, and a DPI‑scaled top padding
 * on version 15 or later. Every other case falls back to the base values.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.Extensions;
using AddinExpress.MSO;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt
{
    public class TaskpaneContainer
        :
        AddinExpress.Extensions.ADXContainerControlWD
    {
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(TaskpaneContainer));

        #region Fields

        private readonly AddinModule mainModule;
        private Padding mImprovedPadding;
        #endregion Fields

        #region constructors

        public TaskpaneContainer()
        {
            logger.TraceEnter();
            var t = Stopwatch.GetTimestamp();
            // Captured once. Both property getters dereference this module on every read.
            mainModule = AddinModule.CurrentInstance;

            // A top inset of 10 units scaled by Utils.GetDPISize, computed once rather than per
            // read.
            mImprovedPadding = new Padding(0, Utils.GetDPISize(10), 0, 0);

            try
            {
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Only the getter is overridden, so assignments still reach the base setter. On host 16 or
        /// later with the Black scheme, the stored value is ignored in favor of the theme color.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (mainModule.HostMajorVersion >= 16)
                {
                    var colorScheme = mainModule.OfficeColorScheme;
                    switch (colorScheme)
                    {
                        case OfficeColorScheme.Black:
                            return TorvoTor.Controls.ThemeStyle.Region.BackColor;
                        default:
                            break;
                    }
                }
                return base.BackColor;
            }
        }
        /// <summary>
        /// On host 15 or later, the fixed padding is returned whatever value has been assigned.
        /// </summary>
        public override Padding Padding
        {
            get
            {
                if (mainModule.HostMajorVersion >= 15)
                {
                    return mImprovedPadding;
                }
                return base.Padding;
            }
        }

        #endregion properties
    }
}
