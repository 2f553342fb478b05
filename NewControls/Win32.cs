/*
 * Declares User32 P/Invoke entry points for window painting, device contexts, messages and scroll
 * bars, along with the structs and constants they take. Two helpers read a window's vertical or
 * horizontal scroll-bar state. Each fills cbSize before calling GetScrollInfo, as that function
 * requires, and sets a mask asking for range, page, position and track position.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace NewControls
{
    //Win32函数接口
    public class Win32
    {
        /// <summary>
        /// Returns nonzero when the window has a pending update region; passing erase as true also
        /// has the background erased.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int GetUpdateRect(System.IntPtr hwnd, ref RECT rect, bool erase);

        [DllImport("User32.dll")]
        public static extern int ValidateRect(System.IntPtr hwnd, ref RECT rect);

        /// <summary>
        /// SetLastError lets a caller read Marshal.GetLastWin32Error after a false return.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool GetWindowRect(System.IntPtr handle, ref RECT rect);

        /// <summary>
        /// BeginPaint and EndPaint must be paired with the same PAINTSTRUCT while handling a paint
        /// message.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        [DllImport("User32.dll")]
        public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        /// <summary>
        /// A device context taken with GetDC has to be given back through ReleaseDC with the same
        /// window handle.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern int ReleaseDC(System.IntPtr hwnd, System.IntPtr hdc);

        /// <summary>
        /// SendMessage waits until the target window has handled the message, whereas PostMessage
        /// only queues it and returns.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(
            HandleRef hWnd,
            uint Msg,
            IntPtr wParam,
            IntPtr lParam);
        /// <summary>
        /// Fills the point with the cursor position in screen coordinates; the two ints in Point
        /// have the same layout as the native POINT.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int GetCursorPos(ref Point lpPoint);
        [DllImport("User32.dll")]
        public static extern bool UpdateWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern Boolean ShowScrollBar(System.IntPtr hWnd, int wBar, Boolean bShow);
        [DllImport("user32.dll")]
        public static extern int GetScrollInfo(System.IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi);
        [DllImport("user32.dll")]
        public static extern int SetScrollInfo(System.IntPtr hwnd, int fnBar, [In] ref SCROLLINFO lpsi, bool fRedraw);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool PostMessage(System.IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        public enum ListViewMessages
        {

            LVM_FIRST = 0x1000,
            /// <summary>
            /// LVM_FIRST plus 20 gives 0x1014.
            /// </summary>
            LVM_SCROLL = (LVM_FIRST + 20),
        }
        /// <summary>
        /// The eight Reserved ints take up the 32 bytes of the native rgbReserved array, so the
        /// marshalled size matches.
        /// </summary>
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public Int32 fErase;
            public RECT rcPaint;
            public Int32 fRestore;
            public Int32 fIncUpdate;
            public Int32 Reserved1;
            public Int32 Reserved2;
            public Int32 Reserved3;
            public Int32 Reserved4;
            public Int32 Reserved5;
            public Int32 Reserved6;
            public Int32 Reserved7;
            public Int32 Reserved8;
        }
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        public const int WM_VSCROLL = 0x0115;
        public const int WM_HSCROLL = 0x0114;
        public const int SB_THUMBTRACK = 5;
        /// <summary>
        /// SB_BOTH is accepted only by ShowScrollBar; the scroll-info calls take a single bar.
        /// </summary>
        public const int SB_HORZ = 0, SB_VERT = 1, SB_BOTH = 3;
        public const uint SIF_RANGE = 0x1, SIF_PAGE = 0x2, SIF_POS = 0x4, SIF_DISABLENOSCROLL = 0x8, SIF_TRACKPOS = 0x10;
        public enum fnBar
        {

             SB_HORZ = 0, SB_VERT = 1, SB_CTL = 2
        };

        /// <summary>
        /// Same seven four-byte fields as SCROLLINFO, so Marshal.SizeOf gives 28 for either struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tagSCROLLINFO
        {
            public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        };
        public struct SCROLLINFO
        {
           public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        };

        public enum fMask
        {
            SIF_RANGE = 0x0001,
           SIF_PAGE = 0x0002,
            SIF_POS = 0x0004,
            SIF_DISABLENOSCROLL = 0x0008,
           SIF_TRACKPOS = 0x0010,
           /// <summary>
           /// SIF_ALL is 0x1|0x2|0x4|0x10 = 0x17, which leaves out SIF_DISABLENOSCROLL;
           /// ScrollInfoMask below defines the same values.
           /// </summary>
           SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS,
        };

        [Flags()]
        public enum ScrollInfoMask
        {
            SIF_RANGE = 0x1,
            SIF_PAGE = 0x2,
            SIF_POS = 0x4,
            SIF_DISABLENOSCROLL = 0x8,
            SIF_TRACKPOS = 0x10,
            SIF_ALL = SIF_RANGE + SIF_PAGE + SIF_POS + SIF_TRACKPOS,
        };
        public enum ScrollBarDirection
        {
            SB_HORZ = 0x0,
            SB_VERT = 0x1,
            SB_CTL = 0x2,
            SB_BOTH = 0x3
        }
        /// <summary>
        /// Casting lowPart to ushort stops sign extension: for low -1 and high 1, 0xFFFF | 0x10000
        /// gives 0x1FFFF = 131071. Without that cast, -1 would fill the upper word.
        /// </summary>
        public static int MakeLong(short lowPart, short highPart)
        {
            return (int)(((ushort)lowPart) | (uint)(highPart << 16));
        }
        public static SCROLLINFO TvImageListScrollInfo(System.IntPtr Handle)
        {
            SCROLLINFO si = new SCROLLINFO();
            si.cbSize = (uint)Marshal.SizeOf(si);
            si.fMask = (uint)(ScrollInfoMask.SIF_PAGE | ScrollInfoMask.SIF_RANGE | ScrollInfoMask.SIF_TRACKPOS | ScrollInfoMask.SIF_POS | ScrollInfoMask.SIF_DISABLENOSCROLL);
            // The return value is not checked, so on failure every field except cbSize and fMask
            // stays zero.
            GetScrollInfo(Handle, (int)ScrollBarDirection.SB_VERT, ref si);
            return si;
        }
        public static SCROLLINFO ThImageListScrollInfo(System.IntPtr Handle)
        {
            SCROLLINFO si = new SCROLLINFO();
            si.cbSize = (uint)Marshal.SizeOf(si);
            si.fMask = (uint)(ScrollInfoMask.SIF_PAGE | ScrollInfoMask.SIF_RANGE | ScrollInfoMask.SIF_TRACKPOS | ScrollInfoMask.SIF_POS | ScrollInfoMask.SIF_DISABLENOSCROLL);

            // Same as the vertical helper, except that it reads the horizontal bar.
            Win32.GetScrollInfo(Handle, (int)ScrollBarDirection.SB_HORZ, ref si);
            return si;
        }
    }
}
