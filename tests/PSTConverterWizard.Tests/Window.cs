using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PSTConverterWizard.Tests
{
    /// <summary>
    /// Runs a test body on an STA thread against a shown MainWindow, answers the dialogs the
    /// window opens, and reaches the window's private members by name.
    /// </summary>
    static class Window
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The texts of every dialog answered so far, caption and body joined.</summary>
        public static List<string> Dialogs = new List<string>();

        /// <summary>The answer given to the next dialogs.</summary>
        public static DialogResult Answer = DialogResult.OK;

        /// <summary>Answers a dialog itself when it returns true; the others get Answer.</summary>
        public static Func<Form, bool> Handle;

        // Mono's WinForms posts to the first thread that made a window, so every test's window
        // lives on one STA thread.
        static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();
        static readonly Thread UiThread = StartUiThread();

        static Thread StartUiThread()
        {
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) => AnswerDialogs();
                timer.Start();
                foreach (var work in Work.GetConsumingEnumerable()) work();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>Set once a body has not ended in time: the window's thread is still taken.</summary>
        static bool stuck;

        public static void Run(Action<MainWindow> body)
        {
            if (stuck) throw new Exception("an earlier test's body has not ended, so the window's thread is taken");
            Exception failure = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try
                {
                    Dialogs.Clear();
                    Answer = DialogResult.OK;
                    Handle = null;
                    using (var window = new MainWindow())
                    {
                        window.Show();
                        Application.DoEvents();
                        body(window);
                        // Closing asks whether to quit, and a yes ends the process.
                        Answer = DialogResult.No;
                    }
                }
                catch (Exception e) { failure = e; }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromMinutes(5)))
            {
                stuck = true;
                throw new Exception("the test body has not ended within 5 minutes");
            }
            if (failure != null) throw new Exception(failure.ToString());
        }

        static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form is MainWindow || !form.Modal || (Handle != null && Handle(form))) continue;
                // A message box draws its text itself: read it from the form's string fields.
                var texts = form.GetType().GetFields(Any).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)).Where(t => !string.IsNullOrEmpty(t));
                Dialogs.Add(form.Text + "|" + string.Join("|", texts.Concat(All(form).Select(c => c.Text).Where(t => t.Length > 0))));
                // The run threads show their messages from their own thread.
                var answer = Answer;
                Action close = () => { form.DialogResult = answer; form.Close(); };
                if (form.InvokeRequired) form.BeginInvoke(close); else close();
            }
        }

        /// <summary>Every control under control, each before its own children.</summary>
        public static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Keeps the window's messages flowing until done() or the time runs out.</summary>
        public static void PumpUntil(Func<bool> done, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert(done(), "timed out");
        }

        static void Assert(bool condition, string message)
        {
            if (!condition) throw new Exception(message);
        }

        public static T Get<T>(this MainWindow window, string name)
        {
            var field = typeof(MainWindow).GetField(name, Any);
            if (field != null) return (T)field.GetValue(window);
            return (T)typeof(MainWindow).GetProperty(name, Any).GetValue(window);
        }

        public static void Set(this MainWindow window, string name, object value) => typeof(MainWindow).GetField(name, Any).SetValue(window, value);

        public static object Call(this MainWindow window, string name, params object[] args)
        {
            try { return typeof(MainWindow).GetMethod(name, Any).Invoke(window, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Press(this MainWindow window, string button)
        {
            window.Get<Button>(button).PerformClick();
            Application.DoEvents();
        }
    }
}
