/*
 * An audio entry on AdbObj holding title, device path, artist, album, size, extension and ring,
 * message and alarm flags. Its constructor turns the given duration into "HH:MM:SS" text and, for
 * numeric input, stores whole seconds in DurNu.
 */
using System;


namespace AdbTools
{
    public class SoundItem : AdbObj
    {
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private String soundname;
        /// <summary>
        /// 曲名
        /// </summary>
        public String Soundname
        {
            get { return soundname; }
            set { soundname = value; }
        }

        private String sdPath;
        /// <summary>
        /// 手机路径
        /// </summary>
        public String SdPath
        {
            get { return sdPath; }
            set { sdPath = value; }
        }

        private String duration;
        /// <summary>
        /// 时间
        /// </summary>
        public String Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        private String singer;
        /// <summary>
        /// 歌手
        /// </summary>
        public String Singer
        {
            get { return singer; }
            set { singer = value; }
        }

        private String muSize;
        /// <summary>
        /// 大小
        /// </summary>
        public String MuSize
        {
            get { return muSize; }
            set { muSize = value; }
        }

        private String type;
        /// <summary>
        /// 音乐后缀
        /// </summary>
        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        private String album;
        /// <summary>
        /// 专辑
        /// </summary>
        public String Album
        {
            get { return album; }
            set { album = value; }
        }

        private int durNu;
        /// <summary>
        /// 时长 数字
        /// </summary>
        public int DurNu
        {
            get { return durNu; }
            set { durNu = value; }
        }
        private bool ifMessage;

        public bool IfMessage
        {
            get { return ifMessage; }
            set { ifMessage = value; }
        }
        private bool ifRing;

        public bool IfRing
        {
            get { return ifRing; }
            set { ifRing = value; }
        }
        private bool ifAlarm;

        public bool IfAlarm
        {
            get { return ifAlarm; }
            set { ifAlarm = value; }
        }
        /// <summary>
        /// The base constructor receives the title and the path, in that order.
        /// </summary>
        public SoundItem(String _title, String _path, String _duration, String _singer, String _size, String _type, String _album)
            : base(_title, _path)
        {
            soundname = _title;
            sdPath = _path;
            duration = _duration;
            singer = _singer;
            muSize = _size;
            type = _type;
            album = _album;
            // Input without ':' is taken as milliseconds and parsed with int.Parse, which throws
            // on empty or non-numeric text. Input with ':' gets "00:" prefixed, so "03:36" becomes
            // "00:03:36", and DurNu stays 0.
            if (!duration.Contains(":"))
            {
                this.durNu = int.Parse(duration);
                // Rounds up to whole seconds: "215001" gives 216, which splits into 0 h, 3 min and
                // 36 s and formats as "00:03:36".
                durNu = (durNu + 999) / 1000;
                int hour = durNu / 3600;
                int min = (durNu % 3600) / (60);
                int sec = durNu % 60;
                string houradd = hour.ToString();
                // Only single digits are padded, so 100 hours or more print with three or more
                // digits; 360000 seconds gives "100:00:00".
                if (houradd.Length == 1)
                    duration = "0" + houradd + ":";
                else
                    duration = houradd + ":";
                string minadd = min.ToString();
                if (minadd.Length == 1)
                    duration += "0" + minadd + ":";
                else
                    duration += minadd + ":";
                string secadd = sec.ToString();
                if (secadd.Length == 1)
                    duration += "0" + secadd;
                else
                    duration += secadd;

            }
            else
                duration = "00:" + duration;
        }
    }
}
