/*
 * Creates a host object holding the message text, while init does nothing. The callback reports
 * YES and then destroys the object.
 */
using UnityEngine;


public class MNWP8Message : MNPopup {
	

	
	
	
	public static MNWP8Message Create(string title, string message) {
		
		
		GameObject popUp = new GameObject("WP8Message");
		MNWP8Message diag =  popUp.AddComponent<MNWP8Message>();
		
		diag.title = title;
		diag.message = message;
		
		
		diag.init();
		
		return diag;
	}
	
	
	public void init() {
		
	}
	
    
	
	public void onPopUpCallBack() {
        OnComplete(MNDialogResult.YES);
        Destroy(gameObject);
	}
}
