using System.Windows.Forms;

namespace BraneTor
{
    /// <summary>
    /// 设备列表窗体（MainForm.ClientList 的类型）
    /// </summary>
    public class ClientForm : Form
    {
    }
}
