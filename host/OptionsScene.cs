using System.Collections.Generic;
using UnityEngine;

// the options screen: the main menu's settings and the four modes' modifiers, each group with its guardian
public static partial class Scenes
{
    static readonly string[] presetEnd = { "Preset/Custom 1", "Preset/Custom 2", "Preset/Custom 3", "Preset/Custom 4", "Preset/Custom 5" };
    static readonly string[] spheres = { "Spheres/Standard", "Spheres/Half", "Spheres/Quarter", "Spheres/More", "Spheres/Masses", "Spheres/Exponential", "Spheres/Single" };
    static readonly string[] spawns = { "Spawn/Standard", "Spawn/Center", "Spawn/Random Zone" };
    static readonly string[] blasts = { "Blasts/Standard", "Blasts/Off", "Blasts/Rare", "Blasts/Often", "Blasts/Very Often", "Blasts/Constant" };
    static readonly string[] sizes = { "Size/Standard", "Size/Big", "Size/Huge", "Size/Tiny", "Size/Small" };
    static readonly string[] onOff = { "Value/Off", "Value/On" };

    static void Options(MainMenuController m)
    {
        GameObject s = m.OptionsScreenParent = Go("OptionsScreenParent", m.theWholeMenu);
        MenuAnimationControllerUniversal a = m.optionsMainAnimationController = Animation("optionsMainAnimationController", s, s);
        OptionsMenuSelector o = m.optionMenuSelector = Make<OptionsMenuSelector>("optionMenuSelector", s);
        m.mapSelectAnimationController.modifierDisplay.optionsMenuSelector = o;

        GameObject group = Go("MainMenuOptions", s);
        o.mainMenuObjects.Add(group);
        FocusGuardianNormal g = m.OptionsMainGuardian = o.mainMenuGuardian = Guardian("OptionsMainGuardian", s, a);
        LanguageDataController language = Make<LanguageDataController>("LanguageSpinner", group);
        language.languageOptions = new List<RailsLanguage> { RailsLanguage.English, RailsLanguage.German };
        Circler(language, g, "Options/Language", "Language/English", "Language/German");
        MusicVolumeDataController music = Make<MusicVolumeDataController>("MusicVolumeSpinner", group);
        music.audioManager = m.audioManager;
        Circler(music, g, "Options/Music Volume", Values(0, 1, 11));
        SoundVolumeDataController sound = Make<SoundVolumeDataController>("SoundVolumeSpinner", group);
        sound.audioManager = m.audioManager;
        Circler(sound, g, "Options/Sound Volume", Values(0, 1, 11));
        OneSwitchManager os = m.oneSwitchManager;
        os.BorderWidthSpinner = Circler(Make<ButtonBorderWidthDataController>("BorderWidthSpinner", group), g, "Options/Button Border", Values(0, 2, 6));
        os.AxisInputSpinner = Circler(Make<AxisAsInputDataController>("AxisInputSpinner", group), g, "Options/Axis As Buttons", onOff);
        Circler(Make<CollisionSoundDataController>("CollisionSoundSpinner", group), g, "Options/Collision Sound", onOff);
        ScreenRotationDataController rotation = Make<ScreenRotationDataController>("ScreenRotationSpinner", group);
        rotation.mainMenuController = m;
        Circler(rotation, g, "Options/Screen Rotation", onOff);
        m.Options_Back_Button = Button("Options_Back_Button", group, g, "Menu/Back").gameObject;
        OptionsGuardian(g, null);
        OneSwitchSpinners(os, group, g);

        Modifiers(m, o, "Arena", out o.ArenaGuardian, out o.ArenaDataController, out m.Options_Back_ButtonArena);
        Modifiers(m, o, "Trails", out o.TrailsGuardian, out o.TrailsDataController, out m.Options_Back_ButtonTrails);
        Modifiers(m, o, "Rain", out o.RainGuardian, out o.RainDataController, out m.Options_Back_ButtonRain);
        Modifiers(m, o, "Goal", out o.GoalGuardian, out o.GoalDataController, out m.Options_Back_ButtonGoal);
    }

