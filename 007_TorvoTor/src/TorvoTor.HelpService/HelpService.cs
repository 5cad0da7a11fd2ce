using System;

namespace TorvoTor.HelpService
{
    /// <summary>
    /// The help service of the add-in: the help topics of <see cref="global::PerfectIt.Help"/>, opened
    /// from the documentation address given through the process action given (the system's
    /// browser in the add-in).
    /// </summary>
    public class HelpService : global::PerfectIt.Help
    {
        /// <param name="docsUrl">The base address of the documentation.</param>
        /// <param name="process">Opens an address.</param>
        public HelpService(Uri docsUrl, Action<string> process) : base(docsUrl, process)
        {
        }
    }
}
