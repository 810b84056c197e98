// Stand-ins for the phone's native dialogs: showMessage prints the dialog. The device's answer, the
// button's index, is sent as onPopUpCallBack to the popup's object ("AndroidPopUp", "IOSPopUp") by
// the host or a test, with GameObject.Find(...).SendMessage.
using System;

public static class MNAndroidNative
{
	public static void showMessage (string title, string message, string ok)
	{
		Console.WriteLine ("dialog: " + title + ": " + message + " [" + ok + "]");
	}
}

public static class MNIOSNative
{
	public static void showMessage (string title, string message, string ok)
	{
		Console.WriteLine ("dialog: " + title + ": " + message + " [" + ok + "]");
	}
}
