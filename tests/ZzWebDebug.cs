using System; using System.Linq; using System.Reflection; using System.Windows.Forms; using AdbTools; using BraneTor; using GarviLin; using TaskManager; using Xunit;
[Collection("Phones")]
public class ZzWebDebug
{
    [Fact]
    public void Dbg()
    {
        var m = typeof(WebDownloadTests).GetMethod("OpenWithStore", BindingFlags.NonPublic | BindingFlags.Static);
        MainForm f = (MainForm)m.Invoke(null, new object[] { "webd" });
        string store = (string)typeof(WebDownloadTests).GetField("store", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        string xml = Proxy.WebRequest(store + "/helper/install/id/Tune");
        typeof(WebDownloadTests).GetMethod("Navigate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { f, store + "/helper/install/id/Tune" });
        string ex = "";
        try { typeof(MainForm).GetMethod("DownloadFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new WebBrowserNavigatingEventArgs(new Uri(store + "/helper/install/id/Tune"), ""), true }); } catch (Exception e2) { ex = e2.ToString(); }
        Ui.Pump(() => false, 3000);
        string msg = ex.Substring(0, Math.Min(1500, ex.Length)) + " card=" + AdbHelper.iffindCard + " client=" + AdbHelper.iffindClient + " forms=" + string.Join(",", Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name + ":" + x.Visible)) + " xml=" + xml + " rows=" + f.taskManagerEx1.TP.listViewEx.Items.Count;
        foreach (ListViewItem i in f.taskManagerEx1.TP.listViewEx.Items) { var oi = (OperateInfo)i.Tag; msg += " | " + oi.localPath + " " + oi.clientPath + " " + oi.url + " fin=" + oi.isFinished + " fail=" + oi.isFailed + " et=" + oi.et + " card=" + AdbHelper.iffindCard; }
        Assert.True(false, msg);
    }
}
