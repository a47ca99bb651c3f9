/*
 * Holds a source name together with a list of text lines about it; the constructor stores the name
 * and starts with an empty list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal class About_source
        {
            internal string name;
            internal List<string> information;
            internal About_source(string name_in)
            {
                name=name_in;
                information=new List<string>();
            }
        }
    }
}
