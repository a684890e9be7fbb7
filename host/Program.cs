// The start's console: runs the player loop at its frame rate and reads typed commands between frames.
//   click PATH        send a click to the object at that path (a segment Name[N]: the Nth child called Name)
//   type PATH TEXT    fill a UIInput
//   key KEY           press a key (KeyCode name, e.g. Escape)
//   tap X Y           tap the screen at pixel X, Y (from the bottom left), as a finger on the scene
//   drag PATH DX DY   drag the scroll view at PATH (or holding the list item there) by DX, DY pixels
//   swipe X1 Y1 X2 Y2 swipe a finger across the screen from pixel X1, Y1 to X2, Y2
//   account NAME      switch the phone SDK's account to NAME, as its own menu does
//   alert ok|cancel   press a button of the phone's alert dialog
//   frames N          wait N frames
//   show              print the screen: the active objects with their labels' text
//   quit              leave
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace ZM.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost host = new GameHost();
            host.Start();
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true };
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            long frame = 0;
            int waitFrames = 0;
            while (!PlayerLoop.QuitRequested)
            {
                string command;
                while (waitFrames == 0 && commands.TryTake(out command))
                {
                    if (!Execute(host, command.Trim(), ref waitFrames)) return 0;
                }
                host.RunFrames(1);
                frame++;
                if (waitFrames > 0 && --waitFrames == 0) Console.WriteLine("[host] frame " + Time.frameCount);
                long due = (long)(frame * PlayerLoop.FrameTime * 1000) - clock.ElapsedMilliseconds;
                if (due > 0) Thread.Sleep((int)due);
            }
            Console.WriteLine("[host] the game quit");
            return 0;
        }

        /// <summary>Runs one typed command; false for quit. <paramref name="waitFrames"/> gets the frames to wait.</summary>
        public static bool Execute(GameHost host, string command, ref int waitFrames)
        {
            string[] words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "show":
                    Console.Write(host.Show());
                    break;
                case "frames":
                    int frames;
                    waitFrames = words.Length > 1 ? (int.TryParse(words[1], out frames) && frames >= 0 ? frames : 0) : 1;
                    break;
                case "click":
                    if (words.Length > 1) host.Click(command.Substring(6).Trim());
                    break;
                case "type":
                    if (words.Length > 1) host.Type(words[1], words.Length > 2 ? words[2] : "");
                    break;
                case "alert":
                    ZM.Services.Device.AnswerAlert(words.Length > 1 && words[1] == "ok");
                    break;
                case "tap":
                    string[] xy = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    float x, y;
                    if (xy.Length > 2 && float.TryParse(xy[1], out x) && float.TryParse(xy[2], out y)) Input.Tap(0, new Vector3(x, y, 0));
                    break;
                case "drag":
                    string[] drag = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    float dx, dy;
                    if (drag.Length > 3 && float.TryParse(drag[drag.Length - 2], out dx) && float.TryParse(drag[drag.Length - 1], out dy))
                        host.Drag(string.Join(" ", drag, 1, drag.Length - 3), dx, dy);
                    break;
                case "swipe":
                    string[] sw = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    float x1, y1, x2, y2;
                    if (sw.Length > 4 && float.TryParse(sw[1], out x1) && float.TryParse(sw[2], out y1) && float.TryParse(sw[3], out x2) && float.TryParse(sw[4], out y2))
                        Input.Swipe(0, new Vector3(x1, y1, 0), new Vector3(x2, y2, 0));
                    break;
                case "account":
                    if (words.Length > 1 && !ZM.Services.SignIn.SwitchAccount(words[1])) Console.WriteLine("[host] the channel's SDK has no account switch");
                    break;
                case "key":
                    KeyCode key;
                    if (words.Length > 1 && Enum.TryParse(words[1], out key)) Input.PressKey(key);
                    break;
                default:
                    Console.WriteLine("[host] commands: click PATH, type PATH TEXT, key KEY, tap X Y, drag PATH DX DY, swipe X1 Y1 X2 Y2, account NAME, alert ok|cancel, frames N, show, quit");
                    break;
            }
            return true;
        }
    }
}
