using UnityEngine;
using System.Collections.Generic;

//for management of circlers by buttons, etc.
public class OptionCirclerCollection : MonoBehaviour {

	public List<OptionCircler> circlers = new List<OptionCircler>();
	
	
	
}
