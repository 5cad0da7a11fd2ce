/*
 * Reads a version 4 style database and puts each style through the given transforms in order, so
 * one failing step fails the whole read; writing in this format always fails with a user error.
 */
using System;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt4.Helpers;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt4
{
    /// <summary>
    /// Style files of version 4 (an SQLite style database, read by <see cref="DatabaseReader"/>).
    /// Only read: styles are written in the current format.
    /// </summary>
    public class PerfectIt4StyleSerializer : IStyleSerializer
    {
        private readonly string localFolder;

        /// <summary>
        /// The upgrade steps, run in list order on every style read; each step gets the previous
        /// step's result.
        /// </summary>
        private readonly Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms;

        public PerfectIt4StyleSerializer(string localFolder, Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms)
        {
            this.localFolder = localFolder;
            this.transforms = transforms;
        }

        /// <summary>
        /// Freeze turns the upgraded sequence into the list the interface returns.
        /// </summary>
        public Either<Failure, Lst<StyleDefinition>> Deserialize(string path) =>
            StyleUpgrader.Upgrade(() => DatabaseReader.Read(path), transforms).Map(s => s.Freeze());

        public Either<Failure, Unit> Serialize(StyleDefinition style, string path) =>
            Failure.New("Styles are saved in the current format only.", FailureType.UserError);
    }
}
