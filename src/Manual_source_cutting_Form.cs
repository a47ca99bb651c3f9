/*
 * Dialog for cutting a source from ready signal arrays: it shows and edits the list of array files
 * and four optional point numbers kept in Form1.Settings. The constructor copies the current
 * settings into the controls, and the file button replaces the pending list held in chosen_files.
 * OK parses the four fields with Read_number and, only when all of them succeed, writes the list
 * and the numbers back to the static settings and closes with DialogResult.OK. Cancel closes
 * without writing anything, and neither path calls Setting_change, so the settings file is not
 * touched here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bsaips
{
    // Окно ручной нарезки источника из готового массива: выбор файлов с массивами и номеров точек источника
    public class Manual_source_cutting_Form : Form
    {
        private Label Description_label;
        private Button Choose_files_button;
        private TextBox Files_textBox;
        private Label Left_zero_label;
        private TextBox Left_zero_textBox;
        private Label Right_zero_label;
        private TextBox Right_zero_textBox;
        private Label Center_label;
        private TextBox Center_textBox;
        private Label Source_lenght_label;
        private TextBox Source_lenght_textBox;
        private Button OK_button;
        private Button Cancel_button;

        //выбранные файлы с готовыми массивами
        private string[] chosen_files;

        public Manual_source_cutting_Form()
        {
            InitializeComponent();

            // A null list in settings becomes an empty array, so the text box simply shows no
            // files.
            chosen_files = Form1.Settings.way_to_initial_file_mass;
            if (chosen_files == null)
                chosen_files = new string[0];
            Files_textBox.Lines = chosen_files;

            // Concatenating an empty string with a null int? gives an empty string, so an unset
            // value appears as an empty field, which Read_number turns back into null on OK.
            Left_zero_textBox.Text = "" + Form1.Settings.manual_left_zero_number;
            Right_zero_textBox.Text = "" + Form1.Settings.manual_right_zero_number;
            Center_textBox.Text = "" + Form1.Settings.manual_center_number;
            Source_lenght_textBox.Text = "" + Form1.Settings.manual_source_lenght_point;
        }

        private void InitializeComponent()
        {
            this.Description_label = new Label();
            this.Choose_files_button = new Button();
            this.Files_textBox = new TextBox();
            this.Left_zero_label = new Label();
            this.Left_zero_textBox = new TextBox();
            this.Right_zero_label = new Label();
            this.Right_zero_textBox = new TextBox();
            this.Center_label = new Label();
            this.Center_textBox = new TextBox();
            this.Source_lenght_label = new Label();
            this.Source_lenght_textBox = new TextBox();
            this.OK_button = new Button();
            this.Cancel_button = new Button();
            this.SuspendLayout();
            // 
            // Description_label
            // 
            this.Description_label.Size = new Size(600, 58);
            this.Description_label.Location = new Point(12, 12);
            this.Description_label.Name = "Description_label";
            this.Description_label.Text =
                "Файлы с готовыми массивами сигнала: числа через пробел, табуляцию или с новой строки, 0,1 с в точке. " +
                "Номера точек отсчитываются от 0 (первое число в файле - точка 0). " +
                "Пустое поле - значение определяется автоматически (по другим полям, сверткой или по середине массива).";
            // 
            // Choose_files_button
            // 
            this.Choose_files_button.Location = new Point(12, 75);
            this.Choose_files_button.Name = "Choose_files_button";
            this.Choose_files_button.Size = new Size(160, 28);
            this.Choose_files_button.Text = "Выбрать файлы...";
            this.Choose_files_button.Click += new EventHandler(this.Choose_files_button_Click);
            // 
            // Files_textBox
            // 
            this.Files_textBox.Location = new Point(12, 110);
            this.Files_textBox.Multiline = true;
            this.Files_textBox.Name = "Files_textBox";
            this.Files_textBox.ReadOnly = true;
            this.Files_textBox.ScrollBars = ScrollBars.Both;
            this.Files_textBox.Size = new Size(600, 95);
            this.Files_textBox.WordWrap = false;
            // 
            // Left_zero_label
            // 
            this.Left_zero_label.AutoSize = true;
            this.Left_zero_label.Location = new Point(12, 223);
            this.Left_zero_label.Name = "Left_zero_label";
            this.Left_zero_label.Text = "Номер точки левого нуля источника:";
            // 
            // Left_zero_textBox
            // 
            this.Left_zero_textBox.Location = new Point(400, 220);
            this.Left_zero_textBox.Name = "Left_zero_textBox";
            this.Left_zero_textBox.Size = new Size(110, 22);
            // 
            // Right_zero_label
            // 
            this.Right_zero_label.AutoSize = true;
            this.Right_zero_label.Location = new Point(12, 255);
            this.Right_zero_label.Name = "Right_zero_label";
            this.Right_zero_label.Text = "Номер точки правого нуля источника:";
            // 
            // Right_zero_textBox
            // 
            this.Right_zero_textBox.Location = new Point(400, 252);
            this.Right_zero_textBox.Name = "Right_zero_textBox";
            this.Right_zero_textBox.Size = new Size(110, 22);
            // 
            // Center_label
            // 
            this.Center_label.AutoSize = true;
            this.Center_label.Location = new Point(12, 287);
            this.Center_label.Name = "Center_label";
            this.Center_label.Text = "Номер точки кульминации (центра) источника:";
            // 
            // Center_textBox
            // 
            this.Center_textBox.Location = new Point(400, 284);
            this.Center_textBox.Name = "Center_textBox";
            this.Center_textBox.Size = new Size(110, 22);
            // 
            // Source_lenght_label
            // 
            this.Source_lenght_label.AutoSize = true;
            this.Source_lenght_label.Location = new Point(12, 319);
            this.Source_lenght_label.Name = "Source_lenght_label";
            this.Source_lenght_label.Text = "Длина источника в точках:";
            // 
            // Source_lenght_textBox
            // 
            this.Source_lenght_textBox.Location = new Point(400, 316);
            this.Source_lenght_textBox.Name = "Source_lenght_textBox";
            this.Source_lenght_textBox.Size = new Size(110, 22);
            // 
            // OK_button
            // 
            this.OK_button.Location = new Point(412, 360);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new Size(95, 28);
            this.OK_button.Text = "OK";
            this.OK_button.Click += new EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.Location = new Point(517, 360);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(95, 28);
            this.Cancel_button.Text = "Отмена";
            // 
            // Manual_source_cutting_Form
            // 
            this.AcceptButton = this.OK_button;
            this.CancelButton = this.Cancel_button;
            this.ClientSize = new Size(624, 400);
            this.Controls.Add(this.Description_label);
            this.Controls.Add(this.Choose_files_button);
            this.Controls.Add(this.Files_textBox);
            this.Controls.Add(this.Left_zero_label);
            this.Controls.Add(this.Left_zero_textBox);
            this.Controls.Add(this.Right_zero_label);
            this.Controls.Add(this.Right_zero_textBox);
            this.Controls.Add(this.Center_label);
            this.Controls.Add(this.Center_textBox);
            this.Controls.Add(this.Source_lenght_label);
            this.Controls.Add(this.Source_lenght_textBox);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Cancel_button);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Manual_source_cutting_Form";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Нарезка источника из готового массива";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Choose_files_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Several files can be picked at once, and the whole selection replaces the previous
            // list rather than adding to it.
            dialog.Multiselect = true;
            dialog.Title = "Файлы с готовыми массивами сигнала";
            if (!string.IsNullOrEmpty(Form1.Settings.initial_directory_for_data_file_open_file_dialog))
                dialog.InitialDirectory = Form1.Settings.initial_directory_for_data_file_open_file_dialog;
            // If the dialog is cancelled, chosen_files and the text box keep their previous
            // contents.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                chosen_files = dialog.FileNames;
                Files_textBox.Lines = chosen_files;
            }
        }

        //пустое поле - null (значение вычисляется автоматически), иначе должно быть целое число
        private bool Read_number(TextBox text_box, Label label, out int? number)
        {
            number = null;
            string text = text_box.Text.Trim();
            // Whitespace-only input counts as empty, so it yields null and returns true.
            if (text == "")
                return true;
            int value;
            // int.TryParse accepts only whole numbers in the current culture, so input such as
            // "12.5" or "12a" is rejected with a message.
            if (!int.TryParse(text, out value))
            {
                // TrimEnd removes the trailing colon so the label text can be quoted inside the
                // message.
                MessageBox.Show("Поле \"" + label.Text.TrimEnd(':') + "\" должно содержать целое число или быть пустым " +
                    "(тогда значение определяется автоматически). Сейчас в нем записано: '" + text + "'.");
                // Focus returns to the bad field, and returning false tells OK_button_Click to
                // stop.
                text_box.Focus();
                return false;
            }
            number = value;
            return true;
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            int? left_zero, right_zero, center, source_lenght;
            // The fields are checked in order and the first invalid one stops the handler; because
            // nothing is stored until all four pass, a rejected OK leaves Form1.Settings
            // unchanged.
            if (!Read_number(Left_zero_textBox, Left_zero_label, out left_zero)) return;
            if (!Read_number(Right_zero_textBox, Right_zero_label, out right_zero)) return;
            if (!Read_number(Center_textBox, Center_label, out center)) return;
            if (!Read_number(Source_lenght_textBox, Source_lenght_label, out source_lenght)) return;

            Form1.Settings.way_to_initial_file_mass = chosen_files;
            Form1.Settings.manual_left_zero_number = left_zero;
            Form1.Settings.manual_right_zero_number = right_zero;
            Form1.Settings.manual_center_number = center;
            Form1.Settings.manual_source_lenght_point = source_lenght;

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