    // the one-switch spinners stand in for two of the main settings while that mode is on
    static void OneSwitchSpinners(OneSwitchManager os, GameObject group, FocusGuardianNormal g)
    {
        os.optionsMenuFocusGuardian = g;
        OneSwitchScanningSpeedController speed = Make<OneSwitchScanningSpeedController>("OSE_ScanningSpeedSpinner", group, false);
        speed.oneSwitchManager = os;
        os.OSE_ScanningSpeedSpinner = Circler(speed, g, "Options/Scanning Speed", "Value/0.5", "Value/0.75", "Value/1", "Value/1.25", "Value/1.5", "Value/1.75", "Value/2");
        OneSwitchInputDelayDataController delay = Make<OneSwitchInputDelayDataController>("OSE_InputDelaySpinner", group, false);
        delay.oneSwitchManager = os;
        os.OSE_InputDelaySpinner = Circler(delay, g, "Options/Input Delay", "Value/0", "Value/0.05", "Value/0.1", "Value/0.15", "Value/0.2", "Value/0.25", "Value/0.3");
        os.OSE_ScanningSpeedSpinner.selectOnUp = os.BorderWidthSpinner.selectOnUp;
        os.OSE_ScanningSpeedSpinner.selectOnDown = os.BorderWidthSpinner.selectOnDown;
        os.OSE_InputDelaySpinner.selectOnUp = os.AxisInputSpinner.selectOnUp;
        os.OSE_InputDelaySpinner.selectOnDown = os.AxisInputSpinner.selectOnDown;
    }

