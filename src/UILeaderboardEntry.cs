/*
 * Fills one leaderboard row with rank, name and score from a ScoreHolder, and sets the row's
 * avatar texture.
 */
using UnityEngine;
using System.Collections;

public class UILeaderboardEntry:MonoBehaviour {
	
	public Arena.Leaderboards.ScoreHolder holder;
	public UITexture userIcon;
	public UILabel rankLabel;
	public UILabel userNameLabel;
	public UILabel scoreLabel;
	
	public void SetupEntry(int rank, Arena.Leaderboards.ScoreHolder holder)
	{
		rankLabel.text = rank + ":";
		this.holder = holder;
		userNameLabel.text = holder.UserName;
		scoreLabel.text = holder.Score.NumaricScore.ToString();
		SetUserIcon(holder.UserIcon);
	}
	
	/// <summary>
	/// As an iterator, this overload does nothing until it is passed to StartCoroutine; it then
	/// waits for the holder's download and applies holder.UserIcon.
	/// </summary>
	public IEnumerator SetUserIcon(string icon)
	{
		yield return StartCoroutine(holder.LoadUserIconFromUrl(icon));
		
		SetUserIcon(holder.UserIcon);
	}
	
	public void SetUserIcon(Texture2D icon)
	{
		// The material is copied before its texture is set, so other widgets sharing the original
		// material keep their own texture.
		userIcon.material = Instantiate(userIcon.material) as Material;
		userIcon.material.mainTexture = icon;	
	}

}
