// Stand-in for the local notifications plugin (Notification, NotificationManager): records and prints scheduled notifications.
using System.Collections.Generic;
using UnityEngine;

public class Notification
{
	public string Title;
	public string Text;
	public Texture2D LargeIcon;

	public Notification(string title, string text)
	{
		Title = title;
		Text = text;
	}

	public void SetLargeIcon(Texture2D icon)
	{
		LargeIcon = icon;
	}
}

public static class NotificationManager
{
	public class Scheduled
	{
		public int Id;
		public Notification Notification;
		public long DelayMs;
		public long RepeatMs;
	}

	public static readonly List<Scheduled> Recorded = new List<Scheduled>();

	/// <summary>
	/// Unlike the plugin, nothing is shown on the device: an earlier entry with this id is replaced
	/// in Recorded.
	/// </summary>
	public static void ShowNotification(int id, Notification notification, long delayMs, long repeatMs)
	{
		Recorded.RemoveAll(s => s.Id == id);
		Recorded.Add(new Scheduled { Id = id, Notification = notification, DelayMs = delayMs, RepeatMs = repeatMs });
		Debug.Log("Notification " + id + " in " + delayMs + " ms: " + notification.Title + " - " + notification.Text);
	}
}
