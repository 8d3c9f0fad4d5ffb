/*
 * Closes the pause menu when the configured input event fires. OnPress covers both press and
 * release, depending on the trigger setting, and OnClick covers clicks. Each path first checks
 * that the component is enabled, then unpauses the game before hiding the menu object.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {

    public enum Trigger {
        OnClick=0,
        OnMouseOver=1,
        OnMouseOut=2,
        OnPress=3,
        OnRelease=4
    }

	public GameObject pauseMenu;
	public bool pressed = false;
    public Trigger trigger = Trigger.OnPress;

    void OnPress(bool isPressed){
        if(enabled){
            if(isPressed && trigger == Trigger.OnPress  ||  !isPressed && trigger == Trigger.OnRelease){
                closePauseMenu();
            }
        }
	}
	
	void OnClick(){
        if(enabled){
            if(trigger == Trigger.OnClick){
                closePauseMenu();
            }
        }
	}
	
    void closePauseMenu(){
        GlobalData.unPauseGame();
		
		pauseMenu.SetActive(false);
	}
	
}
