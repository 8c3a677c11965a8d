/*
 * Builds and reads the cancel message that the touch hooker sends its owner when a pressed pointer
 * goes away without an up. The pointer ID travels in WParam, and the handle may be zero.
 */
using System;
using System.Windows.Forms;
namespace C1.Win.TouchToolKit
{
	internal static class MessageHelper
	{
		/// <summary>  
		/// POINTERCANCELED，自定义消息ID
		/// </summary>
		public const int WM_UserPointerCanceled = 0x000004fa; //userPointeCanceled
		/// <summary>  
		/// 创建PointerCanceled的Message
		/// </summary>
		public static Message CreatePointerCanceledMessage(IntPtr handle, int id)
		{
			var message = new Message();
			message.HWnd = handle;
			message.Msg = WM_UserPointerCanceled;
			message.WParam = new IntPtr(id);
			return message;
		}
		/// <summary>  
		/// 从PointerCanceled的Message中取得触控点ID
		/// </summary>
		public static int GetPointerIdByPointerCanceled(Message m)
		{
			// Reads the ID back from WParam, the reverse of CreatePointerCanceledMessage.
			return IntPtrHelper.ToInt32Unsafe(m.WParam);
		}
	}
}
