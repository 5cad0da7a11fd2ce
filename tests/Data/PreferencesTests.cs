using System;
using System.IO;
using System.Linq;
using PerfectIt.Preferences;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using Xunit;

namespace Tests.Data
{
    public sealed class PreferencesTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private UserPreferences Load()
        {
            var preferences = new UserPreferences(new PreferencesRepository(folder), StyleId.New("UK English"));
            preferences.Read();
            return preferences;
        }

        [Fact]
        public void PreferencesAreWrittenAndReadBack()
        {
            var first = Load();
            Assert.True(new PreferencesRepository(folder).Exists);
            Assert.Equal("UK English", first.CurrentStyle.ToString());
            Assert.Equal(CheckTypes.GetDefaultChecks(), first.SelectedChecks);

            first.CurrentStyle = StyleId.New("US English");
            first.FastMode = true;
            first.BalloonHelp = false;
            first.RevMode = RevisionsMode.AlwaysWithOutput;
            first.SelectedChecks = CheckTypes.GetDefaultChecks().Take(2).ToList();
            Assert.True(first.Write());

            var second = Load();
            Assert.Equal("US English", second.CurrentStyle.ToString());
            Assert.Equal("UK English", second.DefaultStyle.ToString());
            Assert.True(second.FastMode);
            Assert.False(second.BalloonHelp);
            Assert.Equal(RevisionsMode.AlwaysWithOutput, second.RevMode);
            Assert.Equal(first.SelectedChecks, second.SelectedChecks);
        }
    }
}
