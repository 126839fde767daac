/*
 * Unity component exposing an array of Chapter components.
 */
using UnityEngine;

public class ChapterList : MonoBehaviour 
{
	public Chapter[] Chapters;
}
