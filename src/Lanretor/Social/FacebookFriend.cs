using System.Collections.Generic;

namespace Lanretor.Social
{
	public enum FacebookPictureType
	{
		Normal,
		Small,
		Large,
		Square
	}

	/// <summary>
	/// A friend from the Graph API's friends list, read from its raw entry.
	/// </summary>
	public class FacebookFriend
	{
		public string id;
		public string name;

		public FacebookFriend(object raw)
		{
			Dictionary<string, object> data = raw as Dictionary<string, object>;
			object value;
			if (data != null && data.TryGetValue("id", out value)) id = (string)value;
			if (data != null && data.TryGetValue("name", out value)) name = (string)value;
		}
	}

	/// <summary>
	/// A friend who can be invited, read from its raw entry; the picture comes as a URL.
	/// </summary>
	public class FacebookInvitableFriend : FacebookFriend
	{
		public string pictureURL;

		public FacebookInvitableFriend(object raw) : base(raw)
		{
			Dictionary<string, object> data = raw as Dictionary<string, object>;
			object picture, pictureData, url;
			if (data != null && data.TryGetValue("picture", out picture)
				&& ((Dictionary<string, object>)picture).TryGetValue("data", out pictureData)
				&& ((Dictionary<string, object>)pictureData).TryGetValue("url", out url))
			{
				pictureURL = (string)url;
			}
		}
	}
}
