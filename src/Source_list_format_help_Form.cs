/*
 * Fixed help dialog describing the sources.txt line formats for the two cutting modes; it builds
 * three text labels and a close button and reads no settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bsaips
{
    // Окно справки о формате списка источников sources.txt для двух режимов нарезки
    public class Source_list_format_help_Form : Form
    {
        private Label Common_label;
        /// <summary>
        /// The two mode labels are internal, unlike the other controls, so code outside the form
        /// can reach them.
        /// </summary>
        internal Label List_by_alpha_and_delta_label;
        internal Label List_by_culnination_point_and_beam_number_label;
        private Button Close_button;

        public Source_list_format_help_Form()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Common_label = new Label();
            this.List_by_alpha_and_delta_label = new Label();
            this.List_by_culnination_point_and_beam_number_label = new Label();
            this.Close_button = new Button();
            this.SuspendLayout();
            // 
            // Common_label
            // 
            this.Common_label.Size = new Size(740, 75);
            this.Common_label.Location = new Point(12, 12);
            this.Common_label.Name = "Common_label";
            this.Common_label.Text =
                "Список источников - файл sources.txt в папке исполняемого файла программы. Одна строка - один источник, " +
                "числа разделяются пробелами или табуляциями. Если в главном окне отмечено, что список содержит имена " +
                "источников, первым в строке стоит имя (одно слово без пробелов); иначе имени в строке нет и она начинается " +
                "сразу с чисел. Строки, которые не удается прочитать, пропускаются. Описание текущего режима нарезки " +
                "выделено, другого - серое.";
            // 
            // List_by_alpha_and_delta_label
            // 
            this.List_by_alpha_and_delta_label.Size = new Size(740, 110);
            this.List_by_alpha_and_delta_label.Location = new Point(12, 95);
            this.List_by_alpha_and_delta_label.Name = "List_by_alpha_and_delta_label";
            this.List_by_alpha_and_delta_label.Text =
                "Нарезка по прямому восхождению и склонению:\n" +
                "    [имя]  a_h  a_m  a_s  d_deg  d_min  d_s\n" +
                "a_h a_m a_s - прямое восхождение (часы, минуты, секунды), d_deg d_min d_s - склонение (градусы, минуты, " +
                "секунды), на год координат, заданный в главном окне. Числа могут быть дробными, десятичный разделитель - точка. " +
                "Южное склонение - минус перед градусами (если градусов 0 - перед минутами): знак переносится на все три " +
                "числа склонения. Числа после шестого не читаются.\n" +
                "Пример:  3C48  01 37 41.3  33 09 35";
            // 
            // List_by_culnination_point_and_beam_number_label
            // 
            this.List_by_culnination_point_and_beam_number_label.Size = new Size(740, 150);
            this.List_by_culnination_point_and_beam_number_label.Location = new Point(12, 215);
            this.List_by_culnination_point_and_beam_number_label.Name = "List_by_culnination_point_and_beam_number_label";
            this.List_by_culnination_point_and_beam_number_label.Text =
                "Нарезка по точке кульминации и номеру луча:\n" +
                "    [имя]  точка_кульминации  регистратор  модуль  луч  первая_полоса  последняя_полоса\n" +
                "            [доп_луч  первая_полоса  последняя_полоса]\n" +
                "Все числа целые и положительные. Точка кульминации - номер точки записи, в которой источник кульминирует; " +
                "луч - номер основного луча; полосы - первая и последняя полосы основного луча (если перепутаны, " +
                "меняются местами). Последние три числа - дополнительный луч и его полосы - можно не писать.\n" +
                "Для данных RK16 читаются только точка кульминации (1-е число) и луч (4-е число): регистратор и модуль " +
                "не используются, но должны стоять в строке, полосы не читаются.\n" +
                "Пример:  3C48  1850  1  2  15  1  6";
            // 
            // Close_button
            // 
            this.Close_button.Location = new Point(657, 375);
            this.Close_button.Name = "Close_button";
            this.Close_button.Size = new Size(95, 28);
            this.Close_button.Text = "Закрыть";
            this.Close_button.Click += new EventHandler(this.Close_button_Click);
            // 
            // Source_list_format_help_Form
            // 
            this.ClientSize = new Size(764, 415);
            this.Controls.Add(this.Common_label);
            this.Controls.Add(this.List_by_alpha_and_delta_label);
            this.Controls.Add(this.List_by_culnination_point_and_beam_number_label);
            this.Controls.Add(this.Close_button);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Source_list_format_help_Form";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Формат списка источников";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Close_button_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
