/*
 * Turns the selection index into a static dodge setting: 1 gives fly, 2 gives off, and 0 or any
 * other index falls back to standard. An unknown index therefore resets the value rather than
 * keeping it.
 */
using I2.Loc;

public class GoalDodgeDataController : DataController
{

	static DodgeModifiedBehavior dodgeBehavior = DodgeModifiedBehavior.standard; 
	public static DodgeModifiedBehavior DodgeBehavior
	{
		get{
			return dodgeBehavior;	
		}
	}
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		if(selectionIndex==1){
			dodgeBehavior = DodgeModifiedBehavior.fly;
		}else if(selectionIndex==2){
			dodgeBehavior = DodgeModifiedBehavior.off;
		}else{
			dodgeBehavior = DodgeModifiedBehavior.standard;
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
