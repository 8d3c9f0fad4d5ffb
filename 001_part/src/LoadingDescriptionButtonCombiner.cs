using UnityEngine;

//shows a loading placeholder where the start button will be, and the start button once loading is done
public class LoadingDescriptionButtonCombiner : MonoBehaviour
{
    public GameObject loadingPlaceholder;
    public ButtonNormal startButton;

    public void resetToLoadingState()
    {
        loadingPlaceholder.SetActive(true);
        startButton.Deactivate();
    }

    public void activateStartButton()
    {
        loadingPlaceholder.SetActive(false);
        startButton.Activate();
    }
}
