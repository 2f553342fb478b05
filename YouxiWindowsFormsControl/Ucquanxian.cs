using System.Windows.Forms;

namespace YouxiWindowsFormsControl
{
    /// <summary>
    /// 权限子控件类，绘制游戏控件下的权限列表
    /// </summary>
    public partial class Ucquanxian : UserControl
    {
        //显示权限名称的区域大小
        private static int maxLength = 9;

        //详细信息描述一行加载13个字
        private static int wordCount = 13;

        //行高度固定加12
        private static int lineHeight = 12;

        /// <summary>
        /// Each row has its own tooltip.
        /// </summary>
        ToolTip tooltip = new ToolTip();

        /// <summary>
        /// 权限子控件类
        /// </summary>
        public Ucquanxian()
        {
            InitializeComponent();
        }

        public void linkXiangqing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link text holds the state: "详情" means collapsed and "收起" means expanded, so the
            // text passed to SetLinkLabel must match these exactly.
            if (linkXiangqing.Text == "详情")
            {
                SetLinkLabel("收起");
                int top = 0; //底行剩余字数目
                int hang = 0; //行数
                // The "\r\n" added by SetTextBox is not counted. For example, a 30-character
                // description gives 3 lines and a height of 35 + 36 = 71.
                top = lbXiangxineirong.Text.Replace("\r\n", "").Length % wordCount;
                hang = lbXiangxineirong.Text.Replace("\r\n", "").Length / wordCount;
                if (top != 0)
                {
                    hang++;
                }
                this.Height = 35 + lineHeight * hang;
            }
            else
            {
                SetLinkLabel("详情");
                // At 30 pixels the description, which starts at y = 31, is hidden.
                this.Height = 30;
            }
        }

        /// <summary>
        /// 设置隐藏权限名称
        /// </summary>
        /// <param name="hdquanxian"></param>
        public void SetHdqianxianName(string hdquanxian)
        {
            hdqianxianName.Text = hdquanxian;
        }

        /// <summary>
        /// 设置权限名称
        /// </summary>
        /// <param name="labelName"></param>
        public void Setlabel(string labelName)
        {
            // For example, a 12-character name shows as its first 9 characters plus "...".
            if (labelName.Length > maxLength)
            {
                lbquanxianName.Text = labelName.Substring(0, maxLength) + "...";
            }
            else { lbquanxianName.Text = labelName; }
        }

        /// <summary>
        /// 设置详情链接
        /// </summary>
        /// <param name="message"></param>
        public void SetLinkLabel(string message)
        {
            linkXiangqing.Text = message;
        }

        /// <summary>
        /// 设置账户说明详细信息字符串
        /// </summary>
        /// <param name="str"></param>
        public void SetTextBox(string str)
        {
            int top = 0;//底行剩余字数目
            int hang = 0;//行数
            string s = "";
            // This splits the text into lines of 13 characters, with the last line holding the
            // remainder. For example, 30 characters become 13, 13 and 4. An empty string gives
            // empty text.
            top = str.Length % wordCount;
            hang = str.Length / wordCount;
            if (top != 0)
            {
                hang++;
            }
            for (int i = 0; i < hang; i++)
            {
                if (i == hang - 1)
                {
                    s += str.Substring(i * wordCount, str.Length - i * wordCount);
                }
                else
                {
                    s += str.Substring(i * wordCount, wordCount) + "\r\n";
                }
            }
            lbXiangxineirong.Text = s;
        }

        /// <summary>
        /// 权限状态设置
        /// </summary>
        /// <param name="statusBool"></param>
        public void SetWrnStatus(bool statusBool, System.Drawing.Bitmap bmpwarning)
        {
            if (statusBool)
            {
                picJingao.Visible = true;//开启警告小红叹号
                picJingao.Image = bmpwarning;
            }
            else
            {
                picJingao.Visible = false;//关闭警告小红叹号
                // Only the no-warning case changes the color, so a row that was turned gray keeps
                // that color.
                lbquanxianName.ForeColor = System.Drawing.Color.Gray;
            }
                
        }

        private void lbquanxianName_MouseEnter(object sender, System.EventArgs e)
        {
            tooltip.Show(hdqianxianName.Text, lbquanxianName);
        }

        private void lbquanxianName_MouseLeave(object sender, System.EventArgs e)
        {
            tooltip.Hide(lbquanxianName);
        }

    }
}
