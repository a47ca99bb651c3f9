using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using alglib;
using System.Drawing.Imaging;
using System.Xml.Schema;
using System.Xml.Serialization;

using Abstract_classes;
using DSP_classes;
using Interfaces_classes;
using Data_Processing_classes;
using Primary_Processing_classes;

namespace Big_and_useful_program_Windows_6
{
public partial class Form1 : Form
{
    public partial class Source
    {   
        // Служебные методы
        private void Service_contructor(Current_hour general_hour, List<Current_hour> current_hours, double delta_current_year_sec, int point_number_in,
            Svertka_regime svertka_regime, bool median_filter_is_needed)
        {
            // Cuts the record around point_number_in from the general hour, summed over
            // general_band_set and, if present, add_band_set. When the cut runs past an edge,
            // points are taken from the preceding or following hour file. Convolution can then
            // find the culmination. Finally the method fills the cut, culmination, zero and right
            // ascension fields and writes problems to log.
            int k, k1, k2;
            int j, moduls_number, bands_number;
            bool everythink_is_ok;
            string er_mes;
            DateTime ssmt; // дата и точное время начала записи
            DateTime next_ssmt;
            long pozition_standart, pozition;
            double[] purely_muss = null, purely_muss_in_add_band_set = null; // служебный массив для очистки входных массивов
            double[] left_pur_cut_muss, left_pur_cut_muss_add_band_set; // массивы дополнительных данных, "принцепляемых" к основным слева
            double[] right_pur_cut_muss, right_pur_cut_muss_add_band_set; // массивы дополнительных данных, "принцепляемых" к основным справа
            int muss_lenght;
            int cutting_half_lenght_in_point; // полущирина вырезаемой записи уже с запасом в точках
            int pnt_num_left_cut;
            int left_zero_load, right_zero_load;
            int left_final_cut, right_final_cut; // здесь края вырезаемой записи, в которой уже все подчищено
            int pnt_num_left_cut_add_band_set;
            string standart_way; // стандартный путь, построенный из шаблона
            bool er_in_way; // показывает, есть ли ошибка в формировании пути по стандартному шаблону
            string error_message; // сообщение об ошибке, если таковая будет
            Current_hour left_hour, right_hour; // часовые записи, предыдущая и последующая к основной, если все их данные могут понадобиться
            string left_hour_name, right_hour_name; // имена файлов с часовыми записями, следующими за основной или предыдущими ей
            double sec_in_one_point_difference; // разность присутствует между текущей записью и предыдущей или последующей записью по размеру одной точки
            bool there_are_no_differences_in_diapasons; // проверка на совпадение диапазонов записи, если файлы с общими диапазонами
            bool there_are_no_differences_in_bands; // показывает, есть ли различия в количестве активных модулей между текущей записью и записью со смежного часа
            List<int> absent_in_second_modul_number; // записывает все отсутствующие в файле с данными со смежного часа модули

            // ssmt holds the start of the general hour. The neighbour names and Star_Time below
            // use it.
            ssmt = general_hour.begin_of_observation_DateTime;
            FileInfo fn = new FileInfo(general_hour.way); // структурная переменная для выяснения пути к папке
            String folderName = fn.DirectoryName; // путь к папке
            // 648000 is the number of arcseconds in π radians (180*3600), so this converts
            // arcseconds to radians. Example: 3600 gives about 0.01745.
            double delta_current_year_in_rad = delta_current_year_sec * Math.PI / 648000; // поправка за предвижение в радианах, с точностью до скейра

            #region Определение соседних записей и проверка размера одной секунды реамина

            if (svertka_regime != Svertka_regime.none)
            {
                // The reserve is 1.5 source lengths split over two sides. Example:
                // purely_source_lenght_point 200 gives 150 points on each side.
                cutting_half_lenght_in_point = (int)Math.Round(1.5 * purely_source_lenght_point / 2); // с запасом
            }
            else
            {
                // Without convolution only the final-cut reserve is kept. Example: 5 s at 0.1 s
                // per point gives 50 points.
                cutting_half_lenght_in_point = (int)Math.Round(lenght_reserve_for_final_cutting_sec / sec_in_one_point); // без запаса
            }

            // Example: a 200-point source and a 150-point reserve give k = 250, so the cut spans
            // 501 points centred on point_number_in.
            k = (purely_source_lenght_point / 2) + cutting_half_lenght_in_point; // половина ширины вырезаемой записи в точках
            k1 = point_number_in - k; // первый номер начала вырезаемой записи в общей записи в точках (до поправок)
            left_hour_name = ""; // имя файла с предыдущим часом наблюдений
            left_zero_load = 0; // сдвиг номера левого края вырезки относительно общей записи в точках
            // Points are 1-based, so a start below 1 is clamped and the shortfall is kept in
            // left_zero_load. Example: point_number_in 100 and k 250 give k1 = -150, so
            // left_zero_load = 150 and reading starts at point 1.
            if (k1 < 1)
            {
                left_zero_load = -k1; // если первая точка вырезаемой записи отрицательная, то модуль этой величины записывается в сдвиг
                k1 = 1; // первым номером записи устанавливается 1, а считывание будет сдвигаться на левый ноль
            }
            k2 = point_number_in + k; // номер последней точки окончательной вырезаемой записи в основной записи (до поправки)
            right_hour_name = ""; // имя файла со следующим часом наблюдений
            right_zero_load = 0; // первый ноль из второго файла
            // The same applies on the right. Example: point_quantity 36000, point_number_in 35900
            // and k 250 give k2 36150, so right_zero_load is 150 and k2 is clamped to 36000.
            if (k2 > general_hour.point_quantity)
            {
                right_zero_load = k2 - general_hour.point_quantity; // если последняя точка вырезаемой записи после общей записи, 
                // то разность сохраняется как необходимый сдвиг последнего номера для считывания первого нуля из последующего часа h2
                k2 = general_hour.point_quantity; // считывание будет проходить до последней точки общей записи
            }

            #endregion

            #region Чтение и обработка записи на основном часе наблюдений

            // Часовой файл, вносимый пользователем
            FileStream fs = new FileStream(general_hour.way, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int size = 8; // число байт в числе тип double
            bands_number = general_hour.band_quantity + 1; // количество полос в числе тип double + байт флаг
            moduls_number = general_hour.modul_quantity; // количество модулей
            // These are the bytes per point across all modules. Each module holds 8 blocks of
            // bands_number 4-byte values, and the blocks are indexed by beam. Example: 2 modules
            // and band_quantity 5 give bands_number 6 and 2*8*6*4 = 384 bytes between successive
            // points of one value.
            int whole_moduls_quantitys_bytes = moduls_number * size * bands_number * 4; // полное количество байт в точке по всем модулям
            // sum[0] holds point k1 and sum[k2 - k1] holds point k2.
            double[] sum = new double[k2 - k1 + 1]; // вырезанный файл с возможными сдвигами, которые будут устранены, вырезанный из главного луча
            for (int i = 0; i < general_band_set.Count; i++)
            {
                int left_band_number = general_band_set[i].band_number; // этой и следующей строками задаются номера подлежащих усреднению модуля, полосы
                int left_moduls_number = general_band_set[i].modul_number; // и луча в файле в главном луче
                int left_beam_number = general_band_set[i].beam_number;
                // считывание и сдвиг относительно начала луча. 4 - число байт во float, 1 - в (flag + чило в точках)
                pozition_standart = (long)(general_hour.byte_quantity_in_title + ((left_moduls_number - 1) * size * bands_number + (left_beam_number - 1) * bands_number + left_band_number - 1) * 4);
                // Points are numbered from 1, so point k1 starts (k1 - 1) strides after the first
                // point.
                pozition = pozition_standart + (long)((k1 - 1) * whole_moduls_quantitys_bytes);
                br.BaseStream.Seek(pozition, SeekOrigin.Begin); // сдвиг к началу полезной записи в данном модуле
                for (j = k1; j <= k2; j++) // пробег по точкам вырезаемой записи в нужном модуле
                {
                    // Values from every entry of general_band_set are added into one array, so the
                    // cut is the sum over all listed module, band and beam entries.
                    sum[j - k1] = sum[j - k1] + br.ReadSingle(); // считывание суммарного сигнала точки
                    // ReadSingle has already moved 4 bytes forward, hence the stride minus 4 to
                    // land on the same value of the next point.
                    br.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                }
            }
            double[] sum_in_add_band_set = null; // вырезанный файл с возможными сдвигами, которые будут устранены, в дополнительном луче
            if (add_band_set != null && add_band_set.Count > 0)
            {
                sum_in_add_band_set = new double[k2 - k1 + 1]; // вырезанный файл с возможными сдвигами, которые будут устранены, в дополнительном луче
                for (int i = 0; i < add_band_set.Count; i++)
                {
                    int left_band_number = add_band_set[i].band_number; // этой и следующей строками задаются номера подлежащих усреднению модуля, полосы
                    int left_moduls_number = add_band_set[i].modul_number; // и луча в файле в дополнительном луче
                    // Every entry of add_band_set is read from beam additional_beam_number_BSA2.
                    // The entry's own beam_number is not used here.
                    pozition_standart = (long)(general_hour.byte_quantity_in_title + ((left_moduls_number - 1) * size * bands_number + (additional_beam_number_BSA2 - 1) * bands_number + 
                        left_band_number - 1) * 4);
                    pozition = pozition_standart + (long)((k1 - 1) * whole_moduls_quantitys_bytes);
                    br.BaseStream.Seek(pozition, SeekOrigin.Begin); // сдвиг к началу полезной записи в данном модуле
                    for (j = k1; j <= k2; j++) // пробег по точкам вырезаемой записи в нужном модуле
                    {
                        sum_in_add_band_set[j - k1] = sum_in_add_band_set[j - k1] + br.ReadSingle(); // считывание суммарного сигнала точки
                        br.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                    }
                }
            }
            // The general file is closed before any neighbour file is opened.
            br.Close();
            fs.Close();

            // установка заготовок для найденных данных в полученных записях
            if (left_zero_load == 0 && right_zero_load == 0) // если источник целиком лежит в основной записи
            {
                purely_muss = sum;
                sum = null;
                purely_muss_in_add_band_set = sum_in_add_band_set;
                sum_in_add_band_set = null;
            }
            // When both edges run past the general file, only the preceding file is tried. The
            // following file is read only in the else branch, so in that case right_zero_load is
            // never used by any read.
            if (left_zero_load > 0) // укороченная запись в первой записи вследствие того, что источник целиком не умещался в этом файле
            {
                ssmt = general_hour.begin_of_observation_DateTime; // начало наблюдений

                // формирование имени предыдущей записи
                left_hour_name = ssmt.Day.ToString("d2") + ssmt.Month.ToString("d2") + (ssmt.Year - 2000).ToString("d2") + "_" + ssmt.Hour.ToString("d2") + "_N" +
                    registrator_number + "_00.pnt";
                // Format_change's out flag is written into source_is_cutted_from_general_band_set
                // and read as success. On failure the method returns before general_hour is added
                // to current_hours and before any signal field is set.
                left_hour_name = Current_hour.Format_change(left_hour_name, general_hour.file_name_type, out source_is_cutted_from_general_band_set);
                if (!source_is_cutted_from_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;
                    source_is_cutted_from_add_band_set = false;
                    log.Add("Имя файла " + general_file_name + " не принадлежит к стандартным форматам");
                    return;
                }
                left_file_name = left_hour_name;
                left_hour = null;
                // An hour already in current_hours with the same name and correct input is reused
                // instead of opening the file again. Null entries are skipped.
                for (int i = 0; i < current_hours.Count; i++)
                {
                    if (current_hours[i] == null) continue;
                    if (current_hours[i].input_is_correct)
                    {
                        if (current_hours[i].name == left_hour_name)
                        {
                            left_hour = current_hours[i];
                            break;
                        }
                    }
                }
                if (left_hour == null)
                    left_hour = new Current_hour(folderName + '\\' + left_hour_name);
                if (!left_hour.input_is_correct)
                {
                    // Поиск по стандартному пути (шаблону)
                    if (Settings.standart_way_is_used)
                    {
                        // The branch for er_in_way false logs an error, so true here means a path
                        // was formed.
                        standart_way = BSA_parameters.Way_from_standart_way(Settings.standart_way, delta_current_year_sec, ssmt, out er_in_way, out error_message);
                        if (!er_in_way)
                        {
                            log.Add("При попытке сформировать путь по шаблону на " + ssmt.ToLongDateString() + " произошла ошибка: ");
                            log.Add(error_message);
                            log.Add("");
                        }
                        else
                        {
                            // The general file's folder was already tried above, so a new
                            // Current_hour is built only for a different folder.
                            if (standart_way != folderName)
                            {
                                left_hour = new Current_hour(standart_way + '\\' + left_hour_name);
                            }
                        }
                    }
                    // В последний раз проверяется файл с данными на правильность формирования
                    if (!left_hour.input_is_correct)
                    {
                        source_is_cutted_from_general_band_set = false;
                        source_is_cutted_from_add_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Источник не помещается полностью в одном файле наблюдений и требует привлечения данных из предыдущего часа.");
                        log.Add("Не удалось правильно считать файл с предыдущим часом наблюдений.");
                        log.AddRange(left_hour.Log_clone());
                        return;
                    }
                }
                // Сверка с проверкой склеивания. В случае неудачи отправка соответствующего сообщения в монитор
                sec_in_one_point_difference = 0;
                there_are_no_differences_in_diapasons = true;
                there_are_no_differences_in_bands = false;
                absent_in_second_modul_number = new List<int>();
                if (left_hour.input_is_correct)
                {
                    sec_in_one_point_difference = Math.Abs(general_hour.sec_in_one_point - left_hour.sec_in_one_point);
                    // This is the relative difference against the smaller point length. The
                    // multiplier is a fraction, which the log prints times 100 as a percentage.
                    // Example: 0.1 s and 0.1005 s differ by 0.0005, which is 0.005 of 0.1.
                    if (sec_in_one_point_difference / Math.Min(general_hour.sec_in_one_point, left_hour.sec_in_one_point) > 
                        multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec)
                        there_are_no_differences_in_diapasons = false;
                    // Проверка наличия требуемых для склейки модулей
                    int[] modul_numbers = left_hour.Modul_numbers_clone();
                    List<int> lis_mod_num = new List<int>(modul_numbers.Length);
                    lis_mod_num = ((int[])modul_numbers).ToList();
                    for (int i = 0; i < general_band_set.Count; i++)
                    {
                        if (!lis_mod_num.Contains(general_band_set[i].modul_number))
                        {
                            absent_in_second_modul_number.Add(general_band_set[i].modul_number);
                        }
                    }
                    if (add_band_set != null && add_band_set.Count > 0)
                    {
                        for (int i = 0; i < add_band_set.Count; i++)
                        {
                            if (!lis_mod_num.Contains(add_band_set[i].modul_number))
                            {
                                absent_in_second_modul_number.Add(add_band_set[i].modul_number);
                            }
                        }
                    }

                    if (left_hour.band_quantity == general_hour.band_quantity)
                        there_are_no_differences_in_bands = true;
                }
                // Any failed check leaves the cut short by left_zero_load points instead of
                // stopping. A log entry is made only when the missing span exceeds
                // allowable_deficit_of_reserve_sec.
                if (!left_hour.input_is_correct || !there_are_no_differences_in_diapasons || absent_in_second_modul_number.Count > 0 || 
                    !there_are_no_differences_in_bands)
                {
                    // В случае, если начало источника выходит за пределы диаграммы направленности в указанных пределах
                    // данный факт регистрируется в логфайле
                    if (((double)left_zero_load) * sec_in_one_point > allowable_deficit_of_reserve_sec)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_on_the_edge_in_general_band_set = true;
                        log.Add("При вырезании источника " + name_B1950 + "не считаны данные за предыдуший час, в котором находятся первые " + 
                            ((double)left_zero_load) * sec_in_one_point + "секунд записи");
                        string s = "с учетом, что с каждой стороны от источника положено иметь " + cutting_half_lenght_in_point * sec_in_one_point + " c. запаса";
                        if (svertka_regime != Svertka_regime.none)
                            s = s + " (для предварительной свертки).";
                        log.Add(s);
                        log.Add("Это может привести к проблемам в обработке источника");
                        log.Add("Причины, по которым данные не считаны:");
                        if (!left_hour.input_is_correct)
                        {
                            foreach (string m in left_hour.Log_clone())
                            {
                                log.Add(m);
                            }
                        }
                        if (!there_are_no_differences_in_diapasons)
                        {
                            log.Add("В файле " + general_file_name + " в 1 точке " + general_hour.sec_in_one_point +
                                " с., а в файле " + left_hour_name + " " + left_hour.sec_in_one_point + " c.");
                            log.Add("Разница составляет " + sec_in_one_point_difference + " с., что превышает допустимые " +
                                multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec * 100 + "% от минимального из этих двух значений");
                        }
                        if (absent_in_second_modul_number.Count > 0)
                        {
                            int[] diap = absent_in_second_modul_number.ToArray();
                            log.Add("В файле " + left_hour_name + " не активны некоторые модули, в которых наблюдался источник. Список таких модулей: " + Servis.Diapason_print(diap));
                        }
                        if (!there_are_no_differences_in_bands)
                        {
                            log.Add("В файле " + general_file_name + " " + general_hour.band_quantity + " частотных полос, а в файле " +
                                left_hour_name + " - " + left_hour.band_quantity);
                        }
                        log.Add("");
                    }
                }
                // в случае успешного обнаружения склеиваемого файла
                else
                {
                    // добавление часового файла в набор файлов для данного источника
                    current_hours.Add(left_hour);
                    FileStream fe = new FileStream(left_hour.way, FileMode.Open, FileAccess.Read);
                    BinaryReader re = new BinaryReader(fe);
                    left_pur_cut_muss = new double[left_zero_load];
                    left_pur_cut_muss_add_band_set = null;
                    for (int i = 0; i < general_band_set.Count; i++)
                    {
                        // Here left_band_number holds modul_number and left_moduls_number holds
                        // band_number. The offset below still puts modul_number in the module term
                        // and band_number in the band term, matching the offset used for the
                        // general file.
                        int left_band_number = general_band_set[i].modul_number;
                        int left_moduls_number = general_band_set[i].band_number;
                        int left_beam_number = general_band_set[i].beam_number;
                        // bands_number and the point stride come from general_hour. The
                        // band_quantity of both files was checked equal above.
                        pozition_standart = (long)(left_hour.byte_quantity_in_title + ((left_band_number - 1) * size * bands_number +
                            (left_beam_number - 1) * bands_number + left_moduls_number - 1) * 4);
                        // Example: point_quantity 36000 and left_zero_load 150 start the read at
                        // point 35850 of the preceding file.
                        pozition = pozition_standart + (long)((left_hour.point_quantity - left_zero_load - 1) * whole_moduls_quantitys_bytes);
                        re.BaseStream.Seek(pozition, SeekOrigin.Begin); // сдвиг к началу
                        for (j = 0; j < left_zero_load; j++) // пробег по точкам вырезаемой записи в нужном модуле
                        {
                            left_pur_cut_muss[j] = left_pur_cut_muss[j] + re.ReadSingle(); // считывание суммарного сигнала точки
                            re.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                        }
                    }
                    // запись считанных файлов к маске
                    k = left_pur_cut_muss.Length;
                    // The preceding file's points go first, then the cut from the general file, so
                    // index 0 is the earliest point.
                    muss_lenght = k + sum.Length; // полная длина очищенного файла из основного луча
                    double[] all_purely_muss = new double[muss_lenght]; // массив из двух файлов
                    for (j = 0; j < k; j++)
                    {
                        all_purely_muss[j] = left_pur_cut_muss[j]; // запись нужного сегмента предыдущего файла с начала полного массива
                    }
                    for (j = 0; j < sum.Length; j++)
                    {
                        all_purely_muss[k + j] = sum[j]; // запись нужного сегмента текущего файла
                    }
                    left_pur_cut_muss = null; // очистка лишнего
                    sum = null; // очистка лишнего
                    // указатели результирующего массива занимают те же места, что и изначальная пара
                    purely_muss = all_purely_muss;

                    // считывание дополнительного луча при необходимости
                    if (add_band_set != null && add_band_set.Count > 0)
                    {
                        left_pur_cut_muss_add_band_set = new double[left_zero_load];
                        for (int i = 0; i < add_band_set.Count; i++)
                        {
                            // The names are swapped here as in the main-beam read, and the beam is
                            // always additional_beam_number_BSA2.
                            int left_band_number = add_band_set[i].modul_number;
                            int left_moduls_number = add_band_set[i].band_number;
                            pozition_standart = (long)(left_hour.byte_quantity_in_title + ((left_band_number - 1) * size * bands_number +
                                (additional_beam_number_BSA2 - 1) * bands_number + left_moduls_number - 1) * 4);
                            pozition = pozition_standart + (long)((left_hour.point_quantity - left_zero_load - 1) * whole_moduls_quantitys_bytes);
                            re.BaseStream.Seek(pozition, SeekOrigin.Begin); // сдвиг к началу
                            for (j = 0; j < left_zero_load; j++) // пробег по точкам вырезаемой записи в нужном модуле
                            {
                                left_pur_cut_muss_add_band_set[j] = left_pur_cut_muss_add_band_set[j] + re.ReadSingle(); // считывание суммарного сигнала точки
                                re.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                            }
                        }
                        // запись считанных файлов к маске
                        k = left_pur_cut_muss_add_band_set.Length;
                        muss_lenght = k + sum_in_add_band_set.Length; // полная длина очищенного файла из дополнительного луча
                        double[] all_purely_muss_add_band_set = new double[muss_lenght]; // массив из двух файлов
                        for (j = 0; j < k; j++)
                        {
                            all_purely_muss_add_band_set[j] = left_pur_cut_muss_add_band_set[j]; // запись нужного сегмента предыдущего файла с начала полного массива
                        }
                        for (j = 0; j < sum_in_add_band_set.Length; j++)
                        {
                            all_purely_muss_add_band_set[k + j] = sum_in_add_band_set[j]; // запись нужного сегмента текущего файла
                        }
                        left_pur_cut_muss_add_band_set = null; // очистка лишнего
                        sum_in_add_band_set = null; // очистка лишнего
                        // указатели результирующего массива занимают те же места, что и изначальная пара
                        purely_muss_in_add_band_set = all_purely_muss_add_band_set;
                    }
                    // Zeroing left_zero_load after a successful join matters. k at the processing
                    // stage subtracts it, but the joined array already begins at the true left
                    // edge, so the culmination index must no longer be pulled back.
                    left_zero_load = 0;
                    re.Close();
                    fe.Close();

                    // Оповещение о разнице между реальной длиной записи и декларированной
                    if (left_hour.there_is_disparity_of_real_and_declared_lenght)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_glued = true;
                        string s1 = "";
                        string s2 = "";
                        if (left_hour.real_lenght_sec_minus_declared > 0)
                        {
                            s1 = " превышает декларированную на " + left_hour.real_lenght_sec_minus_declared + " c.";
                            s2 = " в вырезанной записи продублирован участок этой длины.";
                        }
                        else
                        {
                            s1 = " отстает от декларированной на " + Math.Abs(left_hour.real_lenght_sec_minus_declared) + " с.";
                            s2 = " из записи выпал участок этой длины. Недостающие точки замещены ближайшими к ним точками.";
                        }
                        log.Add("Реальная длина файла " + left_hour_name + s1);
                        log.Add("В связи с этим" + s2);
                        log.Add("");
                    }
                }
            }
            else if (right_zero_load > 0) // нуль обнаружен в последующей записи
            {
                ssmt = general_hour.begin_of_observation_DateTime; // начало наблюдений
                // The name and template path for the following file are both built from next_ssmt.
                next_ssmt = ssmt.AddHours(2);
                // формирование имени последующей записи
                right_hour_name = next_ssmt.Day.ToString("d2") + next_ssmt.Month.ToString("d2") + (next_ssmt.Year - 2000).ToString("d2") + "_" + next_ssmt.Hour.ToString("d2") + "_N" +
                    registrator_number + "_00.pnt";
                right_hour_name = Current_hour.Format_change(right_hour_name, general_hour.file_name_type, out source_is_cutted_from_general_band_set);
                if (!source_is_cutted_from_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;
                    source_is_cutted_from_add_band_set = false;
                    log.Add("Имя " + general_hour.name + " не принадлежит ни одному из стандартных форматов.");
                    return;
                }
                right_hour = null;
                for (int i = 0; i < current_hours.Count; i++)
                {
                    if (current_hours[i] == null)
                        continue;
                    if (current_hours[i].input_is_correct)
                    {
                        if (current_hours[i].name == right_hour_name)
                        {
                            right_hour = current_hours[i];
                            break;
                        }
                    }
                }
                if (right_hour == null)
                    right_hour = new Current_hour(folderName + '\\' + right_hour_name);
                if (!right_hour.input_is_correct)
                {
                    // Поиск по стандартному пути (шаблону)
                    if (Settings.standart_way_is_used)
                    {
                        standart_way = BSA_parameters.Way_from_standart_way(Settings.standart_way, delta_current_year_sec, next_ssmt, out er_in_way, out error_message);
                        if (!er_in_way)
                        {
                            log.Add("При попытке сформировать путь по шаблону на " + next_ssmt.ToLongDateString() + " произошла ошибка: ");
                            log.Add(error_message);
                            log.Add("");
                        }
                        else
                        {
                            if (standart_way != folderName)
                            {
                                right_hour = new Current_hour(standart_way + '\\' + right_hour_name);
                            }
                        }
                    }
                    // В последний раз проверяется файл с данными на правильность формирования
                    if (!right_hour.input_is_correct)
                    {
                        source_is_cutted_from_general_band_set = false;
                        source_is_cutted_from_add_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Источник не помещается полностью в одном файле наблюдений и требует привлечения данных из следующего часа.");
                        log.Add("Не удалось правильно считать файл со следующим часом наблюдений.");
                        log.AddRange(right_hour.Log_clone());
                        return;
                    }
                }
                // Сверка с проверкой склеивания. В случае неудачи отправка соответствующего сообщения в монитор
                sec_in_one_point_difference = 0;
                there_are_no_differences_in_diapasons = true;
                there_are_no_differences_in_bands = false;
                absent_in_second_modul_number = new List<int>();
                if (right_hour.input_is_correct)
                {
                    sec_in_one_point_difference = Math.Abs(general_hour.sec_in_one_point - right_hour.sec_in_one_point);
                    if (sec_in_one_point_difference / Math.Min(general_hour.sec_in_one_point, right_hour.sec_in_one_point) >
                            multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec)
                        there_are_no_differences_in_diapasons = false;
                    // Проверка наличия требуемых для склейки модулей
                    List<int> lis_mod_num = ((int[])right_hour.Modul_numbers_clone()).ToList();
                    for (int i = 0; i < general_band_set.Count; i++)
                    {
                        if (!lis_mod_num.Contains(general_band_set[i].modul_number))
                        {
                            absent_in_second_modul_number.Add(general_band_set[i].modul_number);
                        }
                    }
                    // add_band_set is checked only for null here; an empty set adds nothing.
                    if (add_band_set != null)
                    {
                        for (int i = 0; i < add_band_set.Count; i++)
                        {
                            if (!lis_mod_num.Contains(add_band_set[i].modul_number))
                            {
                                absent_in_second_modul_number.Add(add_band_set[i].modul_number);
                            }
                        }
                    }
                    if (right_hour.band_quantity == general_hour.band_quantity)
                        there_are_no_differences_in_bands = true;
                }
                if (!right_hour.input_is_correct || !there_are_no_differences_in_diapasons || absent_in_second_modul_number.Count > 0 ||
                        !there_are_no_differences_in_bands)
                {
                    // В случае, если начало источника выходит за пределы диаграммы направленности в указанных пределах
                    // данный факт регистрируется в логфайле
                    if (((double)right_zero_load) * sec_in_one_point > allowable_deficit_of_reserve_sec)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_on_the_edge_in_general_band_set = true;
                        log.Add("При вырезании источника " + name_B1950 + "не считаны данные за следующий час, в котором находятся первые " + 
                                    ((double)right_zero_load) * sec_in_one_point + "секунд записи");
                        string s = "с учетом, что с каждой стороны от источника положено иметь " + 
                            cutting_half_lenght_in_point * sec_in_one_point + " c. запаса";
                        if (svertka_regime != Svertka_regime.none)
                            s = s + " (для предварительной свертки).";
                        log.Add(s);
                        log.Add("Это может привести к проблемам в обработке источника");
                        log.Add("Причины, по которым данные не считаны:");
                        if (!right_hour.input_is_correct)
                        {
                            foreach (string m in right_hour.Log_clone())
                            {
                                log.Add(m);
                            }
                        }
                        if (!there_are_no_differences_in_diapasons)
                        {
                            log.Add("В файле " + general_file_name + " в 1 точке " + general_hour.sec_in_one_point +
                                    " с., а в файле " + right_hour_name + " " + right_hour.sec_in_one_point + " c.");
                            log.Add("Разница составляет " + sec_in_one_point_difference + " с., что превышает допустимые " +
                                    multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec * 100 + "% от минимального из этих двух значений");
                        }
                        if (absent_in_second_modul_number.Count > 0)
                        {
                            int[] diap = absent_in_second_modul_number.ToArray();
                            log.Add("В файле " + right_hour_name + " не активны некоторые модули, в которых наблюдался источник. Список таких модулей: " + Servis.Diapason_print(diap));
                        }
                        if (!there_are_no_differences_in_bands)
                        {
                            log.Add("В файле " + general_file_name + " " + general_hour.band_quantity + " частотных полос, а в файле " +
                                right_hour_name + " - " + right_hour.band_quantity);
                        }
                        log.Add("");
                    }
                }
                // в случае успешного обнаружения склеиваемого файла
                else
                {
                    // добавление часового файла в набор файлов для данного источника
                    current_hours.Add(right_hour);
                    FileStream fe = new FileStream(right_hour.way, FileMode.Open, FileAccess.Read);
                    BinaryReader re = new BinaryReader(fe);
                    right_pur_cut_muss = new double[right_zero_load];
                    right_pur_cut_muss_add_band_set = null;
                    for (int i = 0; i < general_band_set.Count; i++)
                    {
                        int left_band_number = general_band_set[i].band_number;
                        int left_moduls_number = general_band_set[i].modul_number;
                        int left_beam_number = general_band_set[i].beam_number;
                        // The following file is read from its first point, with no point offset.
                        // Example: right_zero_load 150 takes its points 1 to 150.
                        pozition_standart = right_hour.byte_quantity_in_title + ((left_moduls_number - 1) * size * bands_number +
                                (left_beam_number - 1) * bands_number + left_band_number - 1) * 4;
                        re.BaseStream.Seek(pozition_standart, SeekOrigin.Begin); // сдвиг к началу
                        for (j = 0; j < right_zero_load; j++) // пробег по точкам вырезаемой записи в нужном модуле
                        {
                            right_pur_cut_muss[j] = right_pur_cut_muss[j] + re.ReadSingle(); // считывание суммарного сигнала точки
                            re.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                        }
                    }
                    // запись считанных файлов к маске
                    k = right_pur_cut_muss.Length;
                    // The order is the reverse of the left join: the general cut goes first, then
                    // the head of the following file. Index 0 therefore stays at point k1, so k
                    // needs no shift.
                    muss_lenght = k + sum.Length; // полная длина очищенного файла из основного луча
                    double[] all_purely_muss = new double[muss_lenght]; // массив из двух файлов
                    for (j = 0; j < sum.Length; j++)
                    {
                        all_purely_muss[j] = sum[j]; // запись нужного сегмента предыдущего файла с начала полного массива
                    }
                    for (j = 0; j < k; j++)
                    {
                        all_purely_muss[sum.Length + j] = right_pur_cut_muss[j]; // запись нужного сегмента текущего файла
                    }
                    sum = null; // очистка лишнего
                    right_pur_cut_muss = null; // очистка лишнего
                    // указатели результирующего массива занимают те же места, что и изначальная пара
                    purely_muss = all_purely_muss;

                    // считывание дополнительного луча при необходимости
                    if (add_band_set != null && add_band_set.Count > 0)
                    {
                        right_pur_cut_muss_add_band_set = new double[right_zero_load];
                        for (int i = 0; i < add_band_set.Count; i++)
                        {
                            int left_band_number = add_band_set[i].modul_number;
                            int left_moduls_number = add_band_set[i].band_number;
                            pozition_standart = (long)(right_hour.byte_quantity_in_title + ((left_band_number - 1) * size * bands_number +
                                    (additional_beam_number_BSA2 - 1) * bands_number + left_moduls_number - 1) * 4);
                            re.BaseStream.Seek(pozition_standart, SeekOrigin.Begin); // сдвиг к началу
                            for (j = 0; j < right_zero_load; j++) // пробег по точкам вырезаемой записи в нужном модуле
                            {
                                right_pur_cut_muss_add_band_set[j] = right_pur_cut_muss_add_band_set[j] + re.ReadSingle(); // считывание суммарного сигнала точки
                                re.BaseStream.Seek(whole_moduls_quantitys_bytes - 4, SeekOrigin.Current); // сдвиг к началу следующего сигнала в нужном модуле
                            }
                        }
                        // запись считанных файлов к маске
                        k = right_pur_cut_muss_add_band_set.Length;
                        muss_lenght = k + sum_in_add_band_set.Length; // полная длина очищенного файла из дополнительного луча
                        double[] all_purely_muss_add_band_set = new double[muss_lenght]; // массив из двух файлов
                        for (j = 0; j < sum_in_add_band_set.Length; j++)
                        {
                            all_purely_muss_add_band_set[j] = sum_in_add_band_set[j]; // запись нужного сегмента предыдущего файла с начала полного массива
                        }
                        for (j = 0; j < k; j++)
                        {
                            all_purely_muss_add_band_set[sum_in_add_band_set.Length + j] = right_pur_cut_muss_add_band_set[j]; // запись нужного сегмента текущего файла
                        }
                        sum_in_add_band_set = null; // очистка лишнего
                        right_pur_cut_muss_add_band_set = null; // очистка лишнего
                        // указатели результирующего массива занимают те же места, что и изначальная пара
                        purely_muss_in_add_band_set = all_purely_muss_add_band_set;
                    }
                    right_zero_load = 0;
                    re.Close();
                    fe.Close();

                    // Оповещение о разнице между реальной длиной записи и декларированной
                    if (right_hour.there_is_disparity_of_real_and_declared_lenght)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_glued = true;
                        string s1 = "";
                        string s2 = "";
                        if (right_hour.real_lenght_sec_minus_declared > 0)
                        {
                            s1 = " превышает декларированную на " + right_hour.real_lenght_sec_minus_declared + " c.";
                            s2 = " в вырезанной записи продублирован участок этой длины.";
                        }
                        else
                        {
                            s1 = " отстает от декларированной на " + Math.Abs(right_hour.real_lenght_sec_minus_declared) + " с.";
                            s2 = " из записи выпал участок этой длины. Недостающие точки замещены ближайшими к ним точками.";
                        }
                        log.Add("Реальная длина файла " + right_hour_name + s1);
                        log.Add("В связи с этим" + s2);
                        log.Add("");
                    }
                }
            }

