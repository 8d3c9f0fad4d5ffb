using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// the typed commands: each drives the input the engine reads, steps frames, or prints what is up
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string arg = words.Length > 1 ? words[1].Trim() : "";
        KeyCode key;
        switch (words[0])
        {
            case "run":
                int frames;
                if (int.TryParse(arg, out frames))
                {
                    Engine.Step(frames);
                }
                else
                {
                    output.WriteLine("run needs a number of frames");
                }
                break;
            case "key":
            case "hold":
            case "release":
                if (!Enum.TryParse(arg, true, out key) || int.TryParse(arg, out _))
                {
                    output.WriteLine("unknown key " + arg);
                }
                else if (words[0] == "key")
                {
                    Press(() => Input.SetKey(key, true), () => Input.SetKey(key, false));
                }
                else
                {
                    Input.SetKey(key, words[0] == "hold");
                }
                break;
            case "button":
                Press(() => Input.SetButton(arg, true), () => Input.SetButton(arg, false));
                break;
            case "axis":
                // the name may hold spaces ("joystick 1 axis 2"); the value comes last and stays until set again
                int space = arg.LastIndexOf(' ');
                float value;
                if (space < 0 || !float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    output.WriteLine("axis needs a name and a value");
                }
                else
                {
                    Input.SetAxis(arg.Substring(0, space).Trim(), value);
                }
                break;
            case "click":
            case "touch":
                NameTouchButtons();
                GameObject target = Engine.AllObjects.FirstOrDefault(g => g.name == arg && g.activeInHierarchy);
                if (target == null)
                {
                    // no object of that name: a click goes to the button of that text that an OnGUI draws
                    if (words[0] != "click" || !Engine.ClickButton(arg))
                    {
                        output.WriteLine("no active object " + arg);
                    }
                }
                else if (words[0] == "click")
                {
                    Click(target);
                }
                else
                {
                    Touch(target);
                }
                break;
            case "show":
                Show(output);
                break;
            case "focus":
                // the window losing or getting back the focus, as the player's window would report it
                Engine.Broadcast("OnApplicationFocus", arg != "off");
                break;
            case "prefs":
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                file = string.IsNullOrEmpty(file) ? "PlayerPrefs.prefs" : file;
                output.Write(File.Exists(file) ? File.ReadAllText(file) : "");
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // down for one frame, up for the next, so Down and Up are each seen once
    static void Press(Action down, Action up)
    {
        down();
        Engine.Step();
        up();
        Engine.Step();
    }

    // the mouse moves onto the object (the menus take a few frames to notice), hovers, is pressed and let go
    static void Click(GameObject target)
    {
        UICamera.currentTouchID = -1;
        int frames = 0;
        do
        {
            Input.mousePosition += new Vector3(7, 5, 0);
            Engine.Step();
        }
        while (MainMenuController.CurrentControlMethod != ControlMethod.mouse && ++frames < 12);
        UICamera.Notify(target, "OnHover", true);
        Engine.Step();
        Input.SetMouseButton(0, true);
        UICamera.Notify(target, "OnPress", true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        UICamera.Notify(target, "OnPress", false);
        UICamera.Notify(target, "OnClick", null);
        Engine.Step();
    }

    // each micro button of the ring is named after the big touch button it presses now: TouchButton1 to TouchButton12
    static void NameTouchButtons()
    {
        foreach (MicroButtonCollider c in Engine.AllObjects.SelectMany(g => g.GetComponents<MicroButtonCollider>()))
        {
            c.name = "TouchButton" + (c.masterMicroButton.BigButtonMaster.getID() + 1);
        }
    }

    static void Touch(GameObject target)
    {
        UICamera.currentTouchID = 0;
        Vector2 at = target.transform.position;
        Input.SetTouch(true, at);
        UICamera.Notify(target, "OnPress", true);
        Engine.Step();
        Input.SetTouch(false, at);
        UICamera.Notify(target, "OnPress", false);
        UICamera.Notify(target, "OnClick", null);
        Engine.Step();
    }

    static void Show(TextWriter o)
    {
        string screens = string.Join(", ", Engine.AllObjects.SelectMany(g => g.GetComponents<MenuAnimationControllerUniversal>())
            .Where(a => a.ScreenParent != null && a.ScreenParent.activeInHierarchy).Select(a => a.ScreenParent.name).Distinct());
        LoadingScreenMenuController loading = LoadingScreenMenuController.instance;
        FocusGuardianNormal guardian = loading != null ? loading.LoadingScreenForusGuardian : MainMenuController.Instance != null ? MainMenuController.Instance.currentGuardian : null;
        UniversalGameController game = UniversalGameController.Instance;
        bool playing = game != null && game.gameObject.activeInHierarchy;
        o.WriteLine("screen: " + (screens == "" ? "none" : screens) + (playing ? ", game" : ""));
        if (guardian != null)
        {
            MenuItemInterface item = guardian.currentFocusHolder;
            DynamicText text = item is OptionCircler ? ((OptionCircler)item).choiceText : item is ButtonNormal ? ((ButtonNormal)item).dynamicLabel : null;
            o.WriteLine("guardian: " + guardian.name + (guardian.activated ? " active" : " inactive") + ", focus: " + (item != null ? item.name : "none") + (text != null ? " \"" + text.GetText() + "\"" : ""));
        }
        o.WriteLine("mode: " + GlobalData.GameMode + ", map: " + (GlobalData.getChosenMapIdentifier() ?? "none") + ", state: " + (playing ? game.gamestate.ToString() : "none"));
        o.WriteLine("players: " + string.Join(", ", GlobalData.getPlayers().Select(p => p.Color.getName() + " " + p.Score)));
        PlayLines.Write(o, playing ? game : null);
        ScoreBoardFinalMessage banner = playing ? game.scoreBoard.scoreLabels.finalMessage : null;
        if (banner != null && banner.gameObject.activeInHierarchy)
        {
            o.WriteLine("banner: " + banner.winnerName.GetText() + " / " + banner.secondLine.GetText());
        }
        if (playing && (game.rainPointWallManager.gameObject.activeSelf || game.goalWallManager.gameObject.activeSelf))
        {
            Teams[] standing = game.rainPointWallManager.GetComponentsInChildren<RainPointWall>().Where(w => w.CurrentState == RainPointWall.RainPointWallState.normal).Select(w => w.Team.TeamNumber)
                .Concat(game.goalWallManager.GetComponentsInChildren<GoalWall>().Where(w => w.CurrentState == GoalWall.GoalWallState.normal).Select(w => w.Team.TeamNumber)).ToArray();
            o.WriteLine("walls standing: team 1 " + standing.Count(t => t == Teams.team1) + ", team 2 " + standing.Count(t => t == Teams.team2));
        }
        MenuAnimationControllerUniversal maps = MainMenuController.Instance != null ? MainMenuController.Instance.mapSelectAnimationController : null;
        if (maps != null && maps.ScreenParent.activeInHierarchy)
        {
            ModifierDisplay d = maps.modifierDisplay;
            MapNameDisplay name = maps.mapNameDisplayNormal.gameObject.activeInHierarchy ? maps.mapNameDisplayNormal : maps.mapNameDisplayPractice;
            o.WriteLine("map shown: " + name.mapName.GetText() + (d.gameObject.activeInHierarchy ? ", modifiers: " + d.presetDisplay.GetText() + (d.modifiedDisplay.activeSelf ? " (modified)" : "") : ""));
        }
        MapSelectScoreTables tables = MainMenuController.Instance != null ? MainMenuController.Instance.mapPresenter.scoreTables : null;
        if (tables != null && tables.gameObject.activeInHierarchy)
        {
            o.WriteLine("records: " + string.Join(", ", tables.scoreLabels.Select((l, i) => (i + 1) + ":" + l.GetText()).Where(s => !s.EndsWith(":"))));
        }
        OneSwitchManager os = OneSwitchManager.Instance;
        if (os != null && (os.topLeftLabel.gameObject.activeSelf || os.topRightLabel.gameObject.activeSelf))
        {
            o.WriteLine("one-switch: " + (os.topLeftLabel.gameObject.activeSelf ? os.topLeftLabel.GetText().Trim() : "") + " | " + (os.topRightLabel.gameObject.activeSelf ? os.topRightLabel.GetText() : ""));
        }
        if (playing && game.teachPlayerToPauseByTouch.IsShowing())
        {
            o.WriteLine("hint: tap here to pause");
        }
        o.WriteLine("music: " + (SoundManager.CurrentMusic ?? "none") + ", last sound: " + (SoundManager.LastSound ?? "none"));
    }
}
