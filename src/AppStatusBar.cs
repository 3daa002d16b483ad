/*
 * On Android only, Awake copies the inspector settings into AndroidStatusBar's static fields,
 * setting dimmed to the inverse of statusBar.
 */
using UnityEngine;

public class AppStatusBar : MonoBehaviour {

	[Tooltip("状态栏是否显示状态栏通知")]
	public bool statusBar = false;
	[Tooltip("状态栏样式")]
	public AndroidStatusBar.States states = AndroidStatusBar.States.Visible;
	// Use this for initialization
	void Awake () {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidStatusBar.dimmed = !statusBar;
			AndroidStatusBar.statusBarState = states;
		}
	}
}