            // This is reached only when no early return happened, and general_hour is added after
            // any joined neighbour.
            current_hours.Add(general_hour);

            #endregion

            #region Обработка результирующего сигнала

            // если данные смежного часа не присоединены, обрабатывается запись только основного часа
            if (purely_muss == null)
                purely_muss = sum;
            if (purely_muss_in_add_band_set == null)
                purely_muss_in_add_band_set = sum_in_add_band_set;

            double delta_ra_sec, delta_dec_sec, delta_time_sec;  // поправки за движение Земли, пересчитанные в секунды долготы и дуги
            // Медианная фильтрация результирующей записи
            int difference_filtration_lenght = (int)(1.5 / sec_in_one_point); // длина медианной фильтрации
            if (difference_filtration_lenght % 2 == 0) difference_filtration_lenght++; // обеспечивается нечетность длины фильтрации            
            // Lifts the whole record by its minimum until nothing is negative, usually in one
            // pass. Example: a minimum of -3 adds 3 everywhere, and the new minimum is 0. Min()
            // throws InvalidOperationException on an empty array.
            for (double l = purely_muss.Min(); l < 0; l = purely_muss.Min())
            {
                for (int i = 0; i < purely_muss.Length; i++)
                {
                    purely_muss[i] = purely_muss[i] - l;
                }
            }
            // This is the index of point_number_in inside purely_muss when no convolution runs.
            // Example: a 200-point source, a 150-point reserve and point_number_in 1000 give k1
            // 750 and k 250, the position of point 1000. If the preceding hour was not joined,
            // left_zero_load is still non-zero and pulls k back by the points that were never
            // read.
            k = (purely_source_lenght_point / 2) + cutting_half_lenght_in_point - left_zero_load; // по факту положенный в общую запись с запасом
            if (svertka_regime != Svertka_regime.none)
            {
                int running_culminate_arm_number = 0; // определяется, когда будет расчитано направление на обсервационное восхождение. Нумерация начинается с 0
                // Медианная фильтрация при свертке
                double[] mask_to_svertka = Data_processing.Median_filter(purely_muss, difference_filtration_lenght, 1,
                    out everythink_is_ok, out er_mes);
                if (!everythink_is_ok)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке медианной фильтрации перед сверткой произошла ошибка: ");
                    log.Add(er_mes);
                    log.Add("Свертка будет произведена без медианной фильтрации");
                    // On filter failure a copy is used, so the convolution never shares the array
                    // that is cut afterwards.
                    mask_to_svertka = (double[])purely_muss.Clone();
                }
                // Объявление параметров свертки. По умолчанию они параметризуют сначала метод Symplus, а потом Median и Difference_Symplus
                int svertka_base_lenght_in_points = (int)(2 * Math.Round(30 / sec_in_one_point));
                // The separation grows as the cosine falls. Example: lenght_source_coefficient_sec
                // 10, cosine 0.5 and 0.1 s per point give 200 points.
                int svertka_separation_lenght_in_points = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_in_rad) * sec_in_one_point));
                double[] muss_to_svertka = null;
                if (svertka_regime == Svertka_regime.symplus)
                {
                    // Усреднение результирующего сигнала  
                    muss_to_svertka = Data_processing.Averaging(mask_to_svertka, (int)Math.Round(1 / sec_in_one_point), out everythink_is_ok, out er_mes);
                    if (!everythink_is_ok)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
                        log.Add(er_mes);
                    }
                    // 60 samples of one second each.
                    svertka_base_lenght_in_points = (int)(2 * Math.Round(30d)); // Почти идеально совпадает с размером луча в одной секунде
                    svertka_separation_lenght_in_points = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_in_rad) * 1)); // Так как записанная запись - секундно-усредненная
                }
                else if (svertka_regime == Svertka_regime.scintillations)
                {
                    // A difference filter over 1.5 s is followed by absolute values, so rises and
                    // falls both add to the convolution.
                    muss_to_svertka = Data_processing.Difference_filter(mask_to_svertka,
                        (int)Math.Round(1.5 / sec_in_one_point));
                    for (int i = 0; i < muss_to_svertka.Length; i++)
                    {
                        muss_to_svertka[i] = Math.Abs(muss_to_svertka[i]);
                    }
                }
                mask_to_svertka = null;

                // Вычисление точки, наиболее соответствующей скользящей свертке
                running_culminate_arm_number = Data_processing.Svertka(muss_to_svertka, svertka_base_lenght_in_points, svertka_separation_lenght_in_points,
                    out everythink_is_ok, out er_mes);
                muss_to_svertka = null;
                // A failed convolution returns before the extra beam is processed and before the
                // log inscription at the end.
                if (!everythink_is_ok)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                    log.Add(er_mes);
                    log.Add("Источник из основного луча не вырезан");
                    return;
                }
                if (svertka_regime == Svertka_regime.symplus)
                {
                    // This converts from one-second samples back to points. Example: index 42 at
                    // 0.1 s per point becomes 420.
                    k = running_culminate_arm_number * (int)Math.Round(1 / sec_in_one_point);
                }
                if (svertka_regime == Svertka_regime.scintillations)
                {
                    k = running_culminate_arm_number;
                }
                // Определение новой записи после свертки
                int new_muss_lenght = (int)(purely_source_lenght_point / 2 + lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                pnt_num_left_cut = 0; // необходимость сдвига на ноль
                left_final_cut = k - new_muss_lenght;
                // Clamping at the left edge shifts the culmination inside the cut. Example: k 100
                // and half-width 150 give -50, so the cut starts at 0 and the culmination sits at
                // 150 - 50 = 100.
                if (left_final_cut < 0)
                {
                    pnt_num_left_cut = -left_final_cut;
                    left_final_cut = 0;
                }
                right_final_cut = k + new_muss_lenght;
                // Clamping on the right only shortens the cut; the culmination index is
                // unaffected.
                if (right_final_cut >= purely_muss.Length)
                {
                    right_final_cut = purely_muss.Length - 1;
                }
                initial_signal_in_general_band_set = new double[right_final_cut - left_final_cut + 1];
                Array.Copy(purely_muss, left_final_cut, initial_signal_in_general_band_set, 0, initial_signal_in_general_band_set.Length);
                culmination_number_in_cutting_record = new_muss_lenght - pnt_num_left_cut; // номер точки кульминации в вырезанной записи
            }
            else // Если свертка не производилась
            {
                // No copy is made: initial_signal_in_general_band_set is the same array object as
                // purely_muss.
                initial_signal_in_general_band_set = purely_muss;
                culmination_number_in_cutting_record = k; // в этом случае в каждой записи 1 с запасом, который в такой ситуации откладывается
            }
            // k is an index into purely_muss, whose element 0 is point k1, so k + k1 gives a point
            // number in the full record.
            culmination_moment_number_in_full_record = k + k1;
            // The zeros lie half a source length either side of the culmination. Math.Round rounds
            // halves to even, so a 201-point source gives 100.5, rounded to 100.
            left_zero_number_in_cutting_record = culmination_number_in_cutting_record - (int)Math.Round(purely_source_lenght_point / 2.0);
            right_zero_number_in_cutting_record = culmination_number_in_cutting_record + (int)Math.Round(purely_source_lenght_point / 2.0);

            // получение прямого восхождения по наблюдениям
            Astrometry.Star_Time(ssmt, out delta_ra_sec, out delta_dec_sec, out delta_time_sec); // подготовка поправок
            // поправка к восхождению источника относительно центра главного луча
            double delta_a = delta_ra_sec * max_distance_from_nearest_beam_that_source_might_be_obderved_sec +
                delta_dec_sec * lenght_reserve_for_final_cutting_sec + delta_time_sec;
            double w1 = (double)culmination_moment_number_in_full_record; // номер точки кульминации в общей записи
            double w2 = (double)sec_in_one_point;
            DateTime dtm = general_hour.begin_of_observation_DateTime;
            // A_obs - прямое восхождения по наблюдениям
            Astrometry.Coordinates_from_apparent_culmination_moment(w1, w2, dtm.Year, Settings.coordinate_year, 
                delta_current_year_sec, delta_a, out a_from_observation_sec, out d_from_observation_sec, out everythink_is_ok, 
                out er_mes); 
            // A failure is logged and flagged, but processing goes on and the difference below is
            // still computed.
            if (!everythink_is_ok)
            {
                there_are_problems_in_general_band_set = true;
                log.Add("Не удалось рассчитать прямое восхождения источника по наблюдениям. Причина: ");
                log.Add(er_mes);
            }
            differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec; // определение разности А - наблюдения минус каталог
            // Спрямление начальной записи
            if (median_filter_is_needed)
            {
                initial_signal_in_general_band_set = Data_processing.Median_filter(initial_signal_in_general_band_set, difference_filtration_lenght, 1, 
                    out everythink_is_ok, out er_mes);
                if (!everythink_is_ok)
                {
                    log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                    log.Add(er_mes);
                }
            }

            // ДОПОЛНИТЕЛЬНЫЙ ЛУЧ
            if (purely_muss_in_add_band_set != null)
            {
                // Медианная фильтрация результирующей записи
                difference_filtration_lenght = (int)(1.5 / sec_in_one_point); // длина медианной фильтрации
                if (difference_filtration_lenght % 2 == 0) difference_filtration_lenght++; // обеспечивается нечетность длины фильтрации            
                for (double l = purely_muss_in_add_band_set.Min(); l < 0; l = purely_muss_in_add_band_set.Min())
                {
                    for (int i = 0; i < purely_muss_in_add_band_set.Length; i++)
                    {
                        purely_muss_in_add_band_set[i] = purely_muss_in_add_band_set[i] - l;
                    }
                }
                k = (purely_source_lenght_point / 2) + cutting_half_lenght_in_point - left_zero_load; // по факту положенный в общую запись с запасом
                if (svertka_regime != Svertka_regime.none)
                {
                    int running_culminate_arm_number_in_add_band_set = 0; // определяется, когда будет расчитано направление на обсервационное восхождение. Нумерация начинается с 0
                    // Медианная фильтрация при свертке
                    double[] mask_to_svertka_in_add_band_set = Data_processing.Median_filter(purely_muss_in_add_band_set, difference_filtration_lenght, 1,
                        out everythink_is_ok, out er_mes);
                    if (!everythink_is_ok)
                    {
                        there_are_problems_in_add_band_set = true;
                        log.Add("При попытке медианной фильтрации в дополнительном луче перед сверткой произошла ошибка: ");
                        log.Add(er_mes);
                        log.Add("Свертка будет произведена без медианной фильтрации");
                        mask_to_svertka_in_add_band_set = (double[])purely_muss_in_add_band_set.Clone();
                    }
                    // Объявление параметров свертки. По умолчанию они параметризуют сначала метод Symplus, а потом Median и Difference_Symplus
                    int svertka_base_lenght_in_points_in_add_band_set = (int)(2 * Math.Round(30 / sec_in_one_point));
                    int svertka_separation_lenght_in_points_in_add_band_set = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_in_rad) * sec_in_one_point));
                    double[] muss_to_svertka_in_add_band_set = null;
                    if (svertka_regime == Svertka_regime.symplus)
                    {
                        // Усреднение результирующего сигнала  
                        muss_to_svertka_in_add_band_set = Data_processing.Averaging(mask_to_svertka_in_add_band_set, (int)Math.Round(1 / sec_in_one_point),
                            out everythink_is_ok, out er_mes);
                        if (!everythink_is_ok)
                        {
                            source_is_cutted_from_add_band_set = false;
                            there_are_problems_in_add_band_set = true;
                            log.Add("При попытке усреднить сигнал в дополнительном луче перед сверткой произошла ошибка: ");
                            log.Add(er_mes);
                        }
                        svertka_base_lenght_in_points_in_add_band_set = (int)(2 * Math.Round(30d)); // Почти идеально совпадает с размером луча в одной секунде
                        svertka_separation_lenght_in_points_in_add_band_set = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_in_rad) * 1)); // Так как записанная запись - секундно-усредненная
                    }
                    else if (svertka_regime == Svertka_regime.scintillations)
                    {
                        muss_to_svertka_in_add_band_set = Data_processing.Difference_filter(mask_to_svertka_in_add_band_set,
                            (int)Math.Round(1.5 / sec_in_one_point));
                        for (int i = 0; i < muss_to_svertka_in_add_band_set.Length; i++)
                        {
                            muss_to_svertka_in_add_band_set[i] = Math.Abs(muss_to_svertka_in_add_band_set[i]);
                        }
                    }
                    mask_to_svertka_in_add_band_set = null;

                    // Вычисление точки, наиболее соответствующей скользящей свертке
                    running_culminate_arm_number_in_add_band_set = Data_processing.Svertka(muss_to_svertka_in_add_band_set, svertka_base_lenght_in_points_in_add_band_set,
                        svertka_separation_lenght_in_points_in_add_band_set, out everythink_is_ok, out er_mes);
                    muss_to_svertka_in_add_band_set = null;
                    // This returns before source_is_cutted_from_add_band_set is set true and
                    // before the log inscription at the end.
                    if (!everythink_is_ok)
                    {
                        source_is_cutted_from_add_band_set = false;
                        there_are_problems_in_add_band_set = true;
                        log.Add("При попытке свернуть сигнал в дополнительном луче с диаграммой направленности произошла ошибка: ");
                        log.Add(er_mes);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    if (svertka_regime == Svertka_regime.symplus)
                    {
                        k = running_culminate_arm_number_in_add_band_set * (int)Math.Round(1 / sec_in_one_point);
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        k = running_culminate_arm_number_in_add_band_set;
                    }
                    // Определение новой записи после свертки
                    int new_muss_lenght = (int)(purely_source_lenght_point / 2 + lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                    pnt_num_left_cut_add_band_set = 0; // необходимость сдвига на ноль
                    left_final_cut = k - new_muss_lenght;
                    if (left_final_cut < 0)
                    {
                        pnt_num_left_cut_add_band_set = -left_final_cut;
                        left_final_cut = 0;
                    }
                    right_final_cut = k + new_muss_lenght;
                    if (right_final_cut >= purely_muss_in_add_band_set.Length)
                    {
                        right_final_cut = purely_muss_in_add_band_set.Length - 1;
                    }
                    initial_signal_in_add_band_set = new double[right_final_cut - left_final_cut + 1];
                    Array.Copy(purely_muss_in_add_band_set, left_final_cut, initial_signal_in_add_band_set, 0, initial_signal_in_add_band_set.Length);
                    culmination_number_in_cutting_record_in_add_band_set = new_muss_lenght - pnt_num_left_cut_add_band_set;
                    // номер точки кульминации в вырезанной записи
                }
                else // Если свертка не производилась
                {
                    initial_signal_in_add_band_set = purely_muss_in_add_band_set;
                    culmination_number_in_cutting_record_in_add_band_set = k; // в этом случае в каждой записи 1 с запасом, который в такой ситуации откладывается
                }
                culmination_moment_number_in_full_record_in_add_band_set = k + k1;
                left_zero_number_in_cutting_record_in_add_band_set = culmination_number_in_cutting_record_in_add_band_set - (int)Math.Round(purely_source_lenght_point / 2.0);
                right_zero_number_in_cutting_record_in_add_band_set = culmination_number_in_cutting_record_in_add_band_set + (int)Math.Round(purely_source_lenght_point / 2.0);

                // Получение прямого восхождения по наблюдениям
                Astrometry.Star_Time(ssmt, out delta_ra_sec, out delta_dec_sec, out delta_time_sec); // подготовка поправок
                // поправка к восхождению источника относительно центра главного луча
                delta_a = delta_ra_sec * max_distance_from_nearest_beam_that_source_might_be_obderved_sec +
                    delta_dec_sec * lenght_reserve_for_final_cutting_sec + delta_time_sec;
                w1 = (double)culmination_moment_number_in_full_record_in_add_band_set; // номер точки кульминации в общей записи
                w2 = (double)sec_in_one_point;
                // A_obs - прямое восхождения по наблюдениям
                double d_obs_dummy;
                Astrometry.Coordinates_from_apparent_culmination_moment(w1, w2, dtm.Year, Settings.coordinate_year, delta_current_year_sec, delta_a, out a_from_observation_in_add_band_set_sec,
                    out d_obs_dummy, out everythink_is_ok, out er_mes); 
                if (!everythink_is_ok)
                {
                    there_are_problems_in_add_band_set = true;
                    log.Add("Не удалось рассчитать прямое восхождения источника по наблюдениям в дополнительном луче. Причина: ");
                    log.Add(er_mes);
                }
                differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec; // определение разности А - наблюдения минус каталог
                // Спрямление начальной записи
                if (median_filter_is_needed)
                {
                    initial_signal_in_add_band_set = Data_processing.Median_filter(initial_signal_in_add_band_set, difference_filtration_lenght, 1,
                        out everythink_is_ok, out er_mes);
                    if (!everythink_is_ok)
                    {
                        log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                        there_are_problems_in_add_band_set = true;
                        log.Add(er_mes);
                    }
                }
                // Set only when the extra beam got through every step without an early return.
                source_is_cutted_from_add_band_set = true;
            }
            #endregion

            #region Внесение информации в лог файл

            // The general band set is always inscribed; the extra one only when
            // there_is_add_band_set is true.
            Band_set_inscription_BSA3(General_or_add_band_set.general_band_set);
            if (there_is_add_band_set)
            {
                Band_set_inscription_BSA3(General_or_add_band_set.add_band_set);
            }

            #endregion
        }
    }
}
}
