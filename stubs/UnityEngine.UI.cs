// Stand-in for Unity's UI (UnityEngine.UI): the components keep their state and draw nothing.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public override string ToString ()
		{
			return "Image " + (enabled ? "enabled" : "disabled");
		}
	}

	public class Text : Behaviour
	{
		public string text = "";

		public override string ToString ()
		{
			return "Text \"" + text + "\"";
		}
	}

	public class Slider : Behaviour
	{
		public float minValue;
		public float maxValue = 1;
		float current;

		public float value {
			get { return current; }
			set { current = Math.Max (minValue, Math.Min (maxValue, value)); }
		}

		public override string ToString ()
		{
			return "Slider " + value + " of " + minValue + " to " + maxValue;
		}
	}

	/// <summary>
	/// No onClick here, unlike Unity's Button; taps reach scripts only through Player.Call.
	/// </summary>
	public class Button : Behaviour
	{
	}
}
