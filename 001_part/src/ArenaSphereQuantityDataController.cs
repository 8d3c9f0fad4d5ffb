/*
 * Maps a selection index through the options list into a static sphere quantity that other code
 * reads via SphereQuantity. An index past the end of the list throws.
 */
using System.Collections.Generic;
using I2.Loc;

public enum SphereQuantityModification{
	Single,
	quartered,
	half,
	More,
	Masses,
	standard,
	Exponential
}


public class ArenaSphereQuantityDataController : DataController
{
	/// <summary>
	/// Starts as standard rather than the first enum member, Single.
	/// </summary>
	static SphereQuantityModification sphereQuantity = SphereQuantityModification.standard;
	public static SphereQuantityModification SphereQuantity
	{
		get{
			return sphereQuantity;	
		}
	}
	
	public List<SphereQuantityModification> options;
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		sphereQuantity = options[selectionIndex] ;
	}


	public override int getInitialSelection ()
	{
		return 0;
	}
	
	internal override void CustomStart ()
	{
	}
}
