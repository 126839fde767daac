using UnityEngine;

/// <summary>
/// Hack debug log viewer.
/// 
/// Best used by attaching it to the main camera.
/// When new lines are added to the debug log, the debug log is displayed. After
/// 8 seconds without getting mouse focus or getting new lines, the log is hidden.
/// By clicking on the log box (and making the box highlighted), the timer will
/// be reset and the log will be accessible for 8 seconds.
/// </summary>
public class DebugLogViewer : MonoBehaviour {

	string logTxt;
	float logcounter;
	
	/// <summary>
	/// Add a callback to Application.LogCallback
	/// </summary>
	void Awake() {
		Application.RegisterLogCallback((string str, string trace, LogType type) => {
			//put stack trace on Exceptions and Errors
			if(type == LogType.Exception || type == LogType.Error) {
				// New entries are prepended, so the latest shows at the top; errors and exceptions
				// carry their stack trace.
				logTxt = ("[" + type +"] " + str + "\n" + trace) + logTxt;
			} else {
				logTxt = ("[" + type +"] " + str) + "\n" + logTxt;
			}
			logcounter = 0;
		});
	}
	
	void Update() {
		logcounter += Time.deltaTime;
	}
	
	void OnGUI() {
		// Hidden once 8 seconds pass with no new line and no focus; focusing the 200-pixel panel
		// keeps it open.
		if(logcounter < 8 ) {
			GUI.SetNextControlName("DebugLog");
			GUI.TextArea(new Rect(0,Screen.height-200,Screen.width,200),logTxt);
			if(GUI.GetNameOfFocusedControl() == "DebugLog") {
				//log has focus, reset counter
				logcounter = 0;	
			}
		}
	}
}
