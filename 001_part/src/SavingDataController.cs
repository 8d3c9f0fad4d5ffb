using UnityEngine;
using System.Linq;

/// <summary>
/// Every option controller that manages options which are stored. 
/// The saving belongs to the preset as that data is only to be saved when a new preset is set.
/// </summary>
public abstract class SavingDataController : DataController
{

	/// <summary>
	/// This option circler.
	/// </summary>
	public OptionCircler ownOptionCircler;

	/// <summary>
	/// Saves the data.
	/// </summary>
	public abstract void SaveData ();

	/// <summary>
	/// Returns true if the current settings have been modified from the standard values.
	/// </summary>
	public abstract bool SettingsAreModified();
}
