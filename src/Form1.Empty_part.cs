using System.Windows.Forms;

namespace bsaips {
    public partial class Form1:Form {

    }
}
