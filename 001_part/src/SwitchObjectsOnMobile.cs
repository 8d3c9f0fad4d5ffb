/*
 * Each frame, shows either the mobile list or the normal list of GameObjects, depending on whether
 * the platform is mobile with touch support, and hides the other list. An object is toggled only
 * when its activeSelf differs, so frames where nothing changes make no SetActive calls. An object
 * placed in both lists follows the list processed second: it is shown on touch mobile and hidden
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchObjectsOnMobile : MonoBehaviour {
    private bool mobileState = false;
    public List<GameObject> normalObjects = new List<GameObject>();
    public List<GameObject> mobileObjects = new List<GameObject>();

	void Update () {
        if (PlatformHelper.IsMobilePlattformWithTouchSupport())
        {
            foreach (GameObject obj in normalObjects)
            {
                if (obj.activeSelf)
                {
                    obj.SetActive(false);
                }
            }

            foreach (GameObject obj in mobileObjects)
            {
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
            }
        }
        else 
        {
            foreach (GameObject obj in normalObjects)
            {
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
            }

            foreach (GameObject obj in mobileObjects)
            {
                if (obj.activeSelf)
                {
                    obj.SetActive(false);
                }
            }
        }
	}
}
