/*
 * Two social platforms the code can pick between by name.
 */
using UnityEngine;

public enum SocialPlatform
{
    Facebook,
    Gamecenter
}
