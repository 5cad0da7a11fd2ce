using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace PerfectIt.Styles
{
    public static partial class StyleUpgradeHelper
    {
        /// <summary>
        /// Runs an upgrade of legacy styles with <see cref="Status"/> Upgrading (so closing a
        /// document waits and the progress dialog shows), then Ready; an exception becomes a Failure.
        /// </summary>
        private static Either<Failure, T> ExecuteStyleUpgradeProcess<T>(Func<Either<Failure, T>> func) =>
            ExecuteWithStatus(StyleServiceStatus.Upgrading, func);

        /// <summary>
        /// Runs an update of the style library (patches, imports) with <see cref="Status"/> Updating, then Ready.
        /// </summary>
        private static Either<Failure, T> ExecuteStyleUpdateProcess<T>(Func<Either<Failure, T>> func) =>
            ExecuteWithStatus(StyleServiceStatus.Updating, func);
    }
}
