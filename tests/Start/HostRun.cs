using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.WD;
using PerfectIt;
using PerfectIt.Configuration;

namespace Tests.Start
{
    /// <summary>
    /// Starts the add-in as example/WordHost does: the Word stand-in opens the document and the
    /// module runs in the host window. Clicks go to the window's controls, as a user's would.
    /// </summary>
    public sealed class HostRun : IDisposable
    {
        public HostRun(string documentPath)
        {
            // Windows other tests left open would stand before the host's as the application's window.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Word = new Microsoft.Office.Interop.Word.Application();
            Word.Documents.Open(documentPath);
            Module = new AddinModule();
            Window = Module.StartInHost(Word);
            // Start-up goes on in the background (licence, styles); a user acts once it's done.
            Pump(30000, () => Module.LoadingStyles?.IsCompleted == true);
            Pump(300);
        }

        public Microsoft.Office.Interop.Word.Application Word { get; }

        public AddinModule Module { get; }

        public Form Window { get; }

        /// <summary>The task pane of the active document, once Start has opened it.</summary>
        public PerfectItTaskPane Pane => Application.OpenForms.OfType<PerfectItTaskPane>().LastOrDefault(pane => !pane.IsDisposed && pane.TopLevelControl == Window);

        /// <summary>A control of the host window or its pane, by name (ribbon controls are named by their ids).</summary>
        public T Find<T>(Control root, string name) where T : Control =>
            root.Controls.Find(name, true).OfType<T>().FirstOrDefault();

        /// <summary>Clicks a ribbon button by its id and lets the add-in work.</summary>
        public void ClickRibbon(string id, int milliseconds = 1000)
        {
            Find<Button>(Window, id).PerformClick();
            Pump(milliseconds);
        }

        /// <summary>Runs the window messages for a while, or until the condition holds.</summary>
        public static bool Pump(int milliseconds, Func<bool> until = null)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (until != null && until())
                    return true;
                System.Threading.Thread.Sleep(20);
            }

            return until?.Invoke() ?? true;
        }

        /// <summary>A copy of a test document next to the test, so a run may change it.</summary>
        public static string CopyOf(string sourcePath)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(sourcePath));
            File.Copy(sourcePath, path);
            return path;
        }

        /// <summary>A plain-text document holding <paramref name="text"/>, for a run that needs its own.</summary>
        public static string TextDocument(string text)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Runs a job, then puts back the per-user state it changes: the preferences (their file as
        /// it was, read again) and MyStyle in the style library.
        /// </summary>
        public static void KeepUserState(Action job)
        {
            var styles = SingletonServices.StyleService;
            var prefs = SingletonServices.UserPreferencesService;
            var myStyle = styles.GetStyle(SingletonServices.DefaultMyStyle);
            var file = Path.Combine(SingletonServices.LocalFolder, "PerfectItV42.ini");
            var saved = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                job();
            }
            finally
            {
                myStyle.IfSome(s => styles.ProcessCommand(styles.NewReplaceStyleCommand(s)));
                if (saved == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, saved);
                prefs.Read();
            }
        }

        public void Dispose()
        {
            // Work the pane still has under way (the next check, a delay) ends before its windows go.
            Pump(2000, () => Pane == null || Pane.Enabled && !Application.OpenForms.OfType<TorvoTor.Controls.Forms.WaitForm>().Any(f => f.Visible));
            Pump(300);
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != Window).ToList())
                form.Dispose();
            Window.Close();
            Window.Dispose();
        }
    }
}
