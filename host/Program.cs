// The host example: plays Unity's part for the game's scripts. It builds the loading scene from
// scenes.txt, steps frames of 1/30 s and takes commands from standard input, one a line:
//   tap | click PATH | hold PATH SECONDS | type PATH TEXT | wait SECONDS | key escape | pause |
//   show [PATH] | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// How many entries of UnityHost.Exceptions have been printed so far; PrintNewExceptions
    /// advances it, so each recorded exception is printed once whether it came from the first
    /// frame, a command or the final quit.
    /// </summary>
    static int s_iShownExceptions = 0;

    /// <summary>
    /// Loads the scene list, opens scene 0 and steps one frame before any command is read. It
    /// returns 0 whatever happened, and reports the exception count on standard output instead.
    /// </summary>
    static int Main()
    {
        // The stand-in finds component types by name among the loaded assemblies.
        Type tGame = typeof(GameMgr);

        string strScenes = ScenesFile();
        UnityHost.LoadScenes(strScenes);
        UnityHost.LoadScene(0);
        UnityHost.Frame();
        PrintNewExceptions();

        string strLine;
        // Reading stops as soon as UnityHost.HasQuit is true or standard input ends, whichever
        // comes first.
        while (!UnityHost.HasQuit && (strLine = Console.ReadLine()) != null)
        {
            strLine = strLine.Trim();
            // Blank lines and lines starting with # are skipped, so a command script can carry
            // notes.
            if (strLine.Length == 0 || strLine.StartsWith("#"))
                continue;
            Command(strLine);
        }

        // When input ran out before a quit, the host still quits the application and prints the
        // exceptions that raises before the total.
        if (!UnityHost.HasQuit)
        {
            Application.Quit();
            PrintNewExceptions();
        }
        // The total is UnityHost.ExceptionCount, not the number of exception lines this program
        // printed.
        Console.WriteLine("exceptions: " + UnityHost.ExceptionCount);
        return 0;
    }

    public static string ScenesFile()
    {
        string strFile = null;
        // The candidates are tried in order: host/scenes.txt and scenes.txt relative to the
        // working directory, then scenes.txt beside the executable. The first one that exists
        // wins.
        foreach (string strPath in new[] { "host/scenes.txt", "scenes.txt", Path.Combine(AppContext.BaseDirectory, "scenes.txt") })
        {
            if (File.Exists(strPath))
            {
                strFile = strPath;
                break;
            }
        }
        if (strFile == null)
            throw new FileNotFoundException("scenes.txt not found");

        return strFile;
    }

    /// <summary>
    /// Runs one command line as the host reads it from standard input (the tests drive the game
    /// through it too).
    /// </summary>
    public static void Command(string strLine)
    {
        try
        {
            // Runs of spaces collapse, and a PATH is later rejoined with single spaces. An empty
            // line leaves no args[0]; the resulting exception is caught below and printed as an
            // error line.
            RunCommand(strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + strLine + ": " + e.Message);
        }
        // This runs after a failed command too, so exceptions the game raised before the failure
        // are still shown.
        PrintNewExceptions();
    }

    static void RunCommand(string[] args)
    {
        switch (args[0])
        {
            case "tap":
                // Takes the first active object carrying TouchAtt, searched depth-first in root
                // order.
                GameObject touchObj = FindWithComponent(UnityHost.Roots, typeof(TouchAtt));
                if (touchObj == null)
                {
                    Console.WriteLine("error: no object with TouchAtt");
                    return;
                }
                // The touch is placed at the screen centre. touchCount is 1 only through the
                // press, the release and the frame, then it drops back to 0.
                UICamera.lastTouchPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
                UICamera.touchCount = 1;
                UnityHost.Send(touchObj, "OnPress", true);
                UnityHost.Send(touchObj, "OnPress", false);
                UnityHost.Frame();
                UICamera.touchCount = 0;
                break;
            case "click":
                // Every word after "click" belongs to the path.
                GameObject clickObj = FindPath(args, args.Length);
                if (clickObj == null)
                    return;
                UnityHost.Send(clickObj, "OnPress", true);
                UnityHost.Send(clickObj, "OnPress", false);
                UnityHost.Send(clickObj, "OnClick");
                UnityHost.Frame();
                break;
            case "hold":
                // The last word is the number of seconds and the words between form the path. For
                // example, "hold UI Root/Button 2.5" holds "UI Root/Button" for 2.5 s. When the
                // path is not found, FindPath has already printed the error.
                GameObject holdObj = args.Length < 3 ? null : FindPath(args, args.Length - 1);
                if (holdObj == null)
                {
                    if (args.Length < 3)
                        Console.WriteLine("error: usage: hold PATH SECONDS");
                    return;
                }
                UnityHost.Send(holdObj, "OnPress", true);
                // Time runs with the button down, so code that measures a long press sees it
                // before the release and the click arrive.
                UnityHost.Run(Seconds(args[args.Length - 1]));
                UnityHost.Send(holdObj, "OnPress", false);
                UnityHost.Send(holdObj, "OnClick");
                UnityHost.Frame();
                break;
            case "type":
                // What a player types into an input field lands in its label's text.
                GameObject typeObj = args.Length < 3 ? null : FindPath(args, args.Length - 1);
                // The text is the last word only, so it cannot hold a space. No frame is stepped
                // afterwards.
                if (typeObj == null || typeObj.GetComponent<UILabel>() == null)
                {
                    Console.WriteLine("error: usage: type PATH TEXT, PATH a label");
                    return;
                }
                typeObj.GetComponent<UILabel>().text = args[args.Length - 1];
                break;
            case "wait":
                if (args.Length != 2)
                {
                    Console.WriteLine("error: usage: wait SECONDS");
                    return;
                }
                // A value that is not a number throws FormatException in Seconds; Command catches
                // it and prints an error line.
                UnityHost.Run(Seconds(args[1]));
                break;
            case "key":
                if (args.Length != 2 || args[1] != "escape")
                {
                    Console.WriteLine("error: usage: key escape");
                    return;
                }
                UnityHost.PressKey(KeyCode.Escape);
                UnityHost.Frame();
                break;
            case "show":
                // With no path, every root tree is printed.
                if (args.Length == 1)
                {
                    foreach (GameObject root in UnityHost.Roots)
                        Show(root, 0);
                }
                else
                {
                    GameObject showObj = FindPath(args, args.Length);
                    if (showObj != null)
                        Show(showObj, 0);
                }
                break;
            case "pause":
                // The phone leaves the game: every active object hears OnApplicationPause(true).
                SendAll(UnityHost.Roots, "OnApplicationPause", true);
                UnityHost.Frame();
                break;
            case "quit":
                // This only asks the application to quit; the loop in Main ends once
                // UnityHost.HasQuit reports it.
                Application.Quit();
                break;
            default:
                Console.WriteLine("error: unknown command: " + string.Join(" ", args));
                break;
        }
    }

    static float Seconds(string _strValue)
    {
        // The invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(_strValue, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The PATH of a command is its words 1 to _iEnd - 1 (a name may hold spaces, e.g. "UI Root").
    /// </summary>
    static GameObject FindPath(string[] args, int _iEnd)
    {
        // _iEnd is exclusive. Below 2, no word is left for a path. For example, "click UI
        // Root/Start" splits into three words, _iEnd is 3, and words 1 to 2 join to "UI
        // Root/Start".
        if (_iEnd < 2)
        {
            Console.WriteLine("error: missing PATH");
            return null;
        }
        string strPath = string.Join(" ", args, 1, _iEnd - 1);
        GameObject obj = Find(strPath);
        if (obj == null)
            Console.WriteLine("error: no active object " + strPath);
        return obj;
    }

    /// <summary>
    /// The active object at a command's PATH.
    /// </summary>
    public static GameObject Find(string strPath)
    {
        // Only a path containing "[" takes the indexed walk; any other path goes to
        // UnityHost.Find.
        return strPath.Contains("[") ? FindIndexed(strPath) : UnityHost.Find(strPath);
    }

    /// <summary>
    /// Rows of a list share one name: "Name[2]" in a path is the third active object of that name
    /// there (counted from 0). The path starts at a root object.
    /// </summary>
    static GameObject FindIndexed(string _strPath)
    {
        // found is null while the walk is still at the roots, and it holds the match of the
        // previous segment after that.
        GameObject found = null;
        foreach (string strPart in _strPath.Split('/'))
        {
            string strName = strPart;
            int iIndex = 0;
            int iOpen = strPart.LastIndexOf('[');
            // iOpen > 0 requires a name before the bracket. For "Row[12]", the length is 7 and
            // iOpen is 3, so Substring(4, 2) gives "12". A segment without brackets takes index 0,
            // the first active match, and a non-number index makes int.Parse throw.
            if (iOpen > 0 && strPart.EndsWith("]"))
            {
                strName = strPart.Substring(0, iOpen);
                iIndex = int.Parse(strPart.Substring(iOpen + 1, strPart.Length - iOpen - 2));
            }
            // Children receives found now, before the reset below, so the lazy child sequence
            // still walks the previous match.
            IEnumerable<GameObject> candidates = found == null ? UnityHost.Roots : Children(found);
            found = null;
            foreach (GameObject obj in candidates)
            {
                // iIndex counts down only on active objects whose name matches, so inactive
                // siblings and other names do not shift the index.
                if (obj.activeSelf && obj.name == strName && iIndex-- == 0)
                {
                    found = obj;
                    break;
                }
            }
            if (found == null)
                return null;
        }
        return found;
    }

    /// <summary>
    /// Depth-first and parent before children. An inactive object and its whole subtree are
    /// skipped.
    /// </summary>
    static GameObject FindWithComponent(IEnumerable<GameObject> _Objs, Type _tType)
    {
        foreach (GameObject obj in _Objs)
        {
            if (obj == null || !obj.activeSelf)
                continue;
            if (obj.GetComponent(_tType) != null)
                return obj;
            GameObject found = FindWithComponent(Children(obj), _tType);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Parent first, then each child recursively. This code itself sends to every object in the
    /// tree without checking activeSelf.
    /// </summary>
    static void SendAll(IEnumerable<GameObject> _Objs, string _strMessage, object _Arg)
    {
        foreach (GameObject obj in _Objs)
        {
            UnityHost.Send(obj, _strMessage, _Arg);
            SendAll(Children(obj), _strMessage, _Arg);
        }
    }

    static IEnumerable<GameObject> Children(GameObject _Obj)
    {
        Transform tr = _Obj.transform;
        for (int i = 0; i < tr.childCount; i++)
            yield return tr.GetChild(i).gameObject;
    }

    /// <summary>
    /// Indents two spaces per level and appends a label's text and a sprite's name. Inactive
    /// objects and their subtrees are left out.
    /// </summary>
    static void Show(GameObject _Obj, int _iDepth)
    {
        if (_Obj == null || !_Obj.activeSelf)
            return;
        string strLine = new string(' ', _iDepth * 2) + _Obj.name;
        UILabel label = _Obj.GetComponent<UILabel>();
        if (label != null)
            strLine += "  text=\"" + label.text + "\"";
        UISprite sprite = _Obj.GetComponent<UISprite>();
        if (sprite != null)
            strLine += "  sprite=" + sprite.spriteName;
        Console.WriteLine(strLine);
        foreach (GameObject child in Children(_Obj))
            Show(child, _iDepth + 1);
    }

    static void PrintNewExceptions()
    {
        List<string> listExceptions = UnityHost.Exceptions;
        // For example, with five exceptions recorded and three already shown, entries 3 and 4 are
        // printed and the counter ends at 5.
        for (; s_iShownExceptions < listExceptions.Count; s_iShownExceptions++)
        {
            // The stand-in has printed the whole trace already; one line each keeps them in view.
            string strText = listExceptions[s_iShownExceptions];
            // Only the first line is kept, and TrimEnd drops a trailing carriage return.
            int iEnd = strText.IndexOf('\n');
            Console.WriteLine("exception: " + (iEnd < 0 ? strText : strText.Substring(0, iEnd).TrimEnd()));
        }
    }
}
