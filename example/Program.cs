/*
 * Runs the front end from the console, one typed command at a time. Main builds a Program, which
 * plays the Scene for one frame, then hands each input line to Run and prints the result. Run
 * picks a branch by the first word. Each branch changes shared static state (Input.touches,
 * Input.heldKeys, the flow location, the battle globals) or calls a screen method, then runs at
 * least one Engine.Frame so the scripts react before the location is read. Any exception thrown by
 * a command reaches Main, which prints the help text and the location and waits for the next line.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using GameDefines;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scene, starts it, runs the frame loop and turns typed commands
/// into touches, button clicks, held keys and waiting. The location is printed after each command.
/// </summary>
public class Program {
    /// <summary>
    /// Seconds each frame advances. wait adds this up until it reaches its argument, so "wait 1"
    /// runs about twenty frames, the exact count depending on float rounding of the running sum.
    /// </summary>
    public const float FRAME_TIME = 0.05f;
    private const string BATTLE = "battle <Victory|Defeat> <enemies killed> <challenges met: 1,3 or -> [troop id lost]...";
    private const string HELP = "tap <building> | press <Screen>.<Method> [arg] | keys <key>... | wait <seconds> | goto <location> | show | " + BATTLE + " | buy <item id> | quit";
    /// <summary>
    /// battle appends the selected level id to check where the flow is, and Victory or Defeat to
    /// end the battle.
    /// </summary>
    private const string BATTLE_LOCATION = "FrontEndFlow.BattleFlow.";
    /// <summary>
    /// While the flow is here, goto first marks the ended upgrades as handled.
    /// </summary>
    private const string CONSTRUCTION_COMPLETE_LOCATION = "FrontEndFlow.BaseBuilding.ConstructionComplete";

    public readonly Scene scene;

    public Program(bool playsEditor) {
        // The editor flag is set before the scene is built and played, so anything reading it
        // during start-up sees the chosen value.
        Application.isEditor = playsEditor;
        scene = new Scene();
        // One frame runs right after Play, so the first location Main prints comes after an
        // update.
        Engine.Play();
        Engine.Frame(FRAME_TIME);
    }

    public static void Main(string[] args) {
        // "--editor" anywhere among the arguments turns the editor mode on.
        Program program = new Program(Array.IndexOf(args, "--editor") >= 0);
        Console.WriteLine(HELP);
        Console.WriteLine(program.location());
        string line;
        // The loop ends at end of input, where ReadLine returns null, or on "quit", with
        // surrounding spaces ignored.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            try {
                Console.Write(program.Run(line));
            } catch (Exception e) {
                // As Unity logs a script's exception and plays on.
                Console.WriteLine(e.GetBaseException().Message + "\n" + HELP + "\n" + program.location());
            }
        }
    }

    /// <summary>Runs one command and returns what it shows, ending with the location.</summary>
    public string Run(string line) {
        // RemoveEmptyEntries lets several spaces separate words. A blank line gives no words and
        // falls through to the help text.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string shown = string.Empty;
        // A command missing its argument throws IndexOutOfRangeException, which Main reports with
        // the help text.
        switch (words.Length == 0 ? string.Empty : words[0]) {
            case "tap":
                tap(words[1]);
                break;
            case "press":
                shown = press(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "keys":
                for (int i = 1; i < words.Length; i++) {
                    // A word starting with a digit becomes Unity's Alpha key name, so "keys 1"
                    // holds Alpha1. An unknown name throws from Enum.Parse.
                    Input.heldKeys.Add((KeyCode)Enum.Parse(typeof(KeyCode), char.IsDigit(words[i][0]) ? "Alpha" + words[i] : words[i]));
                }
                // The keys are held for exactly one frame and then released, so scripts see them
                // only during that frame.
                Engine.Frame(FRAME_TIME);
                Input.heldKeys.Clear();
                break;
            case "wait":
                // "wait 0" or a negative number runs no frame.
                for (float waited = 0f; waited < float.Parse(words[1]); waited += FRAME_TIME) {
                    Engine.Frame(FRAME_TIME);
                }
                break;
            case "goto":
                // Leaving the construction-complete screen (outside this code) is its OK.
                if (Facades<FlowFacade>.Instance.CurrentLocation == CONSTRUCTION_COMPLETE_LOCATION) {
                    BuildingManager.Instance.handleTimeEvents();
                }
                Facades<FlowFacade>.Instance.EnterLocation(words[1]);
                Engine.Frame(FRAME_TIME);
                break;
            case "show":
                shown = show();
                break;
            case "battle":
                shown = battle(words);
                break;
            case "buy":
                // The gems shop (outside this code) asks the store while WaitingForShop is shown.
                if (!Array.Exists(scene.screens, screen => screen is WaitingForShop && screen._pIsVisible)) {
                    shown = "WaitingForShop is not shown\n";
                    break;
                }
                Unibiller.initiatePurchase(words[1]);
                Engine.Frame(FRAME_TIME);
                break;
            default:
                shown = HELP + "\n";
                break;
        }
        // Every command's output ends with the location, read after that command's frames have
        // run.
        return shown + location() + "\n";
    }

    private string location() {
        return "@ " + Facades<FlowFacade>.Instance.CurrentLocation;
    }

    /// <summary>A touch over the building's collider for one frame, then its release.</summary>
    private void tap(string building) {
        // The building's bounds centre minus the building camera's position gives the touch point.
        // With the scene's camera at (0,0,-10), TownHall's centre (200,150,0) gives the touch
        // (200,150).
        Vector3 point = BuildingGameObjects.Instance.getGameObjects(building)._objectBounds.center - BuildingGameObjects.Instance._buildingCam.transform.position;
        Input.touches = new[] { new Touch { position = new Vector2(point.x, point.y) } };
        // Two frames run, one with the touch down and one with no touches, so scripts see a press
        // and then a release.
        Engine.Frame(FRAME_TIME);
        Input.touches = new Touch[0];
        Engine.Frame(FRAME_TIME);
    }

    /// <summary>
    /// Plays the battle (outside this code) at its level's location: leaves its results where the
    /// results screen reads them, the last battle's cleared first, then ends it in Victory or Defeat.
    /// </summary>
    private string battle(string[] words) {
        // The command is accepted only at the selected level's battle location, with an outcome, a
        // kill count and a challenge list. Otherwise the usage is returned and nothing changes.
        if (Facades<FlowFacade>.Instance.CurrentLocation != BATTLE_LOCATION + GlobalDefines.LEVEL_SELECTED || words.Length < 4 || words[1] != "Victory" && words[1] != "Defeat") {
            return BATTLE + ", at " + BATTLE_LOCATION + "<level id>\n";
        }
        ChallengeManager.BattleInfo level = ChallengeManager._pInstance.GetCurrentBattleInfo();
        Dictionary<string, int> unitsLost = BattleGameplayController._pInstance._pUnitsLost;
        GlobalDefines.ENEMIES_KILLED.Clear();
        GlobalDefines.TROOPS_LOST.Clear();
        unitsLost.Clear();
        // The count is stored before this battle's challenges are marked, so it holds only those
        // completed earlier.
        Victory_Defeat.NUM_CHALLENGES_PRIOR = level._pNumChallengesComplete;
        // Challenge numbers start at 1: "1,3" marks challengeInfo[0] and [2], "-" marks none, and
        // a number past the list throws.
        foreach (string met in words[3].Split(',', StringSplitOptions.RemoveEmptyEntries)) {
            if (met != "-") {
                level.challengeInfo[int.Parse(met) - 1]._pHasCompleted = true;
            }
        }
        // Each kill adds the controller's enemyType, so "5" adds five entries of the same enemy.
        for (int i = 0; i < int.Parse(words[2]); i++) {
            GlobalDefines.ENEMIES_KILLED.Add(BattleGameplayController._pInstance.enemyType);
        }
        // Each word after the challenge list is one troop lost. It is listed, counted per id and
        // passed to InstantlyAddTroop with -1, so "LEGIONARY LEGIONARY" counts 2.
        for (int i = 4; i < words.Length; i++) {
            GlobalDefines.TROOPS_LOST.Add(words[i]);
            unitsLost[words[i]] = (unitsLost.ContainsKey(words[i]) ? unitsLost[words[i]] : 0) + 1;
            TroopManager.Instance.InstantlyAddTroop(words[i], -1);
        }
        // The front-end scene loads again after the battle scene, and the HUD's troop stock with it.
        TroopStockOverlayFort.Instance.RefreshBar();
        // Entering the Victory or Defeat location ends the battle. The frame lets the results
        // screen read what was left above.
        Facades<FlowFacade>.Instance.EnterLocation(BATTLE_LOCATION + words[1]);
        Engine.Frame(FRAME_TIME);
        return string.Empty;
    }

    /// <summary>The click of an NGUI button wired to a method of a shown screen; a button that is off or hidden takes no click.</summary>
    private string press(string target, string argument) {
        // The target is "Screen.Method". Without a dot, parts[1] throws.
        string[] parts = target.Split('.');
        // Only a visible screen with that name can be pressed.
        ProjectScreenBase screen = Array.Find(scene.screens, candidate => candidate.name == parts[0] && candidate._pIsVisible);
        if (screen == null) {
            return parts[0] + " is not shown\n";
        }
        Func<string, Component[]> buttonsOf;
        // A method with no registered buttons is invoked directly.
        if (scene.clickedThrough.TryGetValue(target, out buttonsOf)) {
            Component[] buttons = buttonsOf(argument);
            // The first active button wins. If none is active, the first is kept so it can be
            // reported as off. OnOffersPressed, for example, has one button in each banner setup.
            Component button = Array.Find(buttons, candidate => candidate.gameObject.activeInHierarchy) ?? (buttons.Length > 0 ? buttons[0] : null);
            if (button == null) {
                return "no button clicks " + target + " " + argument + "\n";
            }
            UIButton clicked = button.GetComponent<UIButton>();
            // A component without a UIButton only needs to be active in the hierarchy.
            if (!button.gameObject.activeInHierarchy || clicked != null && !clicked.isEnabled) {
                return path(button.transform, screen.transform) + " is off\n";
            }
        }
        MethodInfo method = screen.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter is filled. The typed argument is converted to its type, so
        // "press LevelSelect.OnLevelPressed 3" passes the text "3" converted as that parameter
        // needs.
        method.Invoke(screen, parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType) });
        Engine.Frame(FRAME_TIME);
        return string.Empty;
    }

    private static string path(Transform part, Transform screen) {
        // Builds a slash-separated path from the child directly under the screen down to the part,
        // such as "_fourBannerSetup/_offersFourButton". It stops at the root if the part is not
        // under the screen.
        return part.parent == screen || part.parent == null ? part.name : path(part.parent, screen) + "/" + part.name;
    }

    /// <summary>The HUD's totals, then each shown screen's active labels, buttons, images and textures.</summary>
    private string show() {
        StringBuilder text = new StringBuilder();
        ResourcesOverlay hud = ResourcesOverlay.Instance;
        TroopStockOverlayFort troops = TroopStockOverlayFort.Instance;
        text.Append("HUD: gems " + hud._gemsLabel.text + ", denarii " + hud._denariiLabel.text + ", food " + hud._foodLabel.text + ", wood " + hud._woodLabel.text + ", troops " + troops._standardLabel.text + "\n");
        foreach (ProjectScreenBase screen in scene.screens) {
            if (screen._pIsVisible) {
                text.Append("[" + screen.name + "]\n");
                // Paths start empty, so names are relative to the screen.
                describe(screen.transform, string.Empty, text);
            }
        }
        return text.ToString();
    }

    private static void describe(Transform parent, string path, StringBuilder text) {
        for (int i = 0; i < parent.childCount; i++) {
            GameObject child = parent.GetChild(i).gameObject;
            // An inactive child is skipped along with its whole subtree.
            if (!child.activeSelf) {
                continue;
            }
            string name = path + child.name;
            UILabel label = child.GetComponent<UILabel>();
            UIButton button = child.GetComponent<UIButton>();
            UISprite sprite = child.GetComponent<UISprite>();
            UITexture texture = child.GetComponent<UITexture>();
            // Empty labels are left out. One child can give several lines, one per widget type it
            // carries.
            if (label != null && label.text != string.Empty) {
                text.Append("  " + name + ": " + label.text + "\n");
            }
            if (button != null) {
                text.Append("  " + name + " (button " + (button.isEnabled ? "on" : "off") + (button.normalSprite == null ? "" : ", " + button.normalSprite) + ")\n");
            }
            if (sprite != null && sprite.spriteName != null) {
                text.Append("  " + name + " (image " + sprite.spriteName + ")\n");
            }
            if (texture != null) {
                text.Append("  " + name + " (" + (texture.mainTexture == null ? "" : "texture " + texture.mainTexture.name + ", ") + "alpha " + texture.alpha + ")\n");
            }
            // Recursion is depth-first, so each child's lines come before its next sibling's.
            describe(child.transform, name + "/", text);
        }
    }
}
