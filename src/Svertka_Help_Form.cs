/*
 * Fixed help dialog with a static text on the convolution modes used to refine the culmination
 * moment; it only builds a label and a close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bsaips
{
    // Окно справки о режимах свертки (список Svertka_regime_listBox главного окна)
    public class Svertka_Help_Form : Form
    {
        private Label Svertka_help_label;
        private Button Close_button;

        public Svertka_Help_Form()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Svertka_help_label = new Label();
            this.Close_button = new Button();
            this.SuspendLayout();
            // 
            // Svertka_help_label
            // 
            this.Svertka_help_label.Size = new Size(700, 390);
            this.Svertka_help_label.Location = new Point(12, 12);
            this.Svertka_help_label.Name = "Svertka_help_label";
            this.Svertka_help_label.Text =
                "Свертка уточняет момент кульминации источника.\n\n" +
                "Вокруг ожидаемого момента кульминации (рассчитанного по координатам источника, взятого из списка источников " +
                "или, при нарезке из готового массива, заданного вручную) вырезается участок записи с запасом. " +
                "Сигнал на нем сдвигается вверх так, чтобы не было отрицательных значений, сглаживается медианным фильтром " +
                "с окном 1,5 с и сворачивается с диаграммой направленности луча вида (sin x / x)^2, длина которой равна " +
                "длине источника (425 с / cos δ, при нарезке из готового массива - длине, заданной вручную или вычисленной по нулям). " +
                "Точка максимума свертки принимается за момент кульминации: вокруг нее вырезается источник, " +
                "по ней же вычисляется прямое восхождение источника по наблюдениям.\n\n" +
                "Режимы свертки:\n\n" +
                "мерцания - с диаграммой направленности сворачивается не сам сигнал, а модуль разности отсчетов, " +
                "отстоящих друг от друга на 1,5 с: |y(t + 1,5 с) - y(t)|, то есть величина быстрых флуктуаций сигнала. " +
                "Кульминация находится по максимуму мерцаний, а не по максимуму мощности. " +
                "Свертка ведется с исходным разрешением записи.\n\n" +
                "исходный сигнал - сигнал после медианного фильтра усредняется по 1 с (среднее по каждой секунде), " +
                "и с диаграммой направленности сворачивается сам этот усредненный сигнал. " +
                "Найденная секунда переводится обратно в номер точки записи.\n\n" +
                "нет - свертка не выполняется: за момент кульминации берется ожидаемый (по координатам источника, " +
                "по точке кульминации из списка источников или по значениям, введенным вручную). " +
                "Медианная фильтрация перед сверткой тоже не делается.\n\n" +
                "Медианный фильтр перед сверткой нужен только для поиска момента кульминации. Сама вырезанная запись источника " +
                "обрабатывается медианным фильтром, только если отмечен флажок медианного фильтра.";
            // 
            // Close_button
            // 
            this.Close_button.Location = new Point(617, 410);
            this.Close_button.Name = "Close_button";
            this.Close_button.Size = new Size(95, 28);
            this.Close_button.Text = "Закрыть";
            this.Close_button.Click += new EventHandler(this.Close_button_Click);
            // 
            // Svertka_Help_Form
            // 
            this.ClientSize = new Size(724, 450);
            this.Controls.Add(this.Svertka_help_label);
            this.Controls.Add(this.Close_button);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Svertka_Help_Form";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Режимы свертки";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Close_button_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
