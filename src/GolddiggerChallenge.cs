/// <summary>
/// Counts stars collected from the first Lootbox found and completes when its MaxStars is reached;
/// collections after completion are ignored.
/// </summary>
public class GolddiggerChallenge : Challenge
{
	int numberOfStars;
	int starsPickedUp;
		
	public override void StartChallenge ()
	{
		Lootbox box = (Lootbox)FindObjectOfType(typeof(Lootbox));
		box.LootStarCollected += new LootStarCollectedEvent(onStarCollected);
		starsPickedUp = 0;
		// With MaxStars 5 the update text counts down 4, 3, 2, 1 before completing.
		numberOfStars = box.MaxStars;
		
		base.StartChallenge ();
	}
	
	void onStarCollected( LootStar star ) {
		if (!challengeCompleted) {
			starsPickedUp++;
			
			if (starsPickedUp >= numberOfStars) {
				challengeCompleted = true;
				SetChallengeText( CompletedString );
			} else {
				SetChallengeText( Formatted_Update_Sentence );
			}
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (numberOfStars - starsPickedUp) );
		}
	}
}
