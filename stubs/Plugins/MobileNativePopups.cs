// Stands in for the native pop-ups plug-in: the alert is printed and its one button is pressed by the host.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
	public static class MobileNativePopups
	{
		static Action pending;

		public static string LastTitle { get; private set; }

		public static bool IsOpen
		{
			get { return pending != null; }
		}

		public static void OpenAlertDialog(string title, string message, string button, Action action)
		{
			Debug.Log("Alert: " + title + " - " + message + " [" + button + "]");
			LastTitle = title;
			pending = action;
		}

		public static void PressButton()
		{
			Action action = pending;
			pending = null;
			if (action != null)
			{
				action();
			}
		}
	}
}
