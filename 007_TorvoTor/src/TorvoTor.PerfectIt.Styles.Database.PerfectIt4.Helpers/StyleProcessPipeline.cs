using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Database.PerfectIt4.Helpers
{
    /// <summary>Runs style commands on the style service that made them.</summary>
    public static class StyleProcessPipeline
    {
        /// <summary>The styles the commands leave, in order; stops at the first failure.</summary>
        public static Either<Failure, Lst<StyleDefinition>> ProcessCommandsAndCreateResult(Lst<StyleCommand> commands) =>
            commands.Fold(
                Right<Failure, Lst<StyleDefinition>>(Lst<StyleDefinition>.Empty),
                (acc, command) => acc.Bind(done => command.Owner is IStyleService service
                    ? service.ProcessCommand(command).Map(done.Add)
                    : Failure.New($"The command {command} has no style service to run it.")));
    }
}
