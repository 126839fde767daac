/*
 * Names each level; LevelType below sorts scenes into cutscene, story, bonus or menu.
 */
using UnityEngine;

public enum LevelName
{
	Mandrake,
	Superman,
	Silversurfer,
	Wolverine,
	Batman,
	Catwoman,
	Ironman,
	Aquaman,
	Greenlantern,
	Hulk,
	Riddler,
	Magneto,
	Loki
}

public enum LevelType
{
	Cutscene,
	StoryLevel,
	BonusLevel,
	Menu
}
