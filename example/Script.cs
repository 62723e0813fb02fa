using System;
using System.IO;
using DalviRelWrapper;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays a script of user input on the loaded scene, one command a line ('#' starts a comment):
    ///   type PATH TEXT   types TEXT into the input field at PATH (a scene path, e.g. MainCanvas/Account/LoginScreen/_usernameInput)
    ///   click PATH       clicks the button or toggle at PATH
    ///   pick PATH OPTION picks OPTION in the dropdown at PATH
    ///   wait             runs frames while the sign-in server answers
    ///   evaluation       shows the evaluation-period window as the device does for a unit that is not registered
    ///   print HEADING    prints the screen's texts and the panels' animator states
    ///   shot SPEED LAUNCH DIRECTION BACKSPIN SIDESPIN   the launch monitor's test shot (mph, degrees, rpm), played until
    ///                    the game waits for the next one
    ///   swing SPEED ATTACK LOFT   a swing of the club sensor (m/s, radians), then runs frames as wait does
    ///   clubdata HEADING prints the club-data panel's fields once they have counted up
    /// </summary>
    public static class Script
    {
        private const string EvaluationWindowJson = """
        { "name": "EvaluationWindow", "components": [ { "type": "EvaluationPeriodWindowUI", "fields": { "Root": "Root", "Header": "Root/Header",
            "WarningText": "Root/WarningText", "RegisterDeviceButton": "Root/RegisterDeviceButton" } } ],
          "children": [ { "name": "Root", "active": false, "children": [ { "name": "Header", "components": [ "UnityEngine.UI.Text" ] },
            { "name": "WarningText", "components": [ "UnityEngine.UI.Text" ] },
            { "name": "RegisterDeviceButton", "components": [ "UnityEngine.UI.Button", { "type": "UnityEngine.UI.Text", "fields": { "text": "Register device" } } ] } ] } ] }
        """;

        public static void Run(string file)
        {
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Trim().Split(' ', 3);
                if (parts[0] == "" || parts[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                var target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                bool done = true;
                switch (parts[0])
                {
                    case "type": done = EngineHost.TypeText(target?.GetComponent<InputField>(), parts.Length > 2 ? parts[2] : ""); break;
                    case "click": done = EngineHost.Click(target); break;
                    case "pick": done = EngineHost.SelectOption(target?.GetComponent<Dropdown>(), parts[2]); break;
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
                        for (int i = 0; i < 60; i++) { EngineHost.RunFrame(); System.Threading.Thread.Sleep(10); }
                        break;
                    case "evaluation":
                        var ui = EngineHost.SpawnJson(EvaluationWindowJson, GameObject.FindGameObjectWithTag("MainCanvas").transform).GetComponent<EvaluationPeriodWindowUI>();
                        new EvaluationPeriodWindowData { Ui = ui }.Show(new DalviRelSW.MMSLicense { Header = "Evaluation period",
                            Body = "Register your device to go on using it.", ValidationResult = STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK }, 0f);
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
