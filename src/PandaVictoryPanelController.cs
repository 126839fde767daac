using UnityEngine;

/// <summary>
/// Victory screen of the Riddler level (the panda bonus level, prefab GUI/VictoryPanelRiddler).
/// The fade, count-up, stars, new-highscore badge and OK flow are the boss victory panel's; only the
/// score differs: a bonus level scores its in-game points plus five per unit of distance travelled.
/// </summary>
public class PandaVictoryPanelController : LokiVictoryPanelController
{
	protected override int LevelPoints
	{
		get { return PointsManager.Instance.TotalPointsBonusLevel; }
	}
}
