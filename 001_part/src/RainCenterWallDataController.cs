/*
 * Holds the center wall setting chosen in the menu as a static value. The selection index is
 * looked up in the options list, whose order must match the widget's option order.
 */
using System.Collections.Generic;
using I2.Loc;

public enum RainWallModification
{
	standard,
	off,
	longer,
	shorter,
	wider,
	narrower
}




public class RainCenterWallDataController : DataController
{
	public List<RainWallModification> options;
	
	static RainWallModification rainWallModification = RainWallModification.standard;
	/// <summary>
	/// This property has the same name as the enum type, so inside the class that name can refer to
	/// either.
	/// </summary>
	public static RainWallModification RainWallModification {
		get {
			return rainWallModification;	
		}
	}
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		rainWallModification = options[selectionIndex] ;
	}


	public override int getInitialSelection ()
	{
		return 0;
	}
	internal override void CustomStart ()
	{
	}
}
