/*
 * Builds a host object that holds the dialog text, but init shows nothing. The OK and cancel
 * handlers report YES or NO and then destroy the object.
 */
using UnityEngine;


public class MNWP8Dialog : MNPopup {
	
	public static MNWP8Dialog Create(string title, string message) {
		
		GameObject popUp = new GameObject("WP8Dialog");
		MNWP8Dialog diag =  popUp.AddComponent<MNWP8Dialog>();
		
		diag.title = title;
		diag.message = message;
		
		
		diag.init();
		
		return diag;
	}
	
	
	public void init() {
		
	}
	
    
	
	public void OnOkDel() {
        OnComplete(MNDialogResult.YES);
        Destroy(gameObject);
	}
	
    public void OnCancelDel() {
		
        OnComplete(MNDialogResult.NO);
        Destroy(gameObject);
	}
}