    // a mode's preset and modifier spinners; the preset sets the others and keeps the custom ones
    static void Modifiers(MainMenuController m, OptionsMenuSelector o, string mode, out FocusGuardianNormal g, out SavingDataController preset, out GameObject back)
    {
        GameObject group = Go(mode + "Options", m.OptionsScreenParent);
        List<string> presets = new List<string> { "Preset/Standard" };
        OptionCirclerCollection collection = Add<OptionCirclerCollection>(group);
        g = Guardian(mode + "Guardian", m.OptionsScreenParent, m.optionsMainAnimationController);
        if (mode == "Arena")
        {
            o.ArenaObjects.Add(group);
            ArenaPresetDataController p = Make<ArenaPresetDataController>("Arena_Preset", group);
            presets.AddRange(new[] { "Preset/King of the Hill", "Preset/Claustrophobia", "Preset/Chasing Blasts", "Preset/Slow Growth", "Preset/Madness" });
            preset = p;
            p.choiceText = Circler(p, g, "Modifier/Preset", Presets(presets)).choiceText;
            collection.circlers.Add(p.sphereQuantity = Circler(Options<ArenaSphereQuantityDataController>("Arena_sphereQuantity", group, ArenaSpheres()), g, "Modifier/Spheres", spheres));
            collection.circlers.Add(p.sphereSpawnPosition = Circler(Options<ArenaSphereSpawnPositionDataController>("Arena_sphereSpawnPosition", group, Spawns()), g, "Modifier/Spawn Position", spawns));
            collection.circlers.Add(p.blastFrequency = Circler(Options<ArenaBlastFrequencyDataController>("Arena_blastFrequency", group, Blasts(6)), g, "Modifier/Blasts", blasts));
            collection.circlers.Add(p.playfieldSize = Circler(Options<ArenaPlayfieldsizeDataController>("Arena_playfieldSize", group, Sizes()), g, "Modifier/Playfield Size", sizes));
            collection.circlers.Add(p.dodge = Circler(Make<ArenaDodgeDataController>("Arena_dodge", group), g, "Modifier/Dodge", "Dodge/Standard", "Dodge/Off"));
            m.universalGameController.arenaOptionCirclers = collection;
        }
        else if (mode == "Trails")
        {
            o.TrailsObjects.Add(group);
            TrailsPresetDataController p = Make<TrailsPresetDataController>("Trails_Preset", group);
            presets.AddRange(new[] { "Preset/Achtung", "Preset/Claustrophobia", "Preset/Chasing Blasts", "Preset/Slow Growth", "Preset/Madness" });
            preset = p;
            p.choiceText = Circler(p, g, "Modifier/Preset", Presets(presets)).choiceText;
            collection.circlers.Add(p.sphereQuantity = Circler(Options<TrailsSphereQuantityDataController>("Trails_sphereQuantity", group, ArenaSpheres()), g, "Modifier/Spheres", spheres));
            collection.circlers.Add(p.sphereSpawnPosition = Circler(Options<TrailsSphereSpawnPositionDataController>("Trails_sphereSpawnPosition", group, Spawns()), g, "Modifier/Spawn Position", spawns));
            collection.circlers.Add(p.blastFrequency = Circler(Options<TrailsBlastFrequencyDataController>("Trails_blastFrequency", group, Blasts(6)), g, "Modifier/Blasts", blasts));
            collection.circlers.Add(p.playfieldSize = Circler(Options<TrailsPlayfieldSizeDataController>("Trails_playfieldSize", group, Sizes()), g, "Modifier/Playfield Size", sizes));
            collection.circlers.Add(p.dodge = Circler(Make<TrailsDodgeDataController>("Trails_dodge", group), g, "Modifier/Dodge", "Dodge/Standard", "Dodge/No Shots", "Dodge/Only Shots", "Dodge/Off"));
            m.universalGameController.trailsOptionCirclers = collection;
        }
        else if (mode == "Rain")
        {
            o.RainObjects.Add(group);
            RainPresetDataController p = Make<RainPresetDataController>("Rain_Preset", group);
            presets.AddRange(new[] { "Preset/Long Flight", "Preset/Claustrophobia", "Preset/Thrill", "Preset/Slow Growth", "Preset/Madness" });
            preset = p;
            p.choiceText = Circler(p, g, "Modifier/Preset", Presets(presets)).choiceText;
            collection.circlers.Add(p.sphereQuantity = Circler(Options<RainSphereQuantityDataController>("Rain_sphereQuantity", group, ArenaSpheres()), g, "Modifier/Spheres", spheres));
            collection.circlers.Add(p.playfieldSize = Circler(Options<RainPlayfieldsizeDataController>("Rain_playfieldSize", group, Sizes()), g, "Modifier/Playfield Size", sizes));
            collection.circlers.Add(p.dodge = Circler(Make<RainDodgeDataController>("Rain_dodge", group), g, "Modifier/Dodge", "Dodge/Standard", "Dodge/Fly", "Dodge/Off"));
            collection.circlers.Add(p.centerWall = Circler(Options<RainCenterWallDataController>("Rain_centerWall", group, new List<RainWallModification> { RainWallModification.standard, RainWallModification.off }), g, "Modifier/Center Wall", onOff[1], onOff[0]));
            collection.circlers.Add(p.goldenGoal = Circler(Options<RainGoldenGoalDataController>("Rain_goldenGoal", group, GoldenGoals()), g, "Modifier/Golden Goal", onOff));
            m.universalGameController.rainOptionCirclers = collection;
        }
        else
        {
            o.GoalObjects.Add(group);
            GoalPresetDataController p = Make<GoalPresetDataController>("Goal_Preset", group);
            presets.AddRange(new[] { "Preset/Football", "Preset/Long Flight", "Preset/Claustrophobia", "Preset/Thrill", "Preset/Madness" });
            preset = p;
            p.choiceText = Circler(p, g, "Modifier/Preset", Presets(presets)).choiceText;
            collection.circlers.Add(p.sphereQuantity = Circler(Options<GoalSphereQuantityDataController>("Goal_sphereQuantity", group, ArenaSpheres()), g, "Modifier/Spheres", spheres));
            collection.circlers.Add(p.playfieldSize = Circler(Options<GoalPlayfieldsizeDataController>("Goal_playfieldSize", group, Sizes()), g, "Modifier/Playfield Size", sizes));
            collection.circlers.Add(p.dodge = Circler(Make<GoalDodgeDataController>("Goal_dodge", group), g, "Modifier/Dodge", "Dodge/Standard", "Dodge/Fly", "Dodge/Off"));
            collection.circlers.Add(p.zentralBlast = Circler(Options<GoalZentralBlastDataController>("Goal_zentralBlast", group, Blasts(2)), g, "Modifier/Central Blast", onOff[1], onOff[0]));
            collection.circlers.Add(p.goldenGoal = Circler(Options<GoalGoldenGoalDataController>("Goal_goldenGoal", group, GoldenGoals()), g, "Modifier/Golden Goal", onOff));
            m.universalGameController.multiballOptionCirclers = collection;
        }
        preset.ownOptionCircler = preset.GetComponent<OptionCircler>();
        preset.ownOptionCircler.savingDataController = preset;
        foreach (OptionCircler c in collection.circlers)
        {
            c.savingDataController = preset;
        }
        back = Button("Options_Back_Button" + mode, group, g, "Menu/Back").gameObject;
        OptionsGuardian(g, preset);
    }

