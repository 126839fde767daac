/*
 * Turns every child collider into a spike with a random colour and collects hits per colour. When
 * a colour reaches maxCount hits, each of those spikes awards that colour's score at its own
 * position, and the group is emptied. Hit spikes leave activeSpikes, so RandomizeColors recolours
 * only spikes not yet hit and drops any partly filled groups.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpikeToggleController : MonoBehaviour
{
  public SpikeColor[] spikeColors;
  public int maxCount = 3;

  private List<SpikeToggle> activeSpikes = new List<SpikeToggle>();
  private List<GameObject> redspikes = new List<GameObject>();
  private List<GameObject> greenspikes = new List<GameObject>();
  private List<GameObject> bluespikes = new List<GameObject>();

  void Start()
  {
	  Collider[] childColliders = GetComponentsInChildren<Collider>();
    foreach (Collider childCollider in childColliders)
    {
      activeSpikes.Add(childCollider.gameObject.AddComponent<SpikeToggle>());
    }

    RandomizeColors();
  }

	public void RandomizeColors()
  {
    foreach (SpikeToggle spike in activeSpikes)
    {
      // The int overload of Random.Range excludes the upper bound, so any entry of spikeColors can
      // be picked.
      spike.SetColor(this, spikeColors[UnityEngine.Random.Range(0, spikeColors.Length)]);
    }
    
    bluespikes.Clear();
    redspikes.Clear();
    greenspikes.Clear();
  }

  public void OnSpikeHit(SpikeToggle spike, SpikeColor.ColorEnum colorEnum)
  {
    int score = 0;
    // The first entry with a matching colour sets the score; with no match it stays 0.
    foreach (SpikeColor color in spikeColors)
    {
      if (color.colorEnum == colorEnum)
      {
        score = color.score;
        break;
      }
    }

    switch (colorEnum)
    {
      case SpikeColor.ColorEnum.Red:
        redspikes.Add(spike.gameObject);
        UpdateSpikeList(ref redspikes, score);
        break;
      case SpikeColor.ColorEnum.Blue:
        bluespikes.Add(spike.gameObject);
        UpdateSpikeList(ref bluespikes, score);
        break;
      case SpikeColor.ColorEnum.Green:
        greenspikes.Add(spike.gameObject);
        UpdateSpikeList(ref greenspikes, score);
        break;
    }

    activeSpikes.Remove(spike);
  }

  private void UpdateSpikeList(ref List<GameObject> spikeList, int score)
  {
    // For example, with maxCount 3 and a score of 100, the third red hit awards 100 at each of the
    // three red spikes, 300 in all.
    if (spikeList.Count >= maxCount)
    {
      foreach (GameObject spikeObj in spikeList)
      {
        SingletonMonoBehaviour<PointsManager>.Instance.AddPoints(score, spikeObj.transform.position);
      }
      spikeList.Clear();
    }
  }
}
