/*
 * Lets a mode description show or hide itself and, every frame including in the editor, copies
 * BackgroundColors into the first fill colour of each listed RageSpline and rebuilds its mesh, but
 * only on frames where the colour differs from the one last applied.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class ModeDescription: MonoBehaviour
{
    public Color32 BackgroundColors;
    
    Color32 lastSetColor;

    public List<RageSpline> ragesplinesToSetColorFor=new List<RageSpline>();
    


    public void appear()
    {
        gameObject.SetActive(true);
    }

    public void disappear()
    {
        gameObject.SetActive(false);
    }


    void Update()
    {
        if (!lastSetColor.Equals(BackgroundColors))
        {
            lastSetColor = BackgroundColors;
            for (int i = 0; i < ragesplinesToSetColorFor.Count; i++)
            {
                RageSpline rsd = ragesplinesToSetColorFor[i];
                rsd.SetFillColor1(lastSetColor);
                rsd.RefreshMesh(false, false, false);
            }
        }
    }
}
