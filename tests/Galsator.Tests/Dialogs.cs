using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

namespace Galsator.Tests
{
    /// <summary>
    /// Meets modal dialogs the way a person does: a WinForms timer clicks a message box's button,
    /// or closes any other modal form, while the call under test waits on it. The messages that
    /// Global showed are read back from the log.
    /// </summary>
    internal static class Dialogs
    {
        private static readonly MemoryAppender log = new MemoryAppender();

        static Dialogs()
        {
            BasicConfigurator.Configure(log);
        }

        /// <summary>
        /// Runs action, closing every modal dialog it opens, and returns the warnings and errors
        /// logged meanwhile. seen, when given, receives each modal form before it is closed.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> seen = null)
        {
            log.Clear();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        seen?.Invoke(form);
                        Button ok = form.Controls.OfType<Button>().FirstOrDefault();
                        if (ok != null)
                        {
                            ok.PerformClick();
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                };
                timer.Start();
                action();
            }
            return Messages();
        }

        /// <summary>
        /// Pumps the window messages until done holds, for at most 30 seconds.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }

        /// <summary>
        /// The control of that Name on the form.
        /// </summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Raises a control's event the way its window does, through its On method.
        /// </summary>
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        /// <summary>
        /// The warnings and errors logged since the last Run began.
        /// </summary>
        public static List<string> Messages()
        {
            return log.GetEvents().Where(e => e.Level >= Level.Warn).Select(e => e.RenderedMessage).ToList();
        }
    }
}
