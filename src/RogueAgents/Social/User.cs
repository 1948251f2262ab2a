/*
 * Social data types: lookup-kind keys, friend state tags, a user record, and a friend request. A
 * User combines stored profile data (name, id, XP, statistics, friend tag) with presence values.
 * Its friend flag and in-room flag are derived from those fields rather than stored.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using Sirenix.OdinInspector;

namespace RogueAgents.Social
{
    public class IndentificationType
    {
        public static string PLAYFAB_ID = "ID";
        public static string USERNAME = "NAME";
    }

	public class FriendState
	{
		public const string FRIENDS = "Friend";
		public const string PENDING = "Pending";
		public const string REQUESTED = "Requested";
		public const string NOTFRIENDS = "NotFriends";
	}

	[System.Serializable]
	public class User
	{
		[ShowInInspector]
		public bool isFriend
		{
			// True only when the tag equals "Friend" exactly; the empty default reads as not a
			// friend.
			get { return friendStateTag == FriendState.FRIENDS; }
		}

		public string username;
		public string playfabID;
		public int XP;
		public List<StatisticModel> statistics;
		public string friendStateTag = string.Empty;

		public class StateTag
		{
			public const string Friend = FriendState.FRIENDS;
			public const string Pending = FriendState.PENDING;
			public const string Requested = FriendState.REQUESTED;
			public const string NotFriends = FriendState.NOTFRIENDS;
		}


		[ShowInInspector]
		public bool IsOnline
		{
			get; protected internal set;
		}

		public string Room
		{
			get; protected internal set;
		}

		[ShowInInspector]
		public bool IsInRoom
		{
			// Requires both being online and a non-empty room name.
			get { return IsOnline && !string.IsNullOrEmpty(this.Room); }
		}

		public override string ToString()
		{
			// An online user with a room prints as "playing", an online user without one as "on
			// master", and everyone else as "offline".
			return string.Format("{0}\t is: {1}", this.username, this.IsOnline ? this.IsInRoom ? "playing" : "on master" : "offline");
		}

		/// <summary>
		/// The only shown writer of IsOnline and Room; both are copied straight from info.
		/// </summary>
		public void PhotonUpdate(FriendInfo info)
		{
			this.IsOnline = info.IsOnline;
			this.Room = info.Room;
		}
	}

	public class FriendRequest
	{
		public string username;
		public int requestOwner;
	}
}
