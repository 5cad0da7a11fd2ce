using System;
using System.Collections.Generic;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Legacy;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Helpers
{
    /// <summary>
    /// Reads styles of an earlier version and puts each through the upgrade steps in order; the
    /// first failure stops the upgrade.
    /// </summary>
    public static class StyleUpgrader
    {
        /// <summary>Legacy styles (versions 2 and 3): the steps on the legacy form, then the conversion, then the steps on the new form.</summary>
        public static Either<Failure, IEnumerable<StyleDefinition>> Upgrade(
            Func<Either<Failure, Lst<Style>>> read,
            Lst<Func<Style, Either<Failure, Style>>> legacyTransforms,
            Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms) =>
            read().Bind(styles => Each(styles, style =>
                Apply(style, legacyTransforms)
                    .Map(LegacyStyleXml.ToStyleDefinition)
                    .Bind(definition => Apply(definition, transforms))));

        /// <summary>Version 4 styles, already in the new form: the steps in order.</summary>
        public static Either<Failure, IEnumerable<StyleDefinition>> Upgrade(
            Func<Either<Failure, Lst<StyleDefinition>>> read,
            Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms) =>
            read().Bind(styles => Each(styles, style => Apply(style, transforms)));

        private static Either<Failure, T> Apply<T>(T value, Lst<Func<T, Either<Failure, T>>> steps) =>
            steps.Fold(Right<Failure, T>(value), (acc, step) => acc.Bind(step));

        private static Either<Failure, IEnumerable<B>> Each<A, B>(Lst<A> items, Func<A, Either<Failure, B>> f) =>
            items.Fold(Right<Failure, Lst<B>>(Lst<B>.Empty), (acc, item) => acc.Bind(done => f(item).Map(done.Add)))
                .Map(l => (IEnumerable<B>)l);
    }
}
