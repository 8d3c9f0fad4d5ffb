/*
 * Turns the menu's selection index into a static spawn position by looking it up in the options
 * list. Other code reads the result through SpawnPosition.
 */
using System.Collections.Generic;
using I2.Loc;

public enum SphereSpawnPositionModification{
	standard,
	center,
	randomZone
}

public class ArenaSphereSpawnPositionDataController : DataController
{
	public List<SphereSpawnPositionModification> options;
	
	/// <summary>
	/// Static, so all instances of this controller share one value, which starts as standard.
	/// </summary>
	static SphereSpawnPositionModification spawnPosition = SphereSpawnPositionModification.standard;
	public static SphereSpawnPositionModification SpawnPosition{
		get{
			return spawnPosition;	
		}
	}
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		spawnPosition = options[selectionIndex] ;
	}

	public override int getInitialSelection ()
	{
		return 0;
	}
	
	internal override void CustomStart ()
	{
	}
}
