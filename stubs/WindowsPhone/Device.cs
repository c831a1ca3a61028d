// Stand-in for the phone itself (not a phone API): the device's console screen. It runs the app
// from a start page on a TextReader and TextWriter, one command a line, on a UI thread whose
// SynchronizationContext posts into the dispatcher's queue. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class Device
    {
        static readonly object gate = new object();
        static Queue<string> lines = new Queue<string>();
        static Queue<Action> work = new Queue<Action>();
        static bool ended;
        static int outstanding;

        internal static TextWriter Screen = TextWriter.Null;

        /// <summary>
        /// Starts the app made by <paramref name="start"/> at <paramref name="page"/>, runs the
        /// commands read from <paramref name="input"/> and closes the app at the end of the input.
        /// </summary>
        public static void Run(Func<Application> start, string page, TextReader input, TextWriter screen)
        {
            Screen = screen;
            lock (gate)
            {
                lines = new Queue<string>();
                work = new Queue<Action>();
                ended = false;
                outstanding = 0;
            }
            new Thread(() => Read(input)) { IsBackground = true }.Start();
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            try
            {
                IsolatedStorageSettings.ApplicationSettings.Reload();
                bool running = Guard(() =>
                {
                    start();
                    PhoneApplicationService.Current.Launch();
                    PhoneApplicationFrame.Current.Navigate(new Uri(page, UriKind.Relative));
                });
                // one typed line or posted work at a time, lines first; the page prints after each command
                bool print = true;
                while (running)
                {
                    if (print)
                    {
                        Print();
                    }
                    object next = Take(true, true);
                    print = next is string;
                    bool open = next != null;
                    running = Guard(() =>
                    {
                        if (next is Action action)
                        {
                            action();
                        }
                        else if (next is string command)
                        {
                            open = Execute(command);
                        }
                        else
                        {
                            Wait();
                        }
                    }) && open;
                }
                PhoneApplicationService.Current?.Close();
                Screen.WriteLine("(the app is closed)");
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static void Read(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                lock (gate)
                {
                    lines.Enqueue(line);
                    Monitor.PulseAll(gate);
                }
            }
            lock (gate)
            {
                ended = true;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// The next typed line (first) or posted work; null at the end of the input, or, when only
        /// work is asked for, once no work is queued or outstanding.
        /// </summary>
        static object Take(bool line, bool posted)
        {
            lock (gate)
            {
                while (true)
                {
                    if (line && lines.Count > 0)
                    {
                        return lines.Dequeue();
                    }
                    if (posted && work.Count > 0)
                    {
                        return work.Dequeue();
                    }
                    if (line ? ended : outstanding == 0)
                    {
                        return null;
                    }
                    Monitor.Wait(gate);
                }
            }
        }

        /// <summary>Prints the question and reads the answer: the next line, null at the end of the input.</summary>
        internal static string Prompt(string question)
        {
            Screen.WriteLine(question);
            return (string)Take(true, false);
        }

        /// <summary>Queues work on the UI thread.</summary>
        internal static void Post(Action action)
        {
            lock (gate)
            {
                work.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        static void Count(int change)
        {
            lock (gate)
            {
                outstanding += change;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs network replies and posted work until nothing is outstanding.</summary>
        static void Wait()
        {
            while (Take(false, true) is Action action)
            {
                action();
            }
        }

        /// <summary>Runs app code; an exception goes to Application.UnhandledException, and unhandled closes the app.</summary>
        static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception) when (Application.Current?.Handle() == true)
            {
                return true;
            }
            catch (Exception e)
            {
                Screen.WriteLine("Unhandled exception: " + e);
                return false;
            }
        }

        /// <summary>Runs one command; false when it closes the app.</summary>
        static bool Execute(string command)
        {
            string[] words = command.Split(' ', 3);
            object element = words.Length > 1 ? PhoneApplicationFrame.Current.Page.FindName(words[1]) : null;
            string text = words.Length > 2 ? words[2] : "";
            if (element is UIElement ui && !ui.IsShown)
            {
                element = null;
            }
            switch (words[0])
            {
                case "tap" when element is ButtonBase button:
                    button.Tap();
                    break;
                case "type" when element is TextBox box:
                    box.Type(text);
                    break;
                case "pick" when element is ListPicker picker && int.TryParse(text, out int index) && index >= 0 && index < picker.Shown.Count:
                    picker.SelectedIndex = index;
                    break;
                case "back":
                    return PhoneApplicationFrame.Current.GoBack();
                case "wait":
                    Wait();
                    break;
                default:
                    Screen.WriteLine("? " + command + " (tap NAME, type NAME TEXT, pick NAME INDEX, back, wait; NAME on the screen)");
                    break;
            }
            return true;
        }

        /// <summary>Prints the page: each shown named element with what it shows.</summary>
        static void Print()
        {
            PhoneApplicationPage page = PhoneApplicationFrame.Current.Page;
            Screen.WriteLine("--- " + page.GetType().Name);
            foreach (KeyValuePair<string, object> named in page.Names)
            {
                string shows = named.Value switch
                {
                    Storyboard storyboard => storyboard.Running ? "(running)" : null,
                    UIElement ui when !ui.IsShown => null,
                    TextBlock block => block.Text,
                    TextBox box => "[" + box.Text + "]",
                    CheckBox check => (check.IsChecked == true ? "[x] " : "[ ] ") + check.Content,
                    ContentControl control => "(" + control.Content + ")",
                    ListPicker picker => picker.SelectedIndex + " of " + string.Join(" | ", picker.Shown.Select(Label)),
                    Image image => image.Source?.ToString(),
                    Panel panel => (panel.Background as ImageBrush)?.ImageSource?.ToString(),
                    _ => null,
                };
                if (shows != null)
                {
                    Screen.WriteLine(named.Key + ": " + shows);
                }
            }
        }

        /// <summary>An item's text, or its Name where it has one (as the app's themes do).</summary>
        static string Label(object item)
        {
            return item as string ?? item.GetType().GetProperty("Name")?.GetValue(item) as string ?? item.ToString();
        }

        /// <summary>The UI thread's context: posts into the dispatcher's queue and counts outstanding operations.</summary>
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Device.Post(() => d(state));
            }

            public override void OperationStarted()
            {
                Count(1);
            }

            public override void OperationCompleted()
            {
                Count(-1);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
