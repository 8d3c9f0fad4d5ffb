/*
 * Keeps the chosen central blast frequency in a static field, readable by other code through
 * BlastFrequency without a component reference.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;

public class GoalZentralBlastDataController : DataController {

	public List<BlastFrequencyModification> options;
	
	static BlastFrequencyModification blastFrequency = BlastFrequencyModification.standard;
	public static BlastFrequencyModification BlastFrequency 
	{
		get
		{
			return blastFrequency;
		}
	}


	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		// The index selects directly from options, so the list needs one entry per choice; an
		// index beyond it throws.
		blastFrequency = options[selectionIndex];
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
