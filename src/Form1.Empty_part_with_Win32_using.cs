using System.Windows.Forms;
using Microsoft.Win32;

namespace bsaips
{
    public partial class Form1 : Form
    {        
    }
}
