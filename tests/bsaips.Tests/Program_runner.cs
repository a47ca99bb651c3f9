/*
 * Drives Form1 the way a user would, without anything waiting on screen. Work_folder gives every
 * test a fresh temporary folder holding copies of the shipped data files, and makes it both the
 * current directory and the program's folder. Run executes an action while a timer closes each
 * modal window the action opens, keeping the texts of message boxes. Loaded_form, Press_start and
 * Click are built on Run; Control reads form fields by reflection; Hour_file writes synthetic
 * observation files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bsaips.Tests
{
    // Запуск частей программы так, как их запускает пользователь: окна сообщений и диалоги закрываются, их тексты собираются
    internal static class Program_runner
    {
        // Рабочая папка теста: текущая папка и папка "исполняемого файла" с копией поставляемых файлов данных
        internal static string Work_folder()
        {
            // The GUID makes every folder new, so no test ever sees settings, log.txt or results
            // left by another test.
            string folder = Path.Combine(Path.GetTempPath(), "bsaips_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string bin = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            // Only files whose names start with "declination" or "ideal" are copied. Settings and
            // corrections files are not, so tests that need them create or copy them.
            foreach (string file in Directory.GetFiles(bin).Where(f => Path.GetFileName(f).StartsWith("declination") || Path.GetFileName(f).StartsWith("ideal")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(folder, "Sun"));
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Sun")))
                File.Copy(file, Path.Combine(folder, "Sun", Path.GetFileName(file)));
            // Both relative paths such as "settings" and "log.txt" and paths built from the
            // program folder resolve to this folder.
            Environment.CurrentDirectory = folder;
            Form1.Settings.way_to_exe_file_directory = folder;
            return folder;
        }

        /// <summary>
        /// A WinForms timer ticks only while a message loop runs. The action runs on this thread,
        /// so ticks happen inside the modal loops of the message boxes and dialogs it opens, and an
        /// action that opens none returns an empty list.
        /// </summary>
        internal static List<string> Run(Action action, Action<Form> dialog = null)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The list is copied first because closing a form changes Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // A modal form with a private msgbox_text field is taken as a message box and
                    // its text is recorded. Any other modal form goes to dialog, if one is given;
                    // either way the form is closed afterwards.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                        messages.Add((string)text.GetValue(f));
                    else if (dialog != null)
                        dialog(f);
                    f.Close();
                }
            };
            timer.Start();
            // The timer is stopped even if the action throws, so it cannot close windows belonging
            // to later tests.
            try { action(); }
            finally { timer.Stop(); }
            return messages;
        }

        internal static Form1 Loaded_form()
        {
            Form1 form = new Form1();
            // Form1_Load is called directly with a null sender; its messages, such as a missing
            // settings file, are closed and dropped.
            Run(() => form.Form1_Load(null, EventArgs.Empty));
            return form;
        }

        internal static List<string> Press_start(Form1 form, Action<Form> dialog = null)
        {
            return Run(form.Run_automata, dialog);
        }

        internal static T Control<T>(Form1 form, string name) where T : Control
        {
            // GetField returns null for an unknown name, so a wrong name fails here with
            // NullReferenceException, and a wrong T fails with InvalidCastException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        // Нажатие кнопки формы: обработчик вызывается так же, как при щелчке
        internal static List<string> Click(Form1 form, string handler, Action<Form> dialog = null)
        {
            MethodInfo method = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            // Reflection wraps any exception thrown by the handler in TargetInvocationException.
            return Run(() => method.Invoke(form, new object[] { null, EventArgs.Empty }), dialog);
        }

        // Часовой файл наблюдений: текстовый заголовок, как его читает Current_hour, и float-отсчеты. В каждой точке (от 1)
        // fill заполняет отсчеты всех колонок modul_quantity модулей: по 8 лучей из 6 (32 для длинных данных) полос и суммарной колонки
        internal static string Hour_file(string way, DateTime begin, int point_quantity, int modul_quantity, bool long_data, Action<int, float[]> fill, string first_word = "numpar")
        {
            // The end time is begin plus the point count times the resolution in seconds, rounded.
            // For example, 36000 short points give 3597.9264, so the end is 3598 s after begin.
            DateTime end = begin.AddSeconds(Math.Round(point_quantity * (long_data ? 0.0124928 : 0.0999424)));
            string header = first_word + " 13\nfcentral 110.25\nwb_total 2.5\ndate_begin " + begin.ToString("dd.MM.yyyy") + "\ntime_begin " + begin.ToString("H:mm:ss")
                + "\ndate_end " + end.ToString("dd.MM.yyyy") + "\ntime_end " + end.ToString("H:mm:ss") + "\nmodulus " + string.Join(" ", Enumerable.Range(1, modul_quantity))
                + (long_data ? "\ntresolution 12.4928" : "\ntresolution 99.9424") + "\nnpoints " + point_quantity
                + (long_data ? "\nnbands 32\nwbands " + string.Join(" ", Enumerable.Repeat("0.078", 32))
                    + "\nfbands " + string.Join(" ", Enumerable.Range(0, 32).Select(i => (109 + i * 0.078).ToString(CultureInfo.InvariantCulture)))
                    : "\nnbands 6\nwbands 0.415 0.415 0.415 0.415 0.415 0.415\nfbands 109.2 109.6 110.0 110.4 110.8 111.2") + "\n";
            // Each point holds 8 beams per module, each with 32 bands plus the total (33) for long
            // data, or 6 bands plus the total (7) for short data. For example, 2 short modules
            // give 112 floats per point.
            float[] values = new float[modul_quantity * 8 * (long_data ? 33 : 7)];
            using (var writer = new BinaryWriter(new BufferedStream(File.Create(way), 1 << 20)))
            {
                // The header is ASCII with \n line ends, and the floats follow it directly in
                // BinaryWriter's little-endian form.
                writer.Write(Encoding.ASCII.GetBytes(header));
                for (int point = 1; point <= point_quantity; point++)
                {
                    // The same array is passed for every point, so any value that fill does not
                    // set keeps its value from the previous point.
                    fill(point, values);
                    foreach (float value in values)
                        writer.Write(value);
                }
            }
            return way;
        }

        // Одно значение во всех колонках точки
        internal static void Fill(float[] values, double value)
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = (float)value;
        }

        // Выбор папки в открытом диалоге Mono и нажатие его кнопки «OK»
        internal static Action<Form> Choose(string path)
        {
            // The modal form's private owner field holds the FolderBrowserDialog, whose
            // SelectedPath is set before OK is pressed.
            return f =>
            {
                ((FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).SelectedPath = path;
                // The OK button may be nested, so Inner searches all levels.
                Inner(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
        }

        /// <summary>
        /// Yields every descendant, each control before its own children.
        /// </summary>
        private static IEnumerable<Control> Inner(Control control)
        {
            foreach (Control child in control.Controls)
                foreach (Control c in new[] { child }.Concat(Inner(child)))
                    yield return c;
        }
    }
}
