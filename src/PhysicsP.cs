/*
 * Tests whether a layer is in a LayerMask; the other overloads take the layer from a collider,
 * game object or collision and pass it on.
 */
using UnityEngine;

public static class PhysicsP {

	public static bool CheckWithLayerMask(int layer, LayerMask layerMask)
	{
		// Layer 5 becomes bit value 32, and the test passes when the mask has that bit set.
		int shiftLayer = 1 << layer;
		if ((layerMask.value & shiftLayer) > 0)  // if layer is included inside layerMask
		{
			return true;
		}
		return false;
	}

	public static bool CheckWithLayerMask(Collider collider, LayerMask layerMask)
	{
		return CheckWithLayerMask(collider.gameObject.layer, layerMask);
	}

	public static bool CheckWithLayerMask(GameObject go, LayerMask layerMask)
	{
		return CheckWithLayerMask(go.layer, layerMask);
	}

	public static bool CheckWithLayerMask(Collision collision, LayerMask layerMask)
	{
		return CheckWithLayerMask(collision.gameObject.layer, layerMask);
	}

}
