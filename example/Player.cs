using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's side of a play: typed commands become touches on the screen and frames of the game.
/// </summary>
public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>One command: tap NAME, drag NAME NAME, hold X Y, release X Y, wait SECONDS or show.</summary>
    public void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap": Tap(rest); break;
            case "drag": Drag(args[0], args[1]); break;
            case "hold": Hold(Number(args[0]), Number(args[1])); break;
            case "release": Release(Number(args[0]), Number(args[1])); break;
            case "wait": Host.Run(Number(args[0])); break;
            case "show": output.Write(Show()); break;
            default: output.WriteLine("unknown command: " + line); break;
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>A touch on an active object, by name or "parent/child" path: down, then up a frame later.</summary>
    public void Tap(string name)
    {
        Vector2 p;
        if (!Find(name, out p))
            return;
        Host.Press(p);
        Host.Step(Host.FrameTime);
        Host.Release(p);
        Host.Step(Host.FrameTime);
    }

    /// <summary>Down on the first object, along to the second, held there a moment, and up.</summary>
    public void Drag(string from, string to)
    {
        Vector2 a, b;
        if (!Find(from, out a) || !Find(to, out b))
            return;
        Host.Press(a);
        Host.Step(Host.FrameTime);
        for (int i = 1; i <= 10; i++)
        {
            Host.Move(new Vector2(a.x + (b.x - a.x) * i / 10f, a.y + (b.y - a.y) * i / 10f));
            Host.Step(Host.FrameTime);
        }
        Host.Release(b);
        Host.Step(Host.FrameTime);
        Host.Step(Host.FrameTime);
    }

    /// <summary>Down at a point given as in the scene (0, 0 the screen's middle).</summary>
    public void Hold(float x, float y)
    {
        Host.Press(ScreenPoint(x, y));
        Host.Step(Host.FrameTime);
    }

    public void Release(float x, float y)
    {
        Host.Release(ScreenPoint(x, y));
        Host.Step(Host.FrameTime);
    }

    static Vector2 ScreenPoint(float x, float y)
    {
        return new Vector2(x + Screen.width / 2f, y + Screen.height / 2f);
    }

    bool Find(string name, out Vector2 point)
    {
        GameObject go = GameObject.Find(name);
        point = go == null ? new Vector2() : (Vector2)UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
        if (go == null)
            output.WriteLine("no active object: " + name);
        return go != null;
    }

    /// <summary>One "name: value" line each; the level's lines only in a level.</summary>
    public string Show()
    {
        StringWriter text = new StringWriter();
        text.WriteLine("scene: " + Application.loadedLevelName);
        text.WriteLine("gems: " + AddPrefs.GetMoney());
        text.WriteLine("bombs: " + AddPrefs.GetBomb());
        text.WriteLine("freezes: " + AddPrefs.GetFreeze());
        text.WriteLine("auras: " + InAppScript.AurasCount);
        GameObject gm = GameObject.Find("_GM");
        if (gm != null && gm.GetComponent<GameVars>() != null)
        {
            text.WriteLine("life: " + GameVars.BaseLife);
            text.WriteLine("wave: " + GameVars.waveNumber);
            text.WriteLine("enemies: " + GameVars.EnemyCount);
            if (GameVars.EnemyList.Count > 0)
            {
                Vector3 p = GameVars.EnemyList[0].transform.localPosition;
                text.WriteLine("first enemy at: " + Math.Round(p.x) + " " + Math.Round(p.y));
            }
            text.WriteLine("killed: " + GameVars.killedEnemies);
            text.WriteLine("passed: " + GameVars.passedEnemies);
            text.WriteLine("towers: " + GameVars.TurretsList.Count(t => t.tag == "placed"));
            text.WriteLine("paused: " + (GameVars.PauseCheck ? "yes" : "no"));
            text.WriteLine("over: " + (GameVars.isOver ? (GameObject.Find("WinWindow") != null ? "won" : "lost") : "no"));
        }
        return text.ToString();
    }
}
