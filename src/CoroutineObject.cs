/*
 * Empty component that adds nothing beyond MonoBehaviour itself.
 */
using UnityEngine;

public class CoroutineObject : MonoBehaviour {}
