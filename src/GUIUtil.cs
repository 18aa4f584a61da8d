/*
 * Scales IMGUI so layouts written for 1080 by 1920 stretch to the real screen; a 1440 by 2560
 * screen gives 1.333 on both axes.
 */
using UnityEngine;

/*
 * GUIUtil.
 */
public class GUIUtil {
	/** GUI拡大設定 */
	public static void GUIAdjust() {
		float scale_w = Screen.width / Garrimex.Define.DISP_W;
		float scale_h = Screen.height / Garrimex.Define.DISP_H;
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0), new Vector3(scale_w, scale_h, 1f) );
	}
}
