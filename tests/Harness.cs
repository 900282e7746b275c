extern alias prog;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using prog::SettingPribors;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Paths of the repository and of the program's folder (the tests run from the folder that
    /// holds SettingPribors.exe, its DB folder and conf.ini).
    /// </summary>
    static class Paths
    {
        public static string Bin { get { return Application.StartupPath; } }
        public static string Root { get { return Path.GetFullPath(Path.Combine(Bin, "../../..")); } }
        public static string ConfIni { get { return Path.Combine(Bin, "conf.ini"); } }

        /// <summary>A fresh folder under /tmp.</summary>
        public static string NewTemp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A copy of the bundled DB folder.</summary>
        public static string CopyDb()
        {
            string dir = NewTemp();
            foreach (string f in Directory.GetFiles(Path.Combine(Bin, "DB")))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            return dir;
        }
    }

    static class Reflect
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object o, string name, params object[] args)
        {
            foreach (MethodInfo m in o.GetType().GetMethods(All))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(o, args);
            throw new MissingMethodException(o.GetType().Name, name);
        }

        public static T Get<T>(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, All);
            if (f != null) return (T)f.GetValue(o);
            return (T)o.GetType().GetProperty(name, All).GetValue(o, null);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }
    }

    /// <summary>
    /// Answers the modal windows a test meets, on the thread that opens them: a WinForms timer
    /// (it ticks inside a modal loop too) looks at the open forms. Message boxes are recorded
    /// and answered with Answer; other dialogs go to the handler registered for their type.
    /// </summary>
    class Dialogs : IDisposable
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
        readonly List<Form> seen = new List<Form>();
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;

        public Dialogs()
        {
            timer.Interval = 100;
            timer.Tick += delegate { Look(); };
            timer.Start();
        }

        public void On<T>(Action<T> handler) where T : Form
        {
            lock (handlers) handlers[typeof(T)] = delegate (Form f) { handler((T)f); };
        }

        public string Last
        {
            get { lock (Messages) return Messages.Count == 0 ? null : Messages[Messages.Count - 1]; }
        }

        void Look()
        {
            foreach (Form f in new List<Form>(EnumerateForms()))
            {
                // only the windows of this thread: another test's leftover window is not ours
                if (!f.Visible || seen.Contains(f) || f.InvokeRequired) continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    seen.Add(f);
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    lock (Messages) Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.DialogResult = Answer;
                    continue;
                }
                Action<Form> h;
                lock (handlers) handlers.TryGetValue(f.GetType(), out h);
                if (h != null)
                {
                    seen.Add(f);
                    h(f);
                }
            }
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// The program as a user runs it: Form1 shown on its own UI thread with a message loop (so
    /// the port thread starts and its BeginInvoke calls run), plus the dialog answerer.
    /// </summary>
    class ProgramHost : IDisposable
    {
        public Form1 Form;
        public Dialogs Dialogs;
        readonly Thread ui;

        public ProgramHost()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception error = null;
            ui = new Thread(delegate ()
            {
                try
                {
                    Dialogs = new Dialogs();
                    Form = new Form1();
                    Form.Shown += delegate { ready.Set(); };
                }
                catch (Exception e)
                {
                    error = e;
                    ready.Set();
                }
                if (error == null) Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
            if (error != null) throw error;
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>Calls a (private) method of Form1 on the UI thread.</summary>
        public object Call(string name, params object[] args)
        {
            return Ui(delegate { return Reflect.Call(Form, name, args); });
        }

        /// <summary>Starts a handler that opens a modal dialog, without waiting for it.</summary>
        public void Post(string name, params object[] args)
        {
            Form.BeginInvoke((Action)delegate { Reflect.Call(Form, name, args); });
        }

        public T Get<T>(string name)
        {
            return Ui(delegate { return Reflect.Get<T>(Form, name); });
        }

        public bool Wait(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Ui(condition)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>Waits until the panel is found and no command is queued.</summary>
        public void WaitIdle(int seconds)
        {
            Xunit.Assert.True(Wait(delegate { return Reflect.Get<bool>(Form, "isConnect") && Reflect.Get<System.Collections.Queue>(Form, "queue").Count == 0; }, seconds), "panel not idle");
        }

        public void Dispose()
        {
            // the port thread is stopped first, so exitForm's abort loop finds it finished
            Thread port = Get<Thread>("tr");
            if (port != null)
            {
                port.Abort();
                port.Join(5000);
            }
            Dialogs.Answer = DialogResult.OK;
            Ui(delegate { Form.Close(); });
            ui.Join(10000);
        }
    }

    /// <summary>
    /// The panel stand-in (stubs/panel) on /dev/ttyUSB0 with its own image file and FIFO.
    /// </summary>
    class PanelStandIn : IDisposable
    {
        readonly Process process;
        public readonly string ImagePath;
        public readonly string Fifo;

        public PanelStandIn(string imagePath = null)
        {
            string dir = Paths.NewTemp();
            ImagePath = imagePath ?? Path.Combine(dir, "image.bin");
            Fifo = Path.Combine(dir, "panel.fifo");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Paths.Root, "stubs/panel/bin/Debug/panel.exe") + "\" \"" + ImagePath + "\" \"" + Fifo + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardError = true;
            process = Process.Start(psi);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("ready")) { }
            // the rest of the log is kept (and read, so the stand-in never blocks on a full pipe)
            Thread reader = new Thread(delegate ()
            {
                string l;
                while ((l = process.StandardOutput.ReadLine()) != null)
                    lock (log) log.Add(l);
            });
            reader.IsBackground = true;
            reader.Start();
        }

        readonly List<string> log = new List<string>();

        /// <summary>How many times the stand-in logged this line (e.g. "R 209").</summary>
        public int Count(string line)
        {
            lock (log) return log.FindAll(delegate (string l) { return l == line; }).Count;
        }

        public void Send(string command)
        {
            using (FileStream fs = new FileStream(Fifo, FileMode.Open, FileAccess.Write))
            {
                byte[] b = Encoding.UTF8.GetBytes(command + "\n");
                fs.Write(b, 0, b.Length);
            }
        }

        public byte[] Image
        {
            get { return File.ReadAllBytes(ImagePath); }
        }

        public void Dispose()
        {
            if (process.HasExited) return;
            Send("quit");
            if (!process.WaitForExit(5000)) process.Kill();
        }
    }
}
