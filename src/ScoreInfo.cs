/*
 * Holds one leaderboard score in public serializable fields and exposes them through Unity's
 * IScore interface. Constructors copy from an IScore, a GameCircleScore or a GameCenterScore, or
 * take every value directly, and a parameterless constructor gives empty defaults.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

[System.Serializable]
public class ScoreInfo : IScore {
	
	public string leaderboardID;
	public long value;
	public DateTime date;
	public string formattedValue;
	public string userID;
	public int rank;

	public ScoreInfo(IScore score) {
		this.leaderboardID = score.leaderboardID;
		this.value = score.value;
		this.date = score.date;
		this.formattedValue = score.formattedValue;
		this.userID = score.userID;
		this.rank = score.rank;
	}

	/// <summary>
	/// The GameCircle score's scoreString becomes leaderboardID, and date and formattedValue are
	/// not set here, so they keep their field defaults.
	/// </summary>
	public ScoreInfo(GameCircleScore score) {
		this.leaderboardID = score.scoreString;
		this.value = (long)score.scoreValue;
		this.userID = score.playerAlias;
		this.rank = score.rank;
	}

	public ScoreInfo(GameCenterScore score) {
		this.leaderboardID = score.category;
		this.value = score.value;
		this.date = score.date;
		this.formattedValue = score.formattedValue;
		this.userID = score.playerId;
		this.rank = score.rank;
	}
	#region IScore implementation
	/// <summary>
	/// Reports this value under leaderboardID through Unity's Social API; success or failure comes
	/// back through callback.
	/// </summary>
	void IScore.ReportScore (Action<bool> callback) {
		Social.ReportScore(this.value, this.leaderboardID, callback);
	}

	#endregion
	
	/// <summary>
	/// Through IScore only leaderboardID and value can be set; the other interface members are
	/// read-only, though the public fields stay writable directly.
	/// </summary>
	string IScore.leaderboardID {
		
		get {
			return this.leaderboardID;
		}set{
			this.leaderboardID = value;
		}
	}
	
	long IScore.value {
		get {
			return this.value;
		}set{
			this.value = value;
		}
	}
	
	DateTime IScore.date {
		get {
			return this.date;
		}
	}
	
	string IScore.formattedValue {
		get {
			return this.formattedValue;
		}
	}
	
	string IScore.userID {
		get {
			return this.userID;
		}
	}
	
	int IScore.rank {
		get {
			return this.rank;
		}
	}

	public ScoreInfo(string p_board, long p_score, string p_userID, DateTime p_date, string p_formatted, int p_rank) {
		leaderboardID = p_board;
		value = p_score;
		userID = p_userID;
		date = p_date;
		formattedValue = p_formatted;
		rank = p_rank; 
	}

	/// <summary>
	/// Strings start empty, value and rank at zero, and date at the current local time.
	/// </summary>
	public ScoreInfo() {
		leaderboardID = string.Empty;
		value = 0;
		date = System.DateTime.Now;
		formattedValue = string.Empty;
		userID = string.Empty;
		rank = 0; 
	}
}