    static void OptionsGuardian(FocusGuardianNormal g, SavingDataController preset)
    {
        Chain(g.possibleFocusHolders.ToArray());
        g.initialFocusHolder = g.possibleFocusHolders[0];
        g.backButton = g.possibleFocusHolders[g.possibleFocusHolders.Count - 1].gameObject;
        g.reactToUserBackAction = true;
        g.savingDataController = preset;
    }

    static string[] Presets(List<string> named)
    {
        named.AddRange(presetEnd);
        return named.ToArray();
    }

    static string[] Values(int first, int step, int count)
    {
        string[] terms = new string[count];
        for (int i = 0; i < count; i++)
        {
            terms[i] = "Value/" + (first + step * i);
        }
        return terms;
    }

    // a data controller that maps the spinner's index to a value of its option list
    static T Options<T>(string name, GameObject parent, object options) where T : DataController
    {
        T d = Make<T>(name, parent);
        Set(d, "options", options);
        return d;
    }

    // a spinner over the given option terms; its data controller sits on the same object
    static OptionCircler Circler(DataController data, FocusGuardianNormal g, string label, params string[] options)
    {
        OptionCircler c = Add<OptionCircler>(data.gameObject);
        c.focusGuardian = g;
        c.dataController = data;
        c.buttonLeft = Arrow(data.name + "_buttonLeft", c.gameObject, true);
        c.buttonRight = Arrow(data.name + "_buttonRight", c.gameObject, false);
        c.buttonLeft.master = c.buttonRight.master = c;
        c.descriptiveText = Text("descriptiveText", c.gameObject);
        c.descriptiveTextLocalization = Term(label, c.descriptiveText.gameObject);
        c.choiceText = Text("choiceText", c.gameObject);
        c.optionLocalizations = Terms(c.choiceText.gameObject, options);
        if (data.gameObject.activeSelf)
        {
            g.possibleFocusHolders.Add(c);
        }
        return c;
    }

    static List<SphereQuantityModification> ArenaSpheres()
    {
        return new List<SphereQuantityModification> { SphereQuantityModification.standard, SphereQuantityModification.half, SphereQuantityModification.quartered,
            SphereQuantityModification.More, SphereQuantityModification.Masses, SphereQuantityModification.Exponential, SphereQuantityModification.Single };
    }

    static List<SphereSpawnPositionModification> Spawns()
    {
        return new List<SphereSpawnPositionModification> { SphereSpawnPositionModification.standard, SphereSpawnPositionModification.center, SphereSpawnPositionModification.randomZone };
    }

    static List<PlayfieldSizeModifier> Sizes()
    {
        return new List<PlayfieldSizeModifier> { PlayfieldSizeModifier.standard, PlayfieldSizeModifier.big, PlayfieldSizeModifier.huge, PlayfieldSizeModifier.tiny, PlayfieldSizeModifier.small };
    }

    static List<BlastFrequencyModification> Blasts(int count)
    {
        return new List<BlastFrequencyModification> { BlastFrequencyModification.standard, BlastFrequencyModification.off, BlastFrequencyModification.rare,
            BlastFrequencyModification.often, BlastFrequencyModification.veryOften, BlastFrequencyModification.constant }.GetRange(0, count);
    }

    static List<GoldenGoalModification> GoldenGoals()
    {
        return new List<GoldenGoalModification> { GoldenGoalModification.Off, GoldenGoalModification.On };
    }
}
