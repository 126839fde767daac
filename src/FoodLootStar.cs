/*
 * Plays loot sounds through one helper object created on first use, stopping that object's current
 * sound before each new clip.
 */
using UnityEngine;


public class FoodLootStar : LootStar
{
	
	private GameObject SoundHelper;
	
	protected override void sound(AudioClip clip) 
	{
		if (SoundHelper == null) 
			SoundHelper = new GameObject("AudioHelper");
		
		SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundHelper);
		
		if(this.Sound.Length>0)
			SingletonMonoBehaviour<AudioManager>.Instance.Play(clip, false, SoundHelper);
	}
	
}
