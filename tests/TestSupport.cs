/*
 * Test helpers that drive the WinForms program through reflection and start the Python camera
 * process. UI calls private handlers and reads or writes private fields by name, pumps the message
 * loop until a condition holds, and answers modal dialogs from UI-thread timers set up before the
 * call that shows them. CameraStub starts camera.py on free ports and blocks until the process
 * prints that it is ready, and Dispose ends it. Tests run one at a time, because they share the
 * current directory, environment variables and the registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace _350Client.Tests
{
    /// <summary>
    /// Drives Form1 and its windows the way a user does: private handlers are called by name,
    /// and the message loop is pumped until the program has done its work.
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// Covers both instance and static members, whether public or private.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args)
        {
            // A Type passed as the target means a static method; it is then invoked with a null
            // instance.
            Type t = target as Type ?? target.GetType();
            MethodInfo m = null;
            // DeclaredOnly is searched level by level up the base types, since private methods of
            // a base class are not returned from the derived type. The first method whose name and
            // parameter count match is taken, and parameter types are not compared.
            for (Type c = t; c != null && m == null; c = c.BaseType)
            {
                foreach (MethodInfo mi in c.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == method && mi.GetParameters().Length == args.Length)
                    {
                        m = mi;
                        break;
                    }
                }
            }
            try
            {
                return m.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets tests see the program's own exception type
                // instead of the reflection wrapper.
                throw e.InnerException;
            }
        }

        /// <summary>Clicks a handler that takes (sender, EventArgs).</summary>
        public static void Click(object target, string handler)
        {
            // The sender is null, so handlers that read sender will not find a control there.
            Call(target, handler, null, EventArgs.Empty);
        }

        public static T Get<T>(object target, string name)
        {
            // Walks up the base types for the same reason as Call: private fields are
            // declared-only.
            for (Type c = target.GetType(); c != null; c = c.BaseType)
            {
                FieldInfo f = c.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return (T)f.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            for (Type c = target.GetType(); c != null; c = c.BaseType)
            {
                FieldInfo f = c.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Pumps the message loop until the condition holds; false after the time limit.</summary>
        public static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            // Each round pumps pending messages first and then checks the condition, so work
            // queued on the UI thread can make the condition true. The loop sleeps 10 ms between
            // checks.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(10);
            }
            // One last check after the time limit lets a condition that became true during the
            // final sleep still count.
            return condition();
        }

        public static void Pump(int milliseconds)
        {
            // A condition that is never true turns Until into a fixed-length pump.
            Until(() => false, milliseconds);
        }

        /// <summary>Shows the main window as Program.Main creates it.</summary>
        public static Form1 StartMain(string arg = null)
        {
            Form1 f = arg == null ? new Form1() : new Form1(arg);
            f.Show();
            // Gives the new window's queued messages 200 ms to run before the test touches it.
            Pump(200);
            return f;
        }

        /// <summary>Runs the action on the next message box, from a timer on the UI thread.</summary>
        public static void OnMessageBox(Action<Form> action)
        {
            // A WinForms timer ticks on the UI thread even inside the modal loop of a message box,
            // so it must be started before the call that shows the box.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // The timer is stopped before the action runs, so the action runs for only
                        // one box.
                        t.Stop();
                        action(open);
                        return;
                    }
                }
            };
            t.Start();
        }

        /// <summary>Answers the next message box with the given button.</summary>
        public static void AnswerNextMessageBox(DialogResult answer)
        {
            OnMessageBox(box =>
            {
                box.DialogResult = answer;
                box.Close();
            });
        }

        /// <summary>Runs the action on the next open form of type T (a dialog shown modally), from a timer on the UI thread.</summary>
        public static void OnDialog<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The form must be visible, which skips instances of T that were created but
                    // not yet shown.
                    if (open is T && open.Visible)
                    {
                        t.Stop();
                        action((T)open);
                        return;
                    }
                }
            };
            t.Start();
        }

        public static string RepoDir
        {
            get
            {
                string d = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs from the test binaries toward the root until it finds a directory
                // containing stubs; it returns null if it reaches the root without finding one.
                while (d != null && !Directory.Exists(Path.Combine(d, "stubs")))
                {
                    d = Path.GetDirectoryName(d);
                }
                return d;
            }
        }

        static readonly Random s_ports = new Random();

        /// <summary>A free port in the range the camera dialog takes (1025 to 9999).</summary>
        public static int FreePort()
        {
            // Starts at a random port from 2000 to 8999 and counts up until a loopback bind
            // succeeds. The listener is stopped again, so the port is only known to be free at the
            // moment of the check.
            for (int port = s_ports.Next(2000, 9000); ; port++)
            {
                try
                {
                    TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, port);
                    l.Start();
                    l.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
        }
    }

    /// <summary>The camera stand-in from stubs/camera, started for one test.</summary>
    public sealed class CameraStub : IDisposable
    {
        public readonly int Port;
        /// <summary>
        /// The field initializer runs before the constructor body, so this port is chosen before
        /// Port.
        /// </summary>
        public readonly int RtspPort = UI.FreePort();
        readonly Process m_proc;

        public CameraStub(string arguments, int port = 0)
        {
            Port = port == 0 ? UI.FreePort() : port;
            // The -u flag makes Python write its output unbuffered, so the ready line reaches
            // OutputDataReceived as soon as it is printed.
            ProcessStartInfo psi = new ProcessStartInfo("python3",
                "-u \"" + Path.Combine(UI.RepoDir, "stubs", "camera", "camera.py") + "\" --port " + Port + " --rtsp-port " + RtspPort + " " + arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            ManualResetEvent ready = new ManualResetEvent(false);
            m_proc = new Process { StartInfo = psi };
            m_proc.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null && e.Data.Contains("camera ready"))
                {
                    ready.Set();
                }
            };
            m_proc.Start();
            m_proc.BeginOutputReadLine();
            // Blocks for up to 20 seconds for the line containing camera ready, and throws
            // TimeoutException if it never comes.
            if (ready.WaitOne(20000))
            {
                return;
            }
            throw new TimeoutException("camera stand-in did not start");
        }

        public void Dispose()
        {
            try
            {
                if (!m_proc.HasExited)
                {
                    // Kills the process only if it is still running, then waits up to 3 seconds
                    // for it to exit. An InvalidOperationException from these process calls is
                    // ignored.
                    m_proc.Kill();
                }
                m_proc.WaitForExit(3000);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
