using UnityEngine;
using System;

/// <summary>
/// Base of the native popups: title and message come from BaseWP8Popup, and OnComplete reports the
/// button that closed the popup.
/// </summary>
public class MNPopup : BaseWP8Popup {

	public Action<MNDialogResult> OnComplete = delegate {};
}
