using UnityEngine;
 
namespace UnityChan{
	//
	// マウスボタンのユーザー定義定数
	//
	enum MouseButtonDown{
		/// <summary>
		/// Values 0, 1 and 2 match Unity's mouse button indices for Input.GetMouseButton.
		/// </summary>
		MBD_LEFT			= 0x00000000,		// 左ボタン
		MBD_RIGHT			= 0x00000001,		// 右ボタン
		MBD_MIDDLE			= 0x00000002,		// 中ボタン
	};
}
