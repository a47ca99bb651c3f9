/*
 * Fixed-size help dialog that shows a static text about the 1.5 s median filter; it only builds
 * its label and a close button and neither reads nor writes any settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bsaips
{
    // Окно справки о медианном фильтре (флажок median_filter_checkBox главного окна)
    public class Median_filter_help_window : Form
    {
        private Label Median_filter_help_label;
        private Button Close_button;

        public Median_filter_help_window()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Median_filter_help_label = new Label();
            this.Close_button = new Button();
            this.SuspendLayout();
            // 
            // Median_filter_help_label
            // 
            this.Median_filter_help_label.Size = new Size(640, 270);
            this.Median_filter_help_label.Location = new Point(12, 12);
            this.Median_filter_help_label.Name = "Median_filter_help_label";
            this.Median_filter_help_label.Text =
                "Медианный фильтр с окном 1,5 с.\n\n" +
                "Каждый отсчет записи заменяется медианой отсчетов в окне 1,5 с с центром в этом отсчете: " +
                "значения окна сортируются и берется среднее по порядку. Число точек в окне равно 1,5 с, деленным на число секунд " +
                "в точке, и округляется до нечетного (при 0,1 с в точке - 15 точек; при 1 с в точке окно состоит из одной точки " +
                "и фильтр запись не меняет). У краев записи недостающие отсчеты окна заменяются крайним значением.\n\n" +
                "Фильтр убирает короткие выбросы и импульсные помехи (короче половины окна, около 0,7 с), почти не искажая " +
                "более медленные изменения сигнала, но сглаживает и самые быстрые флуктуации мерцаний.\n\n" +
                "Если флажок отмечен, фильтром обрабатывается вырезанная запись источника в основном и дополнительном лучах, " +
                "и вся дальнейшая обработка источника идет по отфильтрованной записи. В файл сигнала источника записывается " +
                "\"Применялся ли медианный фильтр: да\" или \"нет\".\n\n" +
                "Независимо от флажка, в режимах свертки \"мерцания\" и \"исходный сигнал\" тот же фильтр применяется к копии " +
                "записи, по которой сверткой ищется момент кульминации.";
            // 
            // Close_button
            // 
            this.Close_button.Location = new Point(557, 290);
            this.Close_button.Name = "Close_button";
            this.Close_button.Size = new Size(95, 28);
            this.Close_button.Text = "Закрыть";
            this.Close_button.Click += new EventHandler(this.Close_button_Click);
            // 
            // Median_filter_help_window
            // 
            this.ClientSize = new Size(664, 330);
            this.Controls.Add(this.Median_filter_help_label);
            this.Controls.Add(this.Close_button);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Median_filter_help_window";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Медианный фильтр";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Close_button_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
