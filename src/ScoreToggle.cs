/*
 * Acts as a scoring pocket that shows scoreToGive on a child TextMesh. When a collider enters
 * while the round is still running, it plays its sound, awards the points at its own position and
 * ends the round with the entering object.
 */
using UnityEngine;

public class ScoreToggle : MonoBehaviour {
	
	public int scoreToGive;
	public AudioClip sound;
	
	void Start()
	{
		// Appending string.Empty turns the int into text.
		GetComponentInChildren<TextMesh>().text = scoreToGive + string.Empty;
	}
	
	void OnTriggerEnter(Collider col){
		if(!SingletonMonoBehaviour<GuachinkoManager>.Instance.RoundEnded)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(sound);
			SingletonMonoBehaviour<PointsManager>.Instance.AddPoints(scoreToGive, this.transform.position);
			SingletonMonoBehaviour<GuachinkoManager>.Instance.EndRound(col.gameObject);
		}
	}
	
	void OnDestroy()
	{
		sound = null;
	}
}
