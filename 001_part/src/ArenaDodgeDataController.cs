/*
 * Keeps one static dodge setting for this controller that a menu option widget changes through
 * reactToSelection. Index 0 sets standard and index 1 sets off. Any other index leaves the
 * previous value unchanged.
 */
using UnityEngine;
using I2.Loc;

public enum DodgeModifiedBehavior
{
	standard,
	off,
	onlyShots,
	noShots,
	fly
}

public class ArenaDodgeDataController : DataController
{
	/// <summary>
	/// Static, so every instance of this controller shares the value.
	/// </summary>
	static DodgeModifiedBehavior dodgeBehavior = DodgeModifiedBehavior.standard; 
	public static DodgeModifiedBehavior DodgeBehavior
	{
		get{
			return dodgeBehavior;	
		}
	}
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{

		 if(selectionIndex==0){
			dodgeBehavior = DodgeModifiedBehavior.standard;
		}else if(selectionIndex==1){
			dodgeBehavior = DodgeModifiedBehavior.off;
		}
	}

	public override int getInitialSelection ()
	{
		return 0;
	}
	
	internal override void CustomStart ()
	{
	}
}
