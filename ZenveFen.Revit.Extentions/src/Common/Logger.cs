using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Common
{
    /// <summary>
    /// The log of a command run: the lines that the command writes, each with the element it is
    /// about when there is one, shown to the user at the end. Init starts a new log, Dispose drops
    /// it.
    /// </summary>
    public static class Logger
    {
        private static readonly List<Tuple<string, Element>> Entries = new List<Tuple<string, Element>>();
        private static string _logFilePath;
        private static bool _printLocation;

        /// <summary>
        /// Called with the log window before it is shown, e.g. to widen it.
        /// </summary>
        public static Action<Form> BeforeShow { get; set; }

        /// <summary>
        /// Starts a new log. With writeToFile each line is also written to ZenveFen.log in the
        /// temporary folder; with IsIncrementalBackup the previous log file is kept with a time
        /// stamp first. With printLocation each line starts with the method that wrote it.
        /// </summary>
        public static void Init(bool writeToFile = false, bool IsIncrementalBackup = false, bool printLocation = false)
        {
            Entries.Clear();
            BeforeShow = null;
            _printLocation = printLocation;
            _logFilePath = null;
            if (!writeToFile)
                return;

            _logFilePath = Path.Combine(Path.GetTempPath(), "ZenveFen.log");
            try
            {
                if (IsIncrementalBackup && File.Exists(_logFilePath))
                    File.Copy(_logFilePath, _logFilePath + "." + DateTime.Now.ToString("yyyyMMddHHmmss"), true);
                File.WriteAllText(_logFilePath, string.Empty);
            }
            catch (IOException)
            {
                _logFilePath = null;
            }
        }

        public static void WriteLine(string text)
        {
            Add(text, null, new StackFrame(1));
        }

        public static void WriteLine(string text, Element element)
        {
            Add(text, element, new StackFrame(1));
        }

        public static bool HasEntries()
        {
            return Entries.Count > 0;
        }

        /// <summary>
        /// Shows the lines in a window with the title; modal waits until the user closes it.
        /// </summary>
        public static void Show(string title, bool modal)
        {
            var form = NewForm(title);
            form.Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Text = string.Join(Environment.NewLine, Entries.Select(entry => entry.Item1))
            });
            ShowForm(form, modal);
        }

        /// <summary>
        /// Shows the lines in a list; selecting lines calls selectionChanged with the list, whose
        /// rows hold the elements of the lines (see DataGridViewSelectionChangedEvents).
        /// </summary>
        public static void ShowLoggerWithElementSelection(string title, EventHandler selectionChanged)
        {
            var form = NewForm(title);
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Message", title);
            foreach (var entry in Entries)
            {
                int index = grid.Rows.Add(entry.Item1);
                grid.Rows[index].Tag = entry.Item2;
            }
            if (selectionChanged != null)
                grid.SelectionChanged += selectionChanged;
            form.Controls.Add(grid);
            ShowForm(form, true);
        }

        public static void Dispose()
        {
            Entries.Clear();
            BeforeShow = null;
            _logFilePath = null;
        }

        private static void Add(string text, Element element, StackFrame caller)
        {
            if (_printLocation)
            {
                var method = caller.GetMethod();
                text = method.DeclaringType?.Name + "." + method.Name + ": " + text;
            }
            Entries.Add(Tuple.Create(text, element));
            if (_logFilePath != null)
            {
                try
                {
                    File.AppendAllText(_logFilePath, text + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }

        private static Form NewForm(string title)
        {
            return new Form { Text = title, Width = 600, Height = 400, StartPosition = FormStartPosition.CenterScreen, TopMost = true };
        }

        private static void ShowForm(Form form, bool modal)
        {
            BeforeShow?.Invoke(form);
            if (modal)
            {
                using (form)
                    form.ShowDialog();
            }
            else
            {
                form.Show();
            }
        }
    }
}
