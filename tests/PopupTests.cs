using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class PopupTests
{
	[Fact]
	public void AndroidAndIOSMessagesShowTheDialogAndReportYesOnTheDevicesAnswer ()
	{
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		MNDialogResult? android = null, ios = null;
		MNAndroidMessage.Create ("Saved", "Progress kept").OnComplete += result => android = result;
		MNIOSMessage.Create ("Rate", "Like it?", "Sure").OnComplete += result => ios = result;
		Assert.Contains ("dialog: Saved: Progress kept [Ok]", output.ToString ());
		Assert.Contains ("dialog: Rate: Like it? [Sure]", output.ToString ());

		GameObject.Find ("AndroidPopUp").SendMessage ("onPopUpCallBack", "0");
		GameObject.Find ("IOSPopUp").SendMessage ("onPopUpCallBack", "1");
		Assert.Equal (MNDialogResult.YES, android);
		Assert.Equal (MNDialogResult.YES, ios);
		Assert.Null (GameObject.Find ("AndroidPopUp"));
		Assert.Null (GameObject.Find ("IOSPopUp"));
	}

	[Fact]
	public void WP8DialogReportsYesOnOkAndNoOnCancelAndWP8MessageReportsYes ()
	{
		MNDialogResult? ok = null, cancel = null, message = null;
		MNWP8Dialog okDialog = MNWP8Dialog.Create ("Quit", "Leave the game?");
		okDialog.OnComplete += result => ok = result;
		okDialog.OnOkDel ();
		MNWP8Dialog cancelDialog = MNWP8Dialog.Create ("Quit", "Leave the game?");
		cancelDialog.OnComplete += result => cancel = result;
		cancelDialog.OnCancelDel ();
		MNWP8Message.Create ("Done", "Level saved").OnComplete += result => message = result;
		GameObject.Find ("WP8Message").SendMessage ("onPopUpCallBack");

		Assert.Equal (MNDialogResult.YES, ok);
		Assert.Equal (MNDialogResult.NO, cancel);
		Assert.Equal (MNDialogResult.YES, message);
		Assert.False (okDialog.gameObject);
		Assert.Null (GameObject.Find ("WP8Message"));
	}
}
