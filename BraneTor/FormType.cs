/*
 * Names the seven pages the main window can switch between.
 */
namespace BraneTor
{
    /// <summary>
    /// 主窗体的工作页面
    /// </summary>
    public enum FormType
    {
        BasePage,
        SoftManager,
        ToolsManager,
        ImageManager,
        SoundManager,
        EBookManager,
        DownLoad
    }
}
