using System;
using System.IO;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;

namespace TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt4.Transforms
{
    /// <summary>Keeps a copy of a version 4 style, as it was read, in the backup folder before it is upgraded.</summary>
    public static class BackupStyleTransform
    {
        public static Either<Failure, StyleDefinition> BackupStyle(StyleDefinition style, string backupPath)
        {
            if (string.IsNullOrEmpty(backupPath))
                return style;
            try
            {
                var file = Path.Combine(backupPath, Legacy.BackupStyleTransform.BackupFileName(style.Id.Name) + ".xml");
                StyleXmlConverter.ToXml(style).Save(file);
                return style;
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }
    }
}
