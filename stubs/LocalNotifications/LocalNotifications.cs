// Stand-in for the device's local notification service: holds what the game schedules and opens the game from one.
using System;
using System.Collections;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Notification
	{
		public DateTime FireTime;
		public string Title, Body, Action, Ticker;
		public Hashtable CustomData;
	}

	/// The notifications waiting on the device, in the order they were scheduled.
	public static readonly List<Notification> Scheduled = new List<Notification>();

	/// Raised when the player opens the game from a notification, with the data it was scheduled with.
	public static event Action<Hashtable> on_notification_opened_event;

	public static void schedule(DateTime fire_time, string title, string body, string action, string ticker, Hashtable custom_data)
	{
		Scheduled.Add(new Notification { FireTime = fire_time, Title = title, Body = body, Action = action, Ticker = ticker, CustomData = custom_data });
	}

	public static void cancel_all()
	{
		Scheduled.Clear();
	}

	/// The device's part: a tap on a delivered notification opens the game with its data.
	public static void open(Notification notification)
	{
		Scheduled.Remove(notification);
		if (on_notification_opened_event != null) on_notification_opened_event(notification.CustomData);
	}
}
