/*
 * Holds every skin image as a public static field, each loaded from a file under the images folder
 * in the program's startup directory. The static initializers build all fields in declaration
 * order the first time the class is used, before any of them can be read. One missing or
 * unreadable file therefore makes its constructor throw, and the whole class fails to initialize
 * rather than just that image. Every caller that reads a field gets the same shared instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// The skin images shared by the controls and pages, loaded once from the images folder
    /// beside the program. Strips hold their frames stacked top to bottom.
    /// </summary>
    public static class StaticImageTools
    {
        /// <summary>
        /// Joins StartupPath, "/images/" and name. For example, "button/AutoButton.png" becomes the
        /// startup folder plus /images/button/AutoButton.png. Windows accepts the forward slashes
        /// mixed with the backslashes of StartupPath.
        /// </summary>
        private static Bitmap Load(string name)
        {
            // A Bitmap made from a file keeps that file locked until the Bitmap is disposed, so
            // these images stay locked while their bitmaps live.
            return new Bitmap(Application.StartupPath + "/images/" + name);
        }

        /// <summary>
        /// The fields are not readonly and are shared. Replacing or disposing one changes it for
        /// every control that reads it.
        /// </summary>
        public static Bitmap AutoButtonImage = Load("button/AutoButton.png");
        public static Bitmap AutoButtonImagewhite = Load("button/AutoButton_white.png");
        public static Bitmap TopButton = Load("button/TopButton.png");
        public static Bitmap redo_black = Load("button/redo_black.png");
        public static Bitmap FileManager = Load("tools/FileManager.png");
        public static Bitmap VideoConverter = Load("tools/VideoConverter.png");
        public static Bitmap Message = Load("tools/Message.png");
        public static Bitmap WifiCinema = Load("tools/WifiCinema.png");
        public static Bitmap PowerSaveing = Load("tools/PowerSaveing.png");
        public static Bitmap Speed = Load("tools/Speed.png");
        public static Bitmap ApkInstall = Load("tools/ApkInstall.png");
        public static Bitmap FormLeftTop = Load("Form/LeftTop.png");
        public static Bitmap FormTop = Load("Form/Top.png");
        public static Bitmap FormRightTop = Load("Form/RightTop.png");
        public static Bitmap LoadingImage = Load("MainForm/loading.png");
        public static Bitmap LittleiconsWarning_32 = Load("Littleicons/warning_32.png");
        public static Bitmap BackgroundImage = Load("BasePage/background.png");
        public static Bitmap SelectPhoneBackgroundImage = Load("SelectPhone/bk.png");
        public static Bitmap SelectPhoneRefreshdown = Load("SelectPhone/refresh_down.png");
        public static Bitmap SelectPhoneRefreshover = Load("SelectPhone/refresh_over.png");
        /// <summary>
        /// Field names are referenced as they stand, spelling included, so renaming one means
        /// changing every reference to it.
        /// </summary>
        public static Bitmap SelectPhonRefreshenormal = Load("SelectPhone/refresh_normal.png");
        public static Bitmap SelectPhonePredown = Load("SelectPhone/pre_down.png");
        public static Bitmap SelectPhonePreover = Load("SelectPhone/pre_over.png");
        public static Bitmap SelectPhonePrenormal = Load("SelectPhone/pre_normal.png");
        public static Bitmap SelectPhoneNextdown = Load("SelectPhone/next_down.png");
        public static Bitmap SelectPhoneNextover = Load("SelectPhone/next_over.png");
        public static Bitmap SelectPhoneNextnormal = Load("SelectPhone/next_normal.png");
        public static Bitmap checkbox_down = Load("checkbox/checkbox_down.png");
        public static Bitmap checkbox_normal = Load("checkbox/checkbox_normal.png");
        /// <summary>
        /// One image per mouse state (down, normal, over), the kind of set a state-drawn button
        /// such as ImageButton takes.
        /// </summary>
        public static Bitmap delete_down = Load("button/delete_down.png");
        public static Bitmap delete_normal = Load("button/delete_normal.png");
        public static Bitmap delete_over = Load("button/delete_over.png");
        public static Bitmap TaskmanagerAudio = Load("taskmanager/audio.png");
        public static Bitmap TaskmanagerComplete = Load("taskmanager/complete.png");
        public static Bitmap TaskmanagerFile = Load("taskmanager/file.png");
        public static Bitmap TaskmanagerEbook = Load("taskmanager/ebook.png");
        public static Bitmap Taskmanagerpicture = Load("taskmanager/picture.png");
        public static Bitmap TaskmanagerRemoveDown = Load("taskmanager/remove_down.png");
        public static Bitmap TaskmanagerRemoveNormal = Load("taskmanager/remove_normal.png");
        public static Bitmap TaskmanagerRemoveHover = Load("taskmanager/remove_over.png");
        public static Bitmap TaskmanagerSofeware = Load("taskmanager/software.png");
        public static Bitmap TaskmanagerVideo = Load("taskmanager/video.png");
        public static Bitmap TaskmanagerFileDownload = Load("taskmanager/filedownload.png");
        public static Bitmap TaskmanagerProgress = Load("taskmanager/progress.png");
        public static Bitmap TaskmanagerTaskBk = Load("taskmanager/taskbk.png");
        public static Bitmap TaskmanagerTMButtonImage_Down = Load("taskmanager/button_down.png");
        public static Bitmap TaskmanagerTMButtonImage_Normal = Load("taskmanager/button_normal.png");
        public static Bitmap TaskmanagerTMButtonImage_Over = Load("taskmanager/button_over.png");
        public static Bitmap SearchClear = Load("button/search_clear.png");
        public static Bitmap SearchboxBackgroundImage = Load("button/searchbox_bk.png");
        public static Bitmap TreeNodeSelected = Load("BasePage/TreeNodeSelected.png");
        public static Bitmap Ebookdefult = Load("Ebook/default.png");
        public static Bitmap MainForm_Tbnomal = Load("windowsbar/normal.png");
        public static Bitmap MainForm_TbMax = Load("windowsbar/max.png");
        public static Bitmap MainForm_BKMax = Load("MainForm/bk_max.png");
        public static Bitmap MainForm_BKNormal = Load("MainForm/bk_normal.png");
        public static Bitmap MainForm_BKNormalForXp = Load("MainForm/bk_normal_xp.png");
        public static Bitmap Memorry_music_green = Load("Memorry/music_green.png");
        public static Bitmap Memorry_video_blue = Load("Memorry/video_blue.png");
        public static Bitmap Memorry_other_yellow = Load("Memorry/other_yellow.png");
        public static Bitmap Memorry_free_glay = Load("Memorry/free_glay.png");
        public static Bitmap Memorry_video_purple = Load("Memorry/video_purple.png");
        public static Bitmap Memorry_video_brown = Load("Memorry/video_brown.png");
        public static Bitmap Pan_ShowMemoryImage = Load("Memorry/ShowMemory.png");
        public static Bitmap Pic_LogoImage = Load("MainForm/logo.png");
        /// <summary>
        /// The only Icon, built directly rather than through Load but from the same images folder.
        /// A missing file fails class initialization just as a missing bitmap does.
        /// </summary>
        public static Icon MainForm_stray = new Icon(Application.StartupPath + "/images/MainForm/stray.ico");
    }
}
