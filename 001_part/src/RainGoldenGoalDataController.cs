/*
 * Keeps the rain mode's golden goal choice in a static field, exposed through GoldenGoalModifier
 * to code without a reference to this object.
 */
using UnityEngine;
using I2.Loc;

using System.Collections.Generic;

public class RainGoldenGoalDataController : DataController {

	public List<GoldenGoalModification> options;

	static GoldenGoalModification goldenGoalModification = GoldenGoalModification.Off;
	public static GoldenGoalModification GoldenGoalModifier 
	{
		get
		{
			return goldenGoalModification;
		}
	}


	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		// The selection index is used directly as a list index, so options needs an entry for each
		// choice; an index beyond the list throws.
		goldenGoalModification = options[selectionIndex];
	}

	public override int getInitialSelection ()
	{
		return 0;
	}


	internal override void CustomStart()
	{
		//Nothing to do
	}
}
