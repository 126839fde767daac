/*
 * Captures and restores Unity's global RenderSettings for fog, ambient light, skybox, halo and
 * flare. GetRenderSettings copies the current values into a serializable RenderSettingsData, and
 * SetRenderSettings writes every field of one back. A snapshot taken earlier can therefore be
 * reapplied later to bring back that whole look at once.
 */
using UnityEngine;

[System.Serializable]
public class RenderSettingsData 
{
	public bool Fog;
	public Color FogColor;
	public FogMode FogMode;
	public float FogDensity;
	public float FogStartDistance;
	public float FogEndDistance;
	public Color AmbientLight;
	public Material SkyboxMaterial;
	public float HaloStrength;
	public float FlareStrength;


	/// <summary>
	/// A fresh instance holds zero values and a null skybox, so applying it unedited turns fog off
	/// and removes the skybox.
	/// </summary>
	public RenderSettingsData()
	{

	}
}

public static class RenderSettingsUtility
{
	/// <summary>
	/// Every field is written with no checks, so the data must be filled in completely before it is
	/// applied.
	/// </summary>
	public static void SetRenderSettings(RenderSettingsData d)
	{
		RenderSettings.fog = d.Fog;
		RenderSettings.fogColor = d.FogColor;
		RenderSettings.fogMode = d.FogMode;
		RenderSettings.fogDensity = d.FogDensity;
		RenderSettings.fogStartDistance = d.FogStartDistance;
		RenderSettings.fogEndDistance = d.FogEndDistance;
		RenderSettings.ambientLight = d.AmbientLight;
		RenderSettings.skybox = d.SkyboxMaterial;
		RenderSettings.haloStrength = d.HaloStrength;
		RenderSettings.flareStrength = d.FlareStrength;
	}

	public static RenderSettingsData GetRenderSettings()
	{
		RenderSettingsData d = new RenderSettingsData();

		d.Fog = RenderSettings.fog;
		d.FogColor = RenderSettings.fogColor;
		d.FogMode = RenderSettings.fogMode;
		d.FogDensity = RenderSettings.fogDensity;
		d.FogStartDistance = RenderSettings.fogStartDistance;
		d.FogEndDistance = RenderSettings.fogEndDistance;
		d.AmbientLight = RenderSettings.ambientLight;
		d.SkyboxMaterial = RenderSettings.skybox;
		d.HaloStrength = RenderSettings.haloStrength;
		d.FlareStrength = RenderSettings.flareStrength;

		return d;
	}
}
