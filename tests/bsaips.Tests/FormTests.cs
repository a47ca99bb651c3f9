/*
 * Builds the main window without showing it, then checks its tabs, named controls and help
 * buttons. Controls_of walks the whole control tree, since the named controls are nested inside
 * containers rather than being direct children of the form.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace bsaips.Tests
{
    public class FormTests
    {
        // Главное окно создается, и на его вкладках есть элементы, которые читают задания
        [Fact]
        public void Main_form_has_its_tabs_and_controls()
        {
            using (Form1 form = new Form1())
            {
                // The tab count is fixed at eight, so adding or removing a tab breaks this test.
                Assert.Equal(8, form.TabControl_main.TabPages.Count);
                Control[] all = Controls_of(form).ToArray();
                // Each name must match a Control.Name somewhere in the tree, not only among direct
                // children.
                foreach (string name in new[] { "Start_button", "Short_data_radiobutton", "Long_data_radioButton", "RK16_radioButton",
                    "Cutting_and_processing_sourse_radioButton", "CME_tracing_radioButton", "CME_velocity_radioButton", "Others_radioButton",
                    "begin_day_textBox", "end_year_textBox", "Band_number_listBox", "Svertka_regime_listBox" })
                    Assert.Contains(all, c => c.Name == name);
                Assert.True(form.begin_year_textBox.Parent is Control);
            }
        }

        // Каждая кнопка «?» на вкладках показывает свою справку: окно сообщения или окно справки
        [Fact]
        public void Every_help_button_shows_its_help()
        {
            using (Form1 form = new Form1())
            {
                // Help buttons are found by their text alone, and exactly 19 are expected.
                Button[] help = Controls_of(form).OfType<Button>().Where(b => b.Text == "?").ToArray();
                Assert.Equal(19, help.Length);
                foreach (Button button in help)
                {
                    // OnClick is protected, so it is called through reflection. It raises Click
                    // even though the form is never shown; PerformClick does nothing for a control
                    // that cannot be selected.
                    var messages = Program_runner.Run(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty }));
                    Form[] windows = Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray();
                    // A message counts as help only when it is longer than 40 characters. A
                    // message plus a new window, or neither, makes the sum differ from 1, and the
                    // failure names the button.
                    Assert.True(messages.Count(m => m.Length > 40) + windows.Length == 1, button.Name);
                    // Closing the windows keeps them out of the next button's count.
                    foreach (Form window in windows)
                        window.Close();
                }
            }
        }

        /// <summary>
        /// Depth-first and pre-order: each control is yielded before its children, recursing
        /// through every nested container.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> Controls_of(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls_of(c))
                    yield return child;
            }
        }
    }
}
