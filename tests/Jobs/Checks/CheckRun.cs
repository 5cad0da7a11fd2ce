using System;
using TorvoTor.Controls.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using Tests.Controls;
using Tests.Jobs.Dialogs;
using Tests.Start;

namespace Tests.Jobs.Checks
{
    /// <summary>
    /// The add-in started as WordHost starts it, answering every modal form as a user would: the
    /// trial reminder is continued, any other dialog is accepted; the texts of the answered dialogs
    /// are kept.
    /// </summary>
    internal sealed class CheckRun : IDisposable
    {
        private readonly Answer answer;

        /// <summary>A test that fills in a dialog itself: true for the dialogs it took.</summary>
        internal Func<Form, bool> Fill;

        public CheckRun(string sample)
        {
            // A run that still blocks after four minutes (a wait nothing answers) ends the test
            // host, so the test run fails instead of hanging.
            watchdog = new System.Threading.Timer(_ =>
            {
                Console.Error.WriteLine("Check run blocked; open forms: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)));
                Environment.Exit(3);
            }, null, 240000, System.Threading.Timeout.Infinite);
            // Answering starts first: work a previous run left pending may open a dialog at once.
            answer = new Answer(form =>
            {
                if (form is NagScreen nag)
                {
                    // The reminder enables its continue button once its flashing ends.
                    var cont = nag.Field<Button>("btnActivate");
                    Action go = () => { if (cont.Enabled) cont.BeginInvoke((Action)cont.PerformClick); };
                    cont.EnabledChanged += (s, e) => go();
                    go();
                }
                else if (Fill?.Invoke(form) != true)
                {
                    Dialogs.Add(form.GetType().Name + ": " + (string.Join(" ", Answer.Texts(form))).Replace("\r", "").Replace("\n", "\\n"));
                    form.DialogResult = DialogResult.OK;
                }
            }, 240);
            Host = new HostRun(HostRun.CopyOf(sample));
        }

        private readonly System.Threading.Timer watchdog;

        public HostRun Host { get; }

        public PerfectItTaskPane Pane => Host.Pane;

        /// <summary>The answered dialogs: their type and texts.</summary>
        public List<string> Dialogs { get; } = new List<string>();

        public T Find<T>(string name) where T : Control => Host.Find<T>(Pane, name);

        public string Text(string name) => Find<Control>(name)?.Text;

        /// <summary>Start on the ribbon, then the pane's Start: the reminder is continued and the checks run until the first shows its issues.</summary>
        public void Start()
        {
            Host.ClickRibbon("StartButtonId");
            HostRun.Pump(10000, () => Pane?.Visible == true);
            Host.Find<Button>(Pane, "StartButton").PerformClick();
            Xunit.Assert.True(HostRun.Pump(90000, () => Find<ListBox>("lbSpellingHyphenationList")?.Items.Count > 0 && !Application.OpenForms.OfType<WaitForm>().Any(f => f.Visible)), "no issues listed; " + Text("descriptionLabel") + "; " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "+" : "-") + string.Join(" ", Answer.Texts(f)))) + "; " + string.Join("\n", Dialogs));
        }

        public void Dispose()
        {
            Host.Dispose();
            watchdog.Dispose();
            answer.Dispose();
        }
    }
}
