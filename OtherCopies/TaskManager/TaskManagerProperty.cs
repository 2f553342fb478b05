using System.Drawing;

namespace TaskManager
{
	/// <summary>
	/// 文字信息类型
	/// </summary>
	public enum ShowTextStatly
	{
		/// <summary>
		/// 显示信息为任务数量信息
		/// </summary>
		Sum,

		/// <summary>
		/// 显示的信息为百分比类型
		/// </summary>
		Prc,
	};

	/// <summary>
	/// TaskManager 工作状态
	/// </summary>
	internal enum TaskManagerState
	{
		/// <summary>
		/// Members take implicit values 0 to 4 in this order, so Normal is the default of any unset
		/// field.
		/// </summary>
		Normal,
		Hot,
		Active,
		Pressed,
		Disabled
	}

	/// <summary>
	/// 前景色类型
	/// </summary>
	public enum PrcType
	{
		/// <summary>
		/// 图片进度条
		/// </summary>
		Image,

		/// <summary>
		///  颜色进度条
		/// </summary>
		Color,

		/// <summary>
		/// 渐变色进度条
		/// </summary>
		LinearGradien,
	};
}
