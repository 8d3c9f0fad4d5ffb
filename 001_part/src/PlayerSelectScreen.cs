using System;
using System.Collections.Generic;
using UnityEngine;

//the player-select screen: a player joins by pressing a single button of their own (a key, a gamepad button
//or axis, a mouse button or a touch area) and leaves by pressing it again. Each player gets a colour and
//a row showing it; a leaving player gives the colour back.
public class PlayerSelectScreen : MonoBehaviour
{
    const int gamepads = 4;
    const int buttonsPerGamepad = 20;
    const int axesPerGamepad = 10;

    public PlayerIndicator2 playerIndicatorOriginal;
    public Vector3 firstRowPosition;
    public Vector3 distanceBetweenRows = new Vector3(0, -30, 0);
    public PlayerSelectInfoText infoText;
    public float flashDuration = 1.2f;
    public float flashesPerSecond = 4;

    List<PlayerIndicator2> rows = new List<PlayerIndicator2>();
    List<PlayerIndicator2> spareRows = new List<PlayerIndicator2>();
    List<SingleButtonInput> buttonInputs = new List<SingleButtonInput>();
    List<SingleButtonInput> axisInputs = new List<SingleButtonInput>();
    bool acceptingChanges;
    float flashTimeLeft;

    //practice needs one player, play needs two, which in team modes puts one in each team
    public bool gameCouldBeStarted
    {
        get
        {
            return rows.Count >= (GlobalData.GameModeIsPracticeMode() ? 1 : 2);
        }
    }

    public void CustomStart()
    {
        //the left mouse button works the menu
        buttonInputs.Add(new MouseInput(1));
        buttonInputs.Add(new MouseInput(2));
        for (int pad = 1; pad <= gamepads; pad++)
        {
            for (int key = 0; key < buttonsPerGamepad; key++)
            {
                buttonInputs.Add(new GamepadInput("joystick " + pad + " button " + key, pad, key));
            }
            for (int axis = 1; axis <= axesPerGamepad; axis++)
            {
                axisInputs.Add(new GamepadAxisInput("joystick " + pad + " axis " + axis, -1, pad, axis));
                axisInputs.Add(new GamepadAxisInput("joystick " + pad + " axis " + axis, 1, pad, axis));
            }
        }
        playerIndicatorOriginal.gameObject.SetActive(false);
    }

    public void reactivate()
    {
        gameObject.SetActive(true);
        //the language may have changed since the rows were set up
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].CustomTranslation();
        }
    }

    public void ScreenAppearedCompletely()
    {
        acceptingChanges = true;
    }

    void Update()
    {
        if (flashTimeLeft > 0)
        {
            flashTimeLeft -= Time.deltaTime;
            infoText.gameObject.SetActive(flashTimeLeft <= 0 || (int)(flashTimeLeft * flashesPerSecond * 2) % 2 == 0);
        }
        //the keys and buttons that work the menu join nobody
        if (!acceptingChanges || MainMenuController.UserStartInput() || MainMenuController.UserAcceptInput())
        {
            return;
        }
        bool oneSwitchModeActive = OneSwitchManager.Instance != null && OneSwitchManager.Instance.oneSwitchModeActive;
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            //from Mouse0 on come mouse and gamepad buttons; up and down move the focus; in one-switch mode the
            //focus guardian hands the switch on
            if (key < KeyCode.Mouse0 && key != KeyCode.UpArrow && key != KeyCode.DownArrow && !(oneSwitchModeActive && key == KeyCode.Space) && Input.GetKeyDown(key))
            {
                ComputeKeyboardInput(key);
            }
        }
        computePressedInputs(buttonInputs);
        if (GlobalData.AxisInputAllowed)
        {
            computePressedInputs(axisInputs);
        }
        List<BigTouchButton> touchButtons = MicroButtonManager.Instance.getTouchButtons();
        for (int i = 0; i < touchButtons.Count; i++)
        {
            if (touchButtons[i].wasPressed())
            {
                computeInput(touchButtons[i]);
            }
        }
    }

    void computePressedInputs(List<SingleButtonInput> inputs)
    {
        for (int i = 0; i < inputs.Count; i++)
        {
            if (inputs[i].wasPressed())
            {
                computeInput(inputs[i]);
            }
        }
    }

    public void ComputeKeyboardInput(KeyCode key)
    {
        computeInput(new KeyboardInput(key));
    }

    void computeInput(SingleButtonInput input)
    {
        if (!acceptingChanges)
        {
            return;
        }
        for (int i = 0; i < rows.Count; i++)
        {
            if (rows[i].Input.equalInput(input))
            {
                removePlayer(rows[i]);
                return;
            }
        }
        if (rows.Count < GlobalData.maximumNumberOfPlayers)
        {
            addPlayer(input);
        }
    }

    void addPlayer(SingleButtonInput input)
    {
        ColorContainer color = GlobalColors.PlayerColorPicker.getNextColor();
        PlayerIndicator2 row;
        if (spareRows.Count > 0)
        {
            row = spareRows[spareRows.Count - 1];
            spareRows.RemoveAt(spareRows.Count - 1);
        }
        else
        {
            row = Instantiate(playerIndicatorOriginal);
            row.transform.parent = playerIndicatorOriginal.transform.parent;
            row.transform.localScale = playerIndicatorOriginal.transform.localScale;
        }
        row.setupAnew(input, color, this);
        row.enableSlowly();
        rows.Add(row);

        BigTouchButton touchButton = input as BigTouchButton;
        if (touchButton != null)
        {
            touchButton.setInUse(true);
            touchButton.setColorOnly(color);
        }
        placeRows();
    }

    void removePlayer(PlayerIndicator2 row)
    {
        rows.Remove(row);
        GlobalColors.PlayerColorPicker.returnColor(row.Color);

        BigTouchButton touchButton = row.Input as BigTouchButton;
        if (touchButton != null)
        {
            touchButton.setInUse(false);
            touchButton.restoreOriginalColor();
        }
        row.disableSlowly();
        placeRows();
    }

    void placeRows()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].setPositionSlowly(firstRowPosition + distanceBetweenRows * i);
        }
    }

    public void disappearedCompletely(PlayerIndicator2 row)
    {
        spareRows.Add(row);
    }

    public void flashPlayerRequirenmentMessage()
    {
        flashTimeLeft = flashDuration;
    }

    public void updateGlobalPlayerDataAndStopAcceptingChanges()
    {
        acceptingChanges = false;

        List<ColorContainer> teamColors = GlobalColors.getTeamColorsCopy();
        TeamInGame team1 = new TeamInGame(Teams.team1, teamColors[0], false);
        TeamInGame team2 = new TeamInGame(Teams.team2, teamColors[1], false);
        bool teamMode = GlobalData.CurrentModeIsVersusTeamMode();

        //in team modes the players join the two teams in turn, otherwise all are in team 1
        List<PlayerData> players = new List<PlayerData>();
        for (int i = 0; i < rows.Count; i++)
        {
            players.Add(new PlayerData(rows[i].Input, rows[i].Color, i, teamMode && i % 2 == 1 ? team2 : team1));
        }
        GlobalData.setPlayers(players);
        GlobalData.setTeams(team1, team2);
    }
}
