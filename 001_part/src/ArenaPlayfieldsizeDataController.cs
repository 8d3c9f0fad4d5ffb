/*
 * Stores the chosen playfield size in a static field that other code reads through PlayfieldSize.
 * The selection index indexes the options list directly, so that list must follow the widget's
 * option order.
 */
using System.Collections.Generic;
using I2.Loc;

public enum PlayfieldSizeModifier
{
	standard,
	small,
	big,
	tiny,
	huge
}

public class ArenaPlayfieldsizeDataController : DataController
{
	public List<PlayfieldSizeModifier> options;
	
	static PlayfieldSizeModifier playfieldSize = PlayfieldSizeModifier.standard;
	public static PlayfieldSizeModifier PlayfieldSize {
		get {
			return playfieldSize;	
		}
	}
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		playfieldSize = options[selectionIndex] ;
	}


	public override int getInitialSelection ()
	{
		return 0;
	}
	internal override void CustomStart ()
	{
	}
}
