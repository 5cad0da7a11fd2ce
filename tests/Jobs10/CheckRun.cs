using System;
using TorvoTor.Controls.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using Tests.Controls;
using Tests.Start;

namespace Tests.Jobs10
{
    /// <summary>
    /// The add-in started as WordHost starts it, with a timer that answers every modal form as a
    /// user would: the trial reminder is continued, any other dialog is accepted; the texts of the
    /// answered dialogs are kept.
    /// </summary>
    internal sealed class CheckRun : IDisposable
    {
        /// <summary>Answers the modal dialogs; a test that fills one in itself stops it meanwhile.</summary>
        internal readonly Timer answer = new Timer { Interval = 100 };

        public CheckRun(string sample)
        {
            // A run that still blocks after four minutes (a wait nothing answers) ends the test
            // host, so the test run fails instead of hanging.
            watchdog = new System.Threading.Timer(_ =>
            {
                Console.Error.WriteLine("Jobs10 run blocked; open forms: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)));
                Environment.Exit(3);
            }, null, 240000, System.Threading.Timeout.Infinite);
            answer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (form is NagScreen nag)
                    {
                        var cont = nag.Field<Button>("btnActivate");
                        if (cont.Enabled)
                            nag.BeginInvoke((Action)cont.PerformClick);
                    }
                    else if (!form.Disposing)
                    {
                        // Answered on every tick until it closes; its texts are kept once.
                        form.BeginInvoke((Action)(() =>
                        {
                            if (Answered.Add(form))
                                Dialogs.Add(form.GetType().Name + ": " + (string.Join(" ", Texts(form))).Replace("\r", "").Replace("\n", "\\n"));
                            form.DialogResult = Accept ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                }
            };
            // Answering starts first: work a previous run left pending may open a dialog at once.
            answer.Start();
            Host = new HostRun(HostRun.CopyOf(sample));
        }

        private readonly System.Threading.Timer watchdog;

        public HostRun Host { get; }

        public PerfectItTaskPane Pane => Host.Pane;

        /// <summary>Whether dialogs are accepted (OK) or cancelled.</summary>
        public bool Accept = true;

        /// <summary>The answered dialogs: their type and texts.</summary>
        public List<string> Dialogs { get; } = new List<string>();

        private HashSet<Form> Answered { get; } = new HashSet<Form>();

        public T Find<T>(string name) where T : Control => Host.Find<T>(Pane, name);

        public string Text(string name) => Find<Control>(name)?.Text;

        /// <summary>Start on the ribbon, then the pane's Start: the reminder is continued and the checks run until the first shows its issues.</summary>
        public void Start()
        {
            Host.ClickRibbon("StartButtonId");
            HostRun.Pump(10000, () => Pane?.Visible == true);
            Host.Find<Button>(Pane, "StartButton").PerformClick();
            Xunit.Assert.True(HostRun.Pump(90000, () => Find<ListBox>("lbSpellingHyphenationList")?.Items.Count > 0 && !Application.OpenForms.OfType<WaitForm>().Any(f => f.Visible)), "no issues listed; " + Text("descriptionLabel") + "; " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "+" : "-") + string.Join(" ", Texts(f)))) + "; " + string.Join("\n", Dialogs));
        }

        /// <summary>The texts of a window and its controls; Mono's message box draws its text itself.</summary>
        public static IEnumerable<string> Texts(Control c) =>
            new[] { c.Text, c.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(c) as string }
                .Concat(c.Controls.Cast<Control>().SelectMany(Texts)).Where(t => !string.IsNullOrEmpty(t));

        public void Dispose()
        {
            Host.Dispose();
            watchdog.Dispose();
            answer.Stop();
            answer.Dispose();
        }
    }
}
