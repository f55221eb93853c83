/// <summary>
/// One local notification as NotificationController hands it to the Android plugin; Time is in
/// seconds from now.
/// </summary>
public class AndroidNotificationBuilder
{
		public int Id;
		public string Title;
		public string Message;
		public int Time;
		public string Icon = string.Empty;
		public bool Vibration;
		public bool ShowIfAppForeground;

		public AndroidNotificationBuilder (int id, string title, string message, int time)
		{
				Id = id;
				Title = title;
				Message = message;
				Time = time;
		}
}
