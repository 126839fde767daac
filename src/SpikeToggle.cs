/*
 * Handles each spike's hit. SpikeColor holds a colour's enum, materials and score, and
 * SpikeToggleController gives each spike one through SetColor. On a collision while enabled, the
 * spike shows its hit material, reports its colour to the controller, plays an attached
 * InteractiveAudioObject if there is one, and then destroys this component. Each spike therefore
 * reports at most once.
 */
using UnityEngine;
using System;

[Serializable]
public class SpikeColor
{
  public enum ColorEnum
  {
    Red,
    Blue,
    Green
  }

  public ColorEnum colorEnum;
  public Material normalMaterial;
  public Material hitMaterial;
  public int score = 100;
}

public class SpikeToggle : MonoBehaviour
{
  private SpikeToggleController controller;
  private SpikeColor colors;
  private const float collisionCooldown = 1.0f;

  public bool enabled;

  public Renderer spikeRenderer;
  public InteractiveAudioObject soundObj;

  void Awake()
  {
    // Takes the first Renderer on this object or its children.
    spikeRenderer = GetComponentInChildren<Renderer>();
  }

  void OnCollisionEnter()
  {
    if (enabled)
    {
      spikeRenderer.sharedMaterial = colors.hitMaterial;
      controller.OnSpikeHit(this, colors.colorEnum);

      //do sound
      soundObj = gameObject.GetComponent<InteractiveAudioObject>();
      if(soundObj) soundObj.playAudio();

      // Removes only this component; the spike object stays and keeps showing the hit material.
      Destroy(this);
    }
  }

  /// <summary>
  /// Must run before any collision, because OnCollisionEnter uses the controller and colours set
  /// here.
  /// </summary>
  public void SetColor(SpikeToggleController spikeController, SpikeColor spikeColor)
  {
    enabled = true;
    controller = spikeController;
    colors = spikeColor;
    spikeRenderer.sharedMaterial = colors.normalMaterial;
  }
}
