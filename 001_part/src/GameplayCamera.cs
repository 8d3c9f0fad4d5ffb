/*
 * init registers the static Instance and sets the orthographic size from GlobalData, scaling the
 * touch button panel by that same size. The other methods switch background clearing and enable or
 * disable the Camera component on this object, not the one in the gameplayCamera field.
 */
using UnityEngine;

public class GameplayCamera : MonoBehaviour {
    public GameObject TouchButtonPanel;

    public Camera gameplayCamera;

    static GameplayCamera instance;

    public static GameplayCamera Instance
    {
        get { return instance; }
    }

    public void init()
    {
        instance = this;
        setupCameraSize();
    }


    void setupCameraSize()
    {
        float size = GlobalData.getOrthographicCameraSize();

        GetComponent<Camera>().orthographicSize = GlobalData.getOrthographicCameraSize();
        TouchButtonPanel.transform.localScale = new Vector3(size, size, 1);
    }


    public void ClearBackground()
    {
        GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;        
    }

    public void DoNotClearBackground()
    {
        GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
    }

    public void deactivateCamera()
    {
        GetComponent<Camera>().enabled = false;
    }

    public void activateCamera()
    {
        GetComponent<Camera>().enabled = true;
    }
}
