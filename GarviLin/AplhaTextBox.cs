/*
 * Subclasses RichTextBox. When msftedit.dll loads, the native window is created with the
 * RICHEDIT50W class and one extra extended-style bit. If the load fails, the base creation
 * parameters are used unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarviLin {
    public class AplhaTextBox :RichTextBox {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        protected override CreateParams CreateParams {
            get { //如果加载成功，则设置类样式
                CreateParams cp = base.CreateParams;
                // LoadLibrary runs every time CreateParams is read. A zero handle means the DLL
                // could not be loaded, so the class and style are left as the base provides them.
                if (LoadLibrary("msftedit.dll") != IntPtr.Zero) {
                    cp.ExStyle |= 0x20;
                    cp.ClassName = "RICHEDIT50W";
                }

                return cp;
            }
        }

    }
}
