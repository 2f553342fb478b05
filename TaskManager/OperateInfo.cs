using System.Windows.Forms;

namespace TaskManager
{
    /// <summary>
    /// 判定操作状态
    /// </summary>
    /// 
    public enum ErrorType
    {
        /// <summary>
        /// 无异常，操作成功
        /// </summary>
        Noting = 0,
        normal = Noting,
        /// <summary>
        /// 尚未连接到客户端
        /// </summary>
        失去客户端连接 = 1,

        /// <summary>
        /// 客户端不存在
        /// </summary>
        无法找到客户端 = 2,

        /// <summary>
        /// 操作失败，异常结束
        /// </summary>
        异常结束 = 3,

        /// <summary>
        /// 试图删除根目录
        /// </summary>
        试图删除根目录 = 4,

        /// <summary>
        /// 无读写权限
        /// </summary>
        没有该目录读写权限 = 5,

        /// <summary>
        /// 客户端的文件或文件夹不存在
        /// </summary>
        无此文件或文件夹 = 6,

        /// <summary>
        /// 该软件已经安装
        /// </summary>
        该软件已经安装过 = 7,

        /// <summary>
        /// 安装失败
        /// </summary>
        安装失败 = 8,

        /// <summary>
        /// 安卓数字等级过低
        /// </summary>
        手机版本过低 = 9,

        /// <summary>
        /// 卸载执行失败
        /// </summary>
        卸载失败 = 10,

        /// <summary>
        /// 删除失败
        /// </summary>
        删除失败 = 11,

        /// <summary>
        /// 输入文件路径有错误
        /// </summary>
        请检查输入文件路径 = 12,

        /// <summary>
        /// 输出文件路径有错误
        /// </summary>
        请检查输出文件路径 = 13,

        /// <summary>
        /// 输入文件名有错误
        /// </summary>
        请检查输入文件名 = 14,

        /// <summary>
        /// 转换进程启动异常
        /// </summary>
        转换进程启动失败 = 15,

        /// <summary>
        /// 转换操作异常
        /// </summary>
        转换操作失败 = 16,

        /// <summary>
        /// 文件异常
        /// </summary>
        文件异常 = 17,

        /// <summary>
        /// 文件为空
        /// </summary>
        文件为空 = 18,

        /// <summary>
        /// 手机存储空间不足
        /// </summary>
        手机内存不足 = 19,

        /// <summary>
        /// 文件已存在
        /// </summary>
        文件已存在 = 20,

        /// <summary>
        /// 图片下载失败
        /// </summary>
        下载失败 = 21,

        /// <summary>
        /// 未知异常
        /// </summary>
        未知异常 = 22,

        /// <summary>
        /// 当前没有检测到手机
        /// </summary>
        没有检测到手机 = 23,

        /// <summary>
        /// 您的手机中没有SD卡
        /// </summary>
        您的手机中没有SD卡 = 24,

        /// <summary>
        /// 您的手机缺少该apk所需的地图服务
        /// </summary>
        您的手机缺少该apk所需的地图服务 = 25,

        /// <summary>
        /// 重试
        /// </summary>
        retry = 26,

        /// <summary>
        /// 继续
        /// </summary>
        contine = 27,
    }

    #region 类型结构

    /// <summary>
    /// 操作类型结构
    /// </summary>
    /// 
    public enum OperateType
    {
        /// <summary>
        /// Numbered explicitly from 0 in this order, so install, as 0, is what an unset OperateType
        /// holds. Give a new kind the next free number so existing values keep their meaning.
        /// </summary>
        install = 0,
        filePull = 1,
        filePush = 2,
        fileOpen = 3,
        converter = 4,
        fileDownload = 5,
        FilePulldisc = 6,
        FilePushdisc = 7,
        FilePushEbook = 8,
        FilePullPackageEx = 9,
        download = fileDownload,
    }

    #endregion

    /// <summary>
    /// Plain public fields with no constructor. An unset instance reads as type install, et Noting,
    /// ft and Class Image, both resolutions 0, every flag false, and every string and lvi null. The
    /// initializer on isDownLoadCancel only restates that false default. ft and Class are separate
    /// fields of the same FileType, so setting one does not set the other.
    /// </summary>
    public class OperateInfo
    {
        //操作类型
        public FileType ft;

        //判定操作状态
        public ErrorType et;

        //操作类型
        public OperateType type;

        //客户端路径
        public string clientPath;

        //服务端路径
        public string localPath;

        //贴图类型
        public ProcWithWord pWord;

        //横屏分辨率
        public int XResolution;

        //竖屏分辨率
        public int YResolution;

        //操作队列中的ListViewItem
        public ListViewItem lvi;

        //是否操作完毕
        public bool isFinished;

        //操作失败
        public bool isFailed;

        //是否再尝试
        public bool isRetry;

        //url连接
        public string url;

        //url连接的服务器图标url
        public string pic;

        //操作的名字，例如软件名
        public string name;

        //判定是哪个界面的操作
        public FileType Class;

        //兼容文件编号
        public string sid;


        //判断线程是否允许运行
        public bool GoOnWorking;

        //是否取消下载
        public bool isDownLoadCancel = false;

        //是否取消拉取（行被移除）
        public bool isPullCancel;

        //是否取消推送（行被移除）
        public bool isPushCancel;
    }


    /// <summary>
    /// 贴图样式枚举
    /// </summary>
    public enum PrcType
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        Image = 0,
        /// <summary>
        /// 色块类型
        /// </summary>
        Color = 1,
        /// <summary>
        /// 色渐类型
        /// </summary>
        LinearGradien = 2,
    }
    /// <summary>
    /// 进度文字统计类型
    /// </summary>
    public enum ShowTextStatly
    {
        /// <summary>
        /// 传输量统计
        /// </summary>
        Sum = 0,
        /// <summary>
        /// 占整体进度统计
        /// </summary>
        Prc = 1,

    }

    /// <summary>
    /// Declares no members, so it carries no state or behaviour of its own.
    /// </summary>
    public class DownLoadMode
    {

    }
}
