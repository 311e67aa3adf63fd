using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OmpMonSetCL.Tests
{
    /// <summary>
    /// Runs the forms on one UI thread and answers the modal dialogs they open: a timer on that
    /// thread hands each new dialog to the answer queued for its type, as a user would click it.
    /// A dialog nobody expected is cancelled and makes the test fail.
    /// </summary>
    static class Ui
    {
        const BindingFlags c_Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static readonly Form s_Host;
        static readonly Queue<KeyValuePair<string, Action<Form>>> s_Answers = new Queue<KeyValuePair<string, Action<Form>>>();
        static readonly HashSet<Form> s_Seen = new HashSet<Form>();
        static readonly List<string> s_Unexpected = new List<string>();

        static Ui()
        {
            var ready = new ManualResetEvent(false);
            Form host = null;
            var thread = new Thread(() =>
            {
                host = new Form();
                IntPtr handle = host.Handle;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            s_Host = host;
        }

        /// <summary>Runs the action on the UI thread; every queued answer must have been used.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            s_Host.Invoke((MethodInvoker)(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
            }));
            string[] left = s_Answers.Select(a => "no " + a.Key).Concat(s_Unexpected).ToArray();
            s_Answers.Clear();
            s_Unexpected.Clear();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            Xunit.Assert.True(left.Length == 0, string.Join("\n", left));
        }

        /// <summary>Queues the answer for the next dialog whose type has this name.</summary>
        public static void Answer(string formType, Action<Form> answer)
        {
            s_Answers.Enqueue(new KeyValuePair<string, Action<Form>>(formType, answer));
        }

        /// <summary>Queues a message box answer; the shown text is handed to check first.</summary>
        public static void AnswerMessage(DialogResult result, Action<string> check)
        {
            Answer("MessageBoxForm", f =>
            {
                check((string)f.GetType().GetField("msgbox_text", c_Any).GetValue(f));
                f.DialogResult = result;
            });
        }

        /// <summary>Queues the file dialog answer: the file name typed and Open clicked.</summary>
        public static void AnswerFile(string path)
        {
            Answer("DialogForm", f =>
            {
                object dialog = f.GetType().GetField("owner", c_Any).GetValue(f);
                // The user first goes to the file's folder: the dialog may open in a folder since deleted.
                object view = Field<object>(dialog, "mwfFileView");
                view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, System.IO.Path.GetDirectoryName(path) });
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == s_Host || form is MainForm || !form.Visible || !s_Seen.Add(form))
                {
                    continue;
                }
                string type = form.GetType().Name;
                if (s_Answers.Count > 0 && s_Answers.Peek().Key == type)
                {
                    // Answered from the message loop, not from the timer tick, so an answer may
                    // itself open a dialog that the timer then answers.
                    Form dialog = form;
                    Action<Form> answer = s_Answers.Dequeue().Value;
                    s_Host.BeginInvoke((MethodInvoker)(() =>
                    {
                        try { answer(dialog); }
                        catch (Exception ex) { s_Unexpected.Add(ex.ToString()); dialog.DialogResult = DialogResult.Cancel; }
                    }));
                }
                else
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", c_Any);
                    s_Unexpected.Add("unexpected " + type + " " + (text != null ? text.GetValue(form) : form.Text));
                    form.DialogResult = DialogResult.Cancel;
                }
            }
            s_Seen.IntersectWith(Application.OpenForms.Cast<Form>());
        }

        /// <summary>A private field of a form or dialog, such as one of its controls.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, c_Any | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Clicks a button, or a link label as the user does.</summary>
        public static void Click(Control control)
        {
            var link = control as LinkLabel;
            if (link == null)
            {
                ((Button)control).PerformClick();
                return;
            }
            typeof(LinkLabel).GetMethod("OnLinkClicked", c_Any).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }
    }
}
