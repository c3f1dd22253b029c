using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuabeLix.Contacts.Tests
{
    /// <summary>Finds controls by name and answers modal forms as a person would.</summary>
    public static class Screen
    {
        public static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).OfType<T>().Single();
        }

        private static IEnumerable<Control> All(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Runs open, which shows modal forms; each time one opens, clicks its button whose name or
        /// text is the next of answers, and lets steps act on the form first.
        /// </summary>
        public static void Answer(Action open, params object[] answers)
        {
            var queue = new Queue<object>(answers);
            var timer = new Timer { Interval = 50 };
            Form last = null;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top == null || top == last || queue.Count == 0) return;
                while (queue.Count > 0 && queue.Peek() is Action<Form>)
                    ((Action<Form>)queue.Dequeue())(top);
                if (queue.Count == 0) return;
                string answer = (string)queue.Dequeue();
                last = top;
                All(top).OfType<Button>().First(b => b.Name == answer || b.Text == answer).PerformClick();
            };
            timer.Start();
            try { open(); }
            finally { timer.Dispose(); }
            Assert.Empty(queue);
        }
    }
}
