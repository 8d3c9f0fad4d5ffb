using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;

/// <summary>
/// Controls the options selecting widget. 
/// (Option)Circler shifts between options/choices).
/// </summary>
[SelectionBase]
public class OptionCircler : MenuItemInterface
{
	private const int updatesBetweenFocusLostAndFocusGainedAudioEvent = 1;

	/// <summary>
	/// The focus guardian.
	/// Note that for the optioncircler a FocusGuardianNormal instance is used.
	/// </summary>
	public FocusGuardianNormal focusGuardian;
	
	/// <summary>
	/// The button left.
	/// </summary>
	public OptionCirclerButon buttonLeft;
	
	/// <summary>
	/// The button right.
	/// </summary>
	public OptionCirclerButon buttonRight;
	
	/// <summary>
	/// A caption text.
	/// </summary>
	public DynamicText descriptiveText;
	public Localize descriptiveTextLocalization;

	
	/// <summary>
	/// The text displaying the current option.
	/// </summary>
	public DynamicText choiceText;		

	/// <summary>
	/// The options which can be selected.
	/// </summary>
	public List<Localize> optionLocalizations = new List<Localize>();

	/// <summary>
	/// The currently selected option.
	/// </summary>
	public Localize currentSelection;		
	
	
	/// <summary>
	/// If this OptionCircler should highlightNonStandardSelections automatically.
	/// For Option circlers where the options are equal, there is no need to activate this.
	/// </summary>
	public bool highlightNonStandardSelection = true;
	public static readonly Color32 highlightNonStandardSelectionColor = new Color32(35, 127, 154, 255);
	
	/// <summary>
	/// The index of the current selection.
	/// </summary>
	private int currentSelectionIndex;
	public int CurrentSelectionIndex{
		get {
			return currentSelectionIndex;	
		}
	}

	public Font descriptiveTextFont;
	public float descriptiveTextFontSize;
	public Font choiceTextFont;
	public float choiceTextFontSize;
	
	public DataController dataController;
	public SavingDataController savingDataController;

	private int updatesSinceLastFocusLost = 1;
	private bool isActive = true;
	
	private bool customStartAlreadyExecuted = false;

	/// <summary>
	/// Raises the validate event.
	/// Changes the fonts of the text if it is determined by the chosen font-sizes.
	/// </summary>
	private void OnValidate()
	{
		if(descriptiveTextFont != null && descriptiveTextFontSize>0f && descriptiveText!=null){
			descriptiveText.font = descriptiveTextFont;
			descriptiveText.size = descriptiveTextFontSize;
		}
		if(choiceTextFont != null && choiceTextFontSize>0f && choiceText!=null){
			choiceText.font = choiceTextFont;
			choiceText.size = choiceTextFontSize;
		}
	}
	
	/// <summary>
	/// Called when the player hovers over this OptionCirclerContainer.
	/// </summary>
	public override void OnHover (bool isOver)
	{
		if(isOver){
			this.focusGuardian.hoverStartOnMenuItem_Call (this);
		}else{
			this.focusGuardian.hoverEndOnMenuItem_Call (this);
		}
	}

	/// <summary>
	/// Called when the spinner gains focus.
	/// </summary>
	/// <param name='duringPreperation'>
	/// If the focus change happens during preperation.
	/// </param>
	public override void getFocus (bool duringPreperation)
	{
		if(!hasFocus)
			NotifyAudioManagerOfFocusGain();
		
		buttonLeft.getFocus();
		buttonRight.getFocus();
		
		this.hasFocus=true;
	}
	
