// Stand-in for NGUI: UIButton, the marker of a clickable widget (clicks are sent by the host).
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
