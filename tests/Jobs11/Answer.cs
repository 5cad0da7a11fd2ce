using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Jobs11
{
    /// <summary>
    /// Answers the dialogs a job opens, as a user would: each new visible form other than the host
    /// window, the pane and the run's wait form is handed once to the handler (which must close it); a form the handler leaves
    /// open is closed after the given time, so no test hangs.
    /// </summary>
    internal sealed class Answer : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly DateTime deadline;

        public Answer(Form host, Action<Form> handle, int seconds = 30)
        {
            deadline = DateTime.Now.AddSeconds(seconds);
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != host && !(f is PerfectIt.PerfectItTaskPane) && !(f is TorvoTor.Controls.Forms.WaitForm) && f.Visible).ToList())
                {
                    if (DateTime.Now > deadline)
                        form.Close();
                    else if (seen.Add(form))
                        form.BeginInvoke(new Action(() => handle(form))); // off the tick: Mono fires no tick while one runs
                }
            };
            timer.Start();
        }

        /// <summary>The texts of a form's controls, at every depth.</summary>
        public static string Texts(Control control) =>
            control.Text + "\n" + string.Join("\n", control.Controls.Cast<Control>().Select(Texts));

        public void Dispose() => timer.Dispose();
    }
}
