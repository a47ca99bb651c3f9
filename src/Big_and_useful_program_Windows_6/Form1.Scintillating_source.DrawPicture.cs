using System;
using System.Drawing;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
	public partial class Form1
	{
		public partial class Scintillating_source
		{
			internal partial class DrawPicture
			{
				#region Константы и предоставляемые методу проекта переменные

				//Размерность экрана, на котором отрисовываются сигнал, его спектр и т.п.
				int X_Screen = 1200;
				int Y_Screen = 400;
				
				//Этот шрифт нужен для того, чтобы писать предупреждающие и успокаивающие сообщения и подписывать оси на картинке.
				Font boldTimesFont15 = new Font("Times New Roman", 15, FontStyle.Bold);
				Font boldTimesFont10 = new Font("Times New Roman", 10, FontStyle.Bold);

				//Варианты формирования вертикальной оси картинки.
				internal enum Picture_height_regime
				{ from_signal, from_source };

				//Варианты подсчета дисперсии сцинтилляций во всей картинке.
				internal enum Scint_index_in_picture
				{ classic, from_partial_fragment, from_power_spectrum, none };

				#endregion

				#region Переменные, которые можно предоставить методу из соображения достижения наилучшей картинки.

				//Какую часть от высоты картинки занимает картинка с источником.
				internal static double source_part_in_total_picture_height = 0.5;

				#endregion

				#region Методы

				//Этот метод отрисовывает оси в картинке с потоком.
				internal void AxisSource(
					Bitmap bmp, Graphics g, Pen p, 
					Font boldTimesFont10,
					int X_Screen, int Y_Screen,
					double[] signal_for_processing, double sec_in_one_point)//сигнал, который умещается в экран, и 
				//каждой точке которого соответствует sec_in_one_point секунд объекта наблюдения.
				{
					//Рисуем оси.
					g.DrawLine(p, 25, 25 + Y_Screen, X_Screen / 2 + 25, 25 + Y_Screen);
					g.DrawLine(p, 25, 25 + Y_Screen, 25, 25);

					//Пометки на горизонтальной оси картинки с сигналом, спектром, потоком и спектром потока.
					double Length_in_min_for_source = signal_for_processing.Length * sec_in_one_point / interval_for_scint_index_count_sec;
					// Tick spacing in pixels over the left half of the screen. For example, a
					// quotient of 10 with X_Screen 1200 gives 60 px between ticks.
					int delta_X = (int)(X_Screen / (2.0 * Length_in_min_for_source));
					// The bound is inclusive, so ticks fall at 0 and at each whole unit; a partial
					// last unit gets no tick.
					for (int i = 0; i <= (int)Length_in_min_for_source; i++)
					{
						g.DrawLine(p, 25 + i * delta_X, 20 + Y_Screen, 25 + i * delta_X, 30 + Y_Screen);
						g.DrawString(i.ToString(), boldTimesFont10, Brushes.Black, 20 + i * delta_X, 30 + Y_Screen);
					}
				}


				//метод рисует картинку с нормированным источником и, если она задана, подпись с индексом сцинтилляций.
				internal void Draw_Sourse(Bitmap bmp, Graphics g, Pen p,
							Font boldTimesFont15,
							int X_Screen, int Y_Screen,
							double max, double min, double[] signal_5, string Scintillation_Index, string Scintillation_Index2)//диапазон значений, которые 
				//следует нормировать по отношению к [0;Y_Screen], и строка, означающая коэффициент модуляции
				//signal_5 будет нормирован.
				{
					p = new Pen(Color.Red);
					PointF[] array = new PointF[signal_5.Length];
					for (int i = 0; i < signal_5.Length; i++)
					{
						// Integer arithmetic keeps X in [25, X_Screen/2+25). With more points than
						// X_Screen/2, neighbours share an X.
						array[i].X = i * (X_Screen / 2) / signal_5.Length + 25;
						// min maps to the bottom (Y_Screen+25) and max to the top (25), because
						// screen Y grows downward.
						array[i].Y = (int)(Y_Screen + 25 - (signal_5[i] - min) * Y_Screen / (max - min));
					}
					// Any exception from DrawCurve is swallowed, so the picture is left without
					// the curve.
					try
					{
						g.DrawCurve(p, array);
					}
					catch { };
					if (Scintillation_Index != "")
					{
						g.DrawString(Scintillation_Index, boldTimesFont15, Brushes.Black, 150, 55);
					}
				}

				//Этот метод рисует оси для спектров сигнала и потока. По вертикальной всегда логарифмическая, а по горизонтальной- как выйдет.
				internal void AxisSpectr(
										Bitmap bmp, Graphics g, Pen p,
										Font boldTimesFont10,
										int X_Screen, int Y_Screen,
										double Hz_in_spectrum,int point_quantity_in_spectrum,
										double degree_spectr_max, double degree_spectr_min)//это степени, соответствующие спектрам. Это не сами 
				{
					//Фурье-спектры, т.к. они лежат в диапазоне [выборочная_дисперсия/(2*точек в спектре);выборочная_дисперсия] - функция от
					//одного параметра - а формируются, исходя из степеней, которые являются функцией от выборочных дисперсий и количества
					//точек в преобразовании Фурье.
				{
					p = new Pen(Color.Black);
					g.DrawLine(p, X_Screen / 2 + 50, 25 + Y_Screen, X_Screen + 75, 25 + Y_Screen);
					g.DrawLine(p, X_Screen / 2 + 50, 25 + Y_Screen, X_Screen / 2 + 50, 25);
					int x;
					for (int i = -2; i <= 0; i++)
					{
						// The horizontal axis spans log10(Hz/N) to log10(Hz). For Hz=1 and N=100,
						// the decade i=-2 lands at X_Screen/2+75 and i=0 at X_Screen+75.
						x = X_Screen / 2 + 75 + (int)((i - Math.Log10(Hz_in_spectrum / point_quantity_in_spectrum)) * (X_Screen / 2) / (Math.Log10(Hz_in_spectrum) - Math.Log10(Hz_in_spectrum / point_quantity_in_spectrum)));
						string s = "";
						if (i == 0)
						{
							s = "1";
						}
						g.DrawString(s, boldTimesFont10, Brushes.Black, x - 5, Y_Screen + 25);
						for (int j = 1; j <= min_point_quantity_for_average_signal_power_density; j++)
						{
							// In the last decade, ticks stop at 5·10^0.
							if (i != 0 || j <= 5)
							{
								x = X_Screen / 2 + 75 + (int)((i + Math.Log10(j) - Math.Log10(Hz_in_spectrum / point_quantity_in_spectrum)) * (X_Screen / 2) / (Math.Log10(Hz_in_spectrum) - Math.Log10(Hz_in_spectrum / point_quantity_in_spectrum)));
								g.DrawLine(p, x, Y_Screen + 20, x, Y_Screen + 30);
								if (i == -1)
								{
									// Only the decade 10^-1 gets minor labels, 0.1, 0.2 and so on.
									if (j < min_point_quantity_for_average_signal_power_density)
									{
										s = "0." + j;
										g.DrawString(s, boldTimesFont10, Brushes.Black, x - 5, Y_Screen + 25);
									}
								}//if( i== -1)
							}//if( i != 0 || j <= 5)
						}
					}
					int y;
					for (int i = (int)(degree_spectr_min); i < (int)degree_spectr_max; i++)
					{
						// The label is raised 5 px above its tick line.
						y = Y_Screen + 25 - 5 - (int)((i - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
						g.DrawString("10^" + i, boldTimesFont10, Brushes.Black, X_Screen / 2 + min_point_quantity_for_average_signal_power_density, y);
						for (int j = 1; j <= min_point_quantity_for_average_signal_power_density; j++)
						{
							// Minor ticks sit at j·10^i inside each decade.
							y = Y_Screen + 25 - (int)((i + Math.Log10(j) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
							g.DrawLine(p, X_Screen / 2 + 48, y, X_Screen / 2 + 52, y);
						}
					}

				}
				}

				//метод находит ближайшие к диапазону [spectr_min;spectr_max] степени с основанием 10, с которыми картинка спектра будет отрисована.
				internal void DegreeMaxAndMin(double spectr_max, double spectr_min, ref double degree_spectr_max, ref double degree_spectr_min)
					//на входе он получает максимальную и минимальную точку, в которых должна отрисоваться картинка
					//соответствующего спектра, а на выходе - сформированные с нужным округлением степени, показатели которых
					//будут отображены в картинке спектра.
				{
					// The sign of the natural log matches the sign of log10. Truncation moves
					// toward zero, so both bounds widen outward: max 250 gives 3 and max 0.05
					// gives -1; min 250 gives 2 and min 0.05 gives -2. A NaN or negative input
					// fails both tests and leaves the ref value unchanged.
					if (Math.Log(spectr_max) >= 0)
					{
						degree_spectr_max = (1 + (int)Math.Truncate(Math.Log10(spectr_max)));
					}
					if (Math.Log(spectr_max) < 0)
					{
						degree_spectr_max = ((int)Math.Truncate(Math.Log10(spectr_max)));
					}
					if (Math.Log(spectr_min) >= 0)
					{
						degree_spectr_min = ((int)Math.Truncate(Math.Log10(spectr_min)));
					}
					if (Math.Log(spectr_min) < 0)
					{
						degree_spectr_min = -1 + ((int)Math.Truncate(Math.Log10(spectr_min)));
					}
				}

				/// <summary>
				/// The screen size and the 15-point font come from the class fields, not from
				/// parameters.
				/// </summary>
				internal void DrawSpectrs(Bitmap bmp, Graphics g, Pen p, double[] powerSpectrum, double degree_spectr_min, double degree_spectr_max, double[] theoreticalSpectr, string theoretical_spectr_inscription,out bool input_is_correct,out string mistake_information)
				{
				input_is_correct=true;
				mistake_information="";
					if (powerSpectrum == null || powerSpectrum.Length == 0) 
					{
					input_is_correct = false;
				mistake_information="В качестве вычисленного по наблюдениям спектра методу передан пустой или неинициализированный массив.";
						return;
					}
					int length = powerSpectrum.Length;
					PointF[] arr = new PointF[length];
					PointF[] arr2 = new PointF[length];
					float y2 = 0;
					bool draw_2_equals_yes = false;
					// A null theoretical spectrum draws only the observed one with no error. An
					// empty one sets the error but still draws the observed spectrum.
					if (theoreticalSpectr != null)
					{
						draw_2_equals_yes = true;
						if (theoreticalSpectr.Length == 0)
						{
							input_is_correct = false;
							mistake_information = "Вместо теоретического спектра передан пустой массив.";
							draw_2_equals_yes = false;
						}
					}
					for (int i = 0; i < powerSpectrum.Length; i++)
					{
						// Bin index i+1 is placed on a log scale, so the first point sits at
						// X_Screen/2+75 and the last at X_Screen+75.
						arr[i].X = (int)(Math.Log10(i + 1) * (X_Screen / 2) / Math.Log10(length) + X_Screen / 2) + 75;
						arr[i].Y = Y_Screen + 25 - (int)((Math.Log10(powerSpectrum[i]) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
						g.FillEllipse(Brushes.Green, arr[i].X - 2, arr[i].Y - 2, 4, 4);
						if (draw_2_equals_yes)
						{
							g.DrawString(theoretical_spectr_inscription, boldTimesFont15, Brushes.Black, X_Screen / 2 + 150, 3);
							arr2[i].X = (int)(Math.Log10(i + 1) * (X_Screen / 2) / Math.Log10(length) + X_Screen / 2) + 75;
							// theoreticalSpectr must have at least as many elements as
							// powerSpectrum.
							arr2[i].Y = Y_Screen + 25 - (int)((Math.Log10(theoreticalSpectr[i]) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
							// A theoretical point that jumps more than 100000 px from the previous
							// one takes the previous height instead. Since y2 starts at 0, a huge
							// first value is drawn at 0.
							if (Math.Abs(y2 - arr2[i].Y) > 100000)
							{
								arr2[i].Y = y2;
							}
							y2 = arr2[i].Y;
						}
					}
					p = new Pen(Color.Blue);
					g.DrawCurve(p, arr);
					if (draw_2_equals_yes)
					{
						p = new Pen(Color.Red);
						g.DrawCurve(p, arr2);
					}
				}
				#endregion
			}

			//Что вычисляется: размер источника или параметр турбулентности.
			internal enum Size_or_turbulence_parameter_count
			{ size_count, turbulence_parameter_count };
		}
	}
}
