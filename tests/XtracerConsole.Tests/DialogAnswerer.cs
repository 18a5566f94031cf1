using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XtracerConsole.Tests
{
    /// <summary>
    /// Acts on the windows a test's code opens, as a user would: each open form is handed once to
    /// the test's action, from a timer of the test's thread that also runs in modal loops.
    /// </summary>
    public class DialogAnswerer : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Func<Form, bool> _act;
        private readonly HashSet<Form> _done = new HashSet<Form>();
        private readonly Timer _timer = new Timer();

        public DialogAnswerer(Func<Form, bool> act)
        {
            _act = act;
            _timer.Interval = 100;
            _timer.Tick += _tick;
            _timer.Start();
        }

        /// <summary>
        /// Answers every message box with the given button ("Yes", "OK"...) and keeps its text.
        /// </summary>
        public static DialogAnswerer Answering(string button)
        {
            DialogAnswerer answerer = null;
            answerer = new DialogAnswerer(form =>
            {
                if (!IsMessageBox(form))
                    return false;
                answerer.Messages.Add(MessageOf(form));
                return Press(form, button) || Press(form, "OK");
            });
            return answerer;
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name.Contains("MessageBox");
        }

        public static string MessageOf(Form form)
        {
            return string.Join("\n", form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)).Where(s => s != null));
        }

        public static bool Press(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                Button button = c as Button;
                if (button != null && button.Text.Replace("&", "") == text)
                {
                    button.PerformClick();
                    return true;
                }
                if (Press(c, text))
                    return true;
            }
            return false;
        }

        private void _tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Visible && !_done.Contains(form) && _act(form))
                    _done.Add(form);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
