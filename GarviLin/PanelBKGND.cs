/*
 * A Panel whose WndProc swallows WM_NCCALCSIZE and passes every other message to the base handler.
 */
using System.Windows.Forms;

namespace GarviLin
{
    public class PanelBKGND : Panel
    {
        /// <summary>/// 窗口消息代码/// </summary>
        private const int WM_NCCALCSIZE = 0x83;
        /// <summary>
        /// 截取父类重写WndProc方法

        /// </summary>
        /// <param name="m">窗口消息</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            int nMsg = m.Msg;
            switch (nMsg)
            {
                // Skipping the base call leaves the default window procedure no chance to reserve
                // non-client space such as borders.
                case WM_NCCALCSIZE: //Windows SIZE消息窗口消息代码
                    break;
                default: //同样返回基类的WndProc()方法

                    base.WndProc(ref m);
                    break;
            }

        }
    }

}
