/*
 * The start: takes the stage (1-4), the character (male or female) and the control (stick or
 * button), builds the game scene and hands it to the engine stand-in's player loop, which reads
 * the player's commands from standard input (see README).
 */
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int stage = 1;
        bool isMale = true;
        StageInfo.ControlSetting control = StageInfo.ControlSetting.STICK;
        foreach (string arg in args)
        {
            switch (arg.ToLowerInvariant())
            {
                case "male": isMale = true; break;
                case "female": isMale = false; break;
                case "stick": control = StageInfo.ControlSetting.STICK; break;
                case "button": control = StageInfo.ControlSetting.BUTTON; break;
                default:
                    if (!int.TryParse(arg, out stage) || stage < 1 || stage > GameDefine.TOTAL_STAGE_COUNT)
                    {
                        Console.Error.WriteLine("usage: MazeChase [1-4] [male|female] [stick|button]");
                        return 2;
                    }
                    break;
            }
        }

        GameScene.Build(stage, isMale, control);
        Host.Run(Console.In);
        return 0;
    }
}
