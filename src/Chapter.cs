/*
 * Unity component holding a chapter's name, number, description and level list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chapter : MonoBehaviour
{
	public string Name, Description = "temp description";
	public int Number;
	public List<Level> Levels;
}