	/// <summary>
	/// Called when the spinner looses focus.
	/// </summary>
	public override void looseFocus ()
	{
		buttonLeft.looseFocus();
		buttonRight.looseFocus();
		
		this.hasFocus=false;
		updatesSinceLastFocusLost = 0;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void CustomStart ()
	{
		if(!customStartAlreadyExecuted){
			I2.Loc.LocalizationManager.OnLocalizeEvent += CustomLocalization;
			
			dataController.CustomStart(); //starting the rel. datacontroller
			buttonLeft.CustomStart(); //starting the buttons
			buttonRight.CustomStart();
			
			
			currentSelectionIndex = dataController.getInitialSelection(); //determining the current (initial) selection
			currentSelection=optionLocalizations[currentSelectionIndex]; 
			DisplaySelection();


			float arenaHeight=250f;
			float arenaWidth=(float) Screen.width/ (float) Screen.height * arenaHeight;
				
			transform.localPosition= new Vector3(arenaWidth/2f ,transform.localPosition.y, transform.localPosition.z);
			descriptiveText.transform.localPosition = new Vector3(-arenaWidth/2f, descriptiveText.transform.localPosition.y, descriptiveText.transform.localPosition.z);
			
			
			this.customStartAlreadyExecuted=true;
		}
	}
	
	/// <summary>
	/// Handles the updating of localization.
	/// </summary>
	public void CustomLocalization(){
		choiceText.SetText( LocalizationManager.GetTermTranslation( currentSelection.Term ) );
		descriptiveText.SetText( LocalizationManager.GetTermTranslation( descriptiveTextLocalization.Term ) );
	}

	void OnDestroy(){
		I2.Loc.LocalizationManager.OnLocalizeEvent -= CustomLocalization;
	}

	
	public override bool IsActive {
		get {
			return isActive;	
		}
	}
	
	/// <summary>
	/// Handles the button press by one of the two buttons.
	/// </summary>
	/// <param name='isLeftButton'>
	/// If the button activated is the left button.
	/// </param>
	public void ButtonPressed(bool isLeftButton)
	{
		if(focusGuardian.activated){
			//save current data if possible
			if(savingDataController!=null){
				savingDataController.SaveData();
			}
			
			if(isLeftButton){
				buttonLeft.Activated();
				selectPreviousOption();
			}else{
				buttonRight.Activated();
				SelectNextOption();			
			}
			UpdateSelection();
			
			AudioManager.Instance.SpinnerButtonActivated(this.gameObject);
		}
	}

	/// <summary>
	/// Returns true if the current selection is not the standard value (represented as first entry in the options list).
	/// </summary>
	/// <returns>
	/// If the selected option is not the standard.
	/// </returns>
	public bool SelectedOptionIsNotStandard()
	{
		return !( currentSelectionIndex == 0 );
	}

	/// <summary>
	/// Updates everything related to the selection: The data-controller is signaled, the displayed text is refreshed and the color highlighted or de-highlighted.
	/// </summary>
	private void UpdateSelection()
	{
		DisplaySelection();
		dataController.reactToSelection (currentSelection, this.optionLocalizations.IndexOf( currentSelection));
		if(highlightNonStandardSelection){
			if(currentSelectionIndex != 0 )
				choiceText.color = highlightNonStandardSelectionColor;
			else
				choiceText.color = Color.white;
		}

	}
	
	private void Update(){
		updatesSinceLastFocusLost++;
	}
	
	
	/// <summary>
	/// Selects the next option in the options-list.
	/// </summary>
	private void SelectNextOption()
	{
		currentSelectionIndex++;
		if(currentSelectionIndex >= optionLocalizations.Count)
			currentSelectionIndex=0;
		
		currentSelection=optionLocalizations[currentSelectionIndex];
		
	}
	
	/// <summary>
	/// Selects the previous option in the options-list.
	/// </summary>
	private void selectPreviousOption()
	{
		currentSelectionIndex--;
		if(currentSelectionIndex < 0)
			currentSelectionIndex=optionLocalizations.Count - 1;
		
		currentSelection=optionLocalizations[currentSelectionIndex];
	}

	
	/// <summary>
	/// Selects the option by its index.
	/// </summary>
	/// <param name='index'>
	/// Index into the options list.
	/// </param>
	public void selectOptionByIndex(int index)
	{
		if(optionLocalizations.Count>index)
			currentSelectionIndex=index;
		else
			currentSelectionIndex = 0;
		currentSelection=optionLocalizations[currentSelectionIndex];
		UpdateSelection();
	}
	
	/// <summary>
	/// Displays the current selection by updating the rage-text in the display.
	/// </summary>
	private void DisplaySelection()
	{
		choiceText.SetText( LocalizationManager.GetTermTranslation( currentSelection.Term ) );
	}
	
	/// <summary>
	/// Handles the key-code input coming in from a MapPresenterAdapter (which recieves it from the OptionCircler's off-scene handling FocusDetectorNormal). 
	/// </summary>
	/// <param name='key'>
	/// If the pressed key was the right one, the optionCircler acts on it.
	/// </param>
	public override void handleKeyCodeInput(KeyCode key){
		if(key==KeyCode.LeftArrow){
			this.ButtonPressed(true);
		}else if(key==KeyCode.RightArrow){
			this.ButtonPressed(false);
		}
	}
	
	private void NotifyAudioManagerOfFocusGain()
	{
		if(		focusGuardian.animationController.animationState == MenuAnimationControllerUniversal.AnimationState.done 
			&&	focusGuardian.activated
			&&	updatesBetweenFocusLostAndFocusGainedAudioEvent <= updatesSinceLastFocusLost )
			AudioManager.Instance.ButtonGainingFocus(this);
	}
	
	
}
