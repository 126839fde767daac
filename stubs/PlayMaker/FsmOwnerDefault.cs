// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmOwnerDefault, a GameObject field that is either the FSM's owner or a chosen object.
namespace HutongGames.PlayMaker
{
	public enum OwnerDefaultOption
	{
		UseOwner
	}

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption { get; set; }
		public FsmGameObject GameObject { get; set; }

		public FsmOwnerDefault()
		{
			OwnerOption = OwnerDefaultOption.UseOwner;
			GameObject = new FsmGameObject();
		}
	}
}
