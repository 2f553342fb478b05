/*
 * Holds three public integer counters, sum, sucess and fail, with no behaviour.
 */
using AdbTools;
using ICSharpCode.SharpZipLib.Zip;

namespace ApkInstallHelper
{
    internal class ApkInstallClassItem
    {
        public int sum;
        public int sucess;
        public int fail;
    }
}
