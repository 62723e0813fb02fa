using System;
using System.IO;
using DalviRelWrapper;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays a script of user input on the loaded scene, one command a line ('#' starts a comment):
    ///   type PATH TEXT   types TEXT into the input field at PATH (a scene path, e.g. MainCanvas/Account/LoginScreen/_usernameInput);
    ///                    a backspace character in TEXT deletes the character before the caret
    ///   click PATH       clicks the button or toggle at PATH (the rest of the line: overlays are named "X(Clone) Level:N")
    ///   pick PATH OPTION picks OPTION in the dropdown at PATH
    ///   key KEY          presses the key (a KeyCode name, e.g. Tab or A) and runs a frame so the scene reads it
    ///   wait [SECONDS]   runs SECONDS of frames, or one second's while the sign-in server answers
    ///   evaluation       shows the evaluation-period window as the device does for a unit that is not registered
    ///   load SCENE       loads SCENE for practice through the dashboard's Load, behind the loading screen
    ///   access FLAG      prints whether the membership grants the feature flag
    ///   hand             prints the launch monitor's hand
    ///   print HEADING    prints the screen's texts and the panels' animator states
    ///   shot SPEED LAUNCH DIRECTION BACKSPIN SIDESPIN   the launch monitor's test shot (mph, degrees, rpm), played until
    ///                    the game waits for the next one
    ///   swing SPEED ATTACK LOFT   a swing of the club sensor (m/s, radians), then runs frames as wait does
    ///   clubdata HEADING prints the club-data panel's fields once they have counted up
    /// </summary>
    public static class Script
    {
        public static void Run(string file)
        {
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Trim().Split(' ', line.Trim().StartsWith("click ") ? 2 : 3);
                if (parts[0] == "" || parts[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                var target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                bool done = true;
                switch (parts[0])
                {
                    case "type": done = EngineHost.TypeText(target?.GetComponent<InputField>(), parts.Length > 2 ? parts[2] : ""); break;
                    case "click": done = EngineHost.Click(target); break;
                    case "pick": done = EngineHost.SelectOption(target?.GetComponent<Dropdown>(), parts[2]); break;
                    case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(parts[1])); EngineHost.RunFrame(); break;
                    case "shot":
                        var shot = Array.ConvertAll(parts[2].Split(' '), float.Parse);
                        ((Security.IDalviRelSW)Security.SecurityWrapperService.Instance).MakeTestShot(new RIPESpeedParamsType { totalSpeed = float.Parse(parts[1]),
                            launchAngle = shot[0], horizontalAngle = shot[1] }, new RIPESpinParamsType { backSpin = shot[2], sideSpin = shot[3] }, new RIPEFlightParamsType());
                        done = EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot);
                        break;
                    case "swing":
                        var swing = Array.ConvertAll(parts[2].Split(' '), float.Parse);
                        Clubs.Swing(float.Parse(parts[1]), swing[0], swing[1]);
                        goto case "wait";
                    case "clubdata":
                        EngineHost.RunSeconds(2.5f);
                        Console.WriteLine("== " + string.Join(" ", parts[1..]));
                        foreach (var text in Clubs.ClubDataTexts()) Console.WriteLine(text);
                        break;
                    case "wait":
                        int frames = parts.Length > 1 ? (int)(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) * 60) : 60;
                        for (int i = 0; i < frames; i++) { EngineHost.RunFrame(); if (parts.Length == 1) System.Threading.Thread.Sleep(10); }
                        break;
                    case "evaluation":
                        MonoSingleton<UIData>.Singleton.EvaluationPeriodWindowData.Show(new DalviRelSW.MMSLicense { Header = "Evaluation period",
                            Body = "Register your device to go on using it.", ValidationResult = STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK });
                        break;
                    case "load":
                        // The mode that the dashboard's practice button selects.
                        CGameSelectManager.GameSelected = CGameManager.GAME_RULES_TYPE.Practice;
                        UnityEngine.Object.FindObjectOfType<LoadLvls>().Load(parts[1]);
                        break;
                    case "access":
                        var flag = Enum.Parse<STSWMMSFeatureFlagType>(parts[1]);
                        Console.WriteLine(flag + ": " + (MembershipManager.GetAccess(flag) ? "granted" : "refused"));
                        break;
                    case "hand":
                        Console.WriteLine("The launch monitor's hand: " + (Security.SecurityWrapperService.Instance.IsLefty ? "left" : "right"));
                        break;
                    case "print":
                        Program.Print(parts.Length > 1 ? string.Join(" ", parts[1..]) : "Screen");
                        foreach (var animator in UnityEngine.Object.FindObjectsOfType<Animator>())
                            Console.WriteLine("(" + animator.name + ": " + animator.CurrentState + ")");
                        break;
                    default: throw new ArgumentException("Unknown command: " + line);
                }
                if (!done) throw new ArgumentException("Not on the screen: " + line);
                EngineHost.RunFrame();
            }
        }
    }
}
