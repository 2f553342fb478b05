using System.Net;

namespace WebDownload
{
    /// <summary>
    /// A WebClient component (the Setting form carries one), with a synchronous one-file download.
    /// </summary>
    public class AsyncDownLoadTools : WebClient
    {
        /// <summary>
        /// Downloads url into localPath; true when the file arrived, false on any failure.
        /// </summary>
        public static bool DowloadFile(string url, string localPath)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(url, localPath);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
