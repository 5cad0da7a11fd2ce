using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Jobs.Dialogs
{
    /// <summary>
    /// Answers the dialogs a job opens, as a user would: each new visible modal form other than a
    /// run's wait form is handed once to the handler (which answers or closes it); a form the
    /// handler leaves open is closed after the given time, so no test hangs.
    /// </summary>
    internal sealed class Answer : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly DateTime deadline;

        public Answer(Action<Form> handle, int seconds = 30)
        {
            deadline = DateTime.Now.AddSeconds(seconds);
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !(f is TorvoTor.Controls.Forms.WaitForm)).ToList())
                {
                    if (DateTime.Now > deadline)
                        form.Close();
                    else if (seen.Add(form))
                        form.BeginInvoke(new Action(() => handle(form))); // off the tick: Mono fires no tick while one runs
                }
            };
            timer.Start();
        }

        /// <summary>The texts of a window and its controls, at every depth; Mono's message box draws its text itself.</summary>
        public static IEnumerable<string> Texts(Control c) =>
            new[] { c.Text, c.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(c) as string }
                .Concat(c.Controls.Cast<Control>().SelectMany(Texts)).Where(t => !string.IsNullOrEmpty(t));

        public void Dispose() => timer.Dispose();
    }
}
