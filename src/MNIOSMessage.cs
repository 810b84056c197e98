/*
 * Create builds a named host object, fills in its text and shows a native iOS message immediately.
 * The callback reports YES and then destroys the host.
 */
using UnityEngine;


public class MNIOSMessage : MNPopup {
		
	public string ok;
	
	
	
	public static MNIOSMessage Create(string title, string message) {
		
		return Create(title, message, "Ok");
	}
	
	public static MNIOSMessage Create(string title, string message, string ok) {
		
		GameObject popUp = new GameObject("IOSPopUp");
		MNIOSMessage diag =  popUp.AddComponent<MNIOSMessage>();
		
		diag.title = title;
		diag.message = message;
		diag.ok = ok;
		
		
		diag.init();
		
		return diag;
	}
	
		
	
	
	public void init() {
		
		MNIOSNative.showMessage(title, message, ok);
	}
	
    
	
	/// <summary>
	/// Any button index yields YES.
	/// </summary>
	public void onPopUpCallBack(string buttonIndex) {
		
        OnComplete(MNDialogResult.YES);
        Destroy(gameObject);
	}
}
