using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using LanguageExt;
using Mono.Data.Sqlite;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Database.PerfectIt5
{
    /// <summary>
    /// The style library in an SQLite file: table StyleEvents holds one row per change (the
    /// command's name, the style's id and the style as XML, or no XML when the style was
    /// removed). A missing file is created from the schema
    /// (Configuration-Files/PerfectItStyles.schema.sql) and filled with the shipped styles
    /// (Configuration-Files/Styles/*.xml).
    /// </summary>
    public class StyleEventSqlLiteRepository : IStyleRepository
    {
        public const string SchemaFileName = "PerfectItStyles.schema.sql";

        public const string StylesFolderName = "Styles";

        private static readonly LoggerAdapter Log = LogManagerAdapter.GetLogger(typeof(StyleEventSqlLiteRepository));

        private readonly string databasePath;

        /// <summary>Opens (or creates) the library at the path, with the shipped files beside the assembly.</summary>
        public StyleEventSqlLiteRepository(string databasePath)
            : this(databasePath, DefaultConfigurationFolder)
        {
        }

        /// <summary>Opens (or creates) the library at the path, with the schema and shipped styles in the folder.</summary>
        public StyleEventSqlLiteRepository(string databasePath, string configurationFolder)
        {
            this.databasePath = databasePath;
            if (!File.Exists(databasePath))
                Create(configurationFolder);
        }

        /// <summary>
        /// The Configuration-Files folder next to this assembly where it was installed (its
        /// CodeBase, as a shadow-copied assembly's Location is elsewhere).
        /// </summary>
        public static string DefaultConfigurationFolder =>
            Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(typeof(StyleEventSqlLiteRepository).Assembly.CodeBase).Path)) ?? ".", "Configuration-Files");

        public Either<Failure, Lst<StyleDefinition>> GetStyles()
        {
            try
            {
                var latest = new Dictionary<(string, long), string>();
                using (var connection = Open())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Name, Edition, Definition FROM StyleEvents ORDER BY Id";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var key = (reader.GetString(0), reader.GetInt64(1));
                            latest[key] = reader.IsDBNull(2) ? null : reader.GetString(2);
                        }
                    }
                }

                return latest.Values.Where(x => x != null).Select(StyleXmlConverter.FromXmlText).Freeze();
            }
            catch (Exception ex)
            {
                Log.TraceError(new { ex });
                return Failure.New(ex);
            }
        }

        public Either<Failure, Unit> Save(string command, StyleDefinition style) =>
            Append(command, style.Id, StyleXmlConverter.ToXmlText(style));

        public Either<Failure, Unit> Delete(string command, StyleId styleId) =>
            Append(command, styleId, null);

        private Either<Failure, Unit> Append(string commandName, StyleId id, string definition)
        {
            try
            {
                using (var connection = Open())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO StyleEvents (Command, Name, Edition, Definition, Created) VALUES (@command, @name, @edition, @definition, @created)";
                    command.Parameters.Add(new SqliteParameter("@command", commandName));
                    command.Parameters.Add(new SqliteParameter("@name", id.Name));
                    command.Parameters.Add(new SqliteParameter("@edition", (long)id.Edition));
                    command.Parameters.Add(new SqliteParameter("@definition", (object)definition ?? DBNull.Value));
                    command.Parameters.Add(new SqliteParameter("@created", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)));
                    command.ExecuteNonQuery();
                }

                return unit;
            }
            catch (Exception ex)
            {
                Log.TraceError(new { ex });
                return Failure.New(ex);
            }
        }

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection($"Data Source={databasePath};Version=3;");
            connection.Open();
            return connection;
        }

        /// <summary>Creates the database from the schema and records each shipped style.</summary>
        private void Create(string configurationFolder)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(databasePath));
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);

            var schema = File.ReadAllText(Path.Combine(configurationFolder, SchemaFileName));
            try
            {
                using (var connection = Open())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = schema;
                    command.ExecuteNonQuery();
                }

                var stylesFolder = Path.Combine(configurationFolder, StylesFolderName);
                if (Directory.Exists(stylesFolder))
                {
                    foreach (var file in Directory.GetFiles(stylesFolder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        var style = StyleXmlConverter.FromXml(System.Xml.Linq.XElement.Load(file));
                        Save("Install", style).IfLeft(f => throw new InvalidOperationException(f.Message));
                    }
                }
            }
            catch
            {
                // A half-made database would be taken as the library next time: remove it.
                SqliteConnection.ClearAllPools();
                File.Delete(databasePath);
                throw;
            }
        }
    }
}
