using System;
using UnityEngine;

/// <summary>
/// The start: the host's part that Unity would play. It registers the scenes, opens the menu and plays the
/// commands read from standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Menu");
        Host.Step(Host.FrameTime);
        Player player = new Player(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
            player.Execute(line);
        Application.Quit();
    }
}
