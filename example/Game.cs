// Does Unity's part at run time: starts scene 0, runs the player loop and passes the typed
// commands on as clicks, drags and touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Every float parse in this class and the argument conversion in click use this culture, and
    /// Start makes it the current culture too, so "0.5" reads the same on any locale.
    /// </summary>
    static readonly CultureInfo culture = CultureInfo.InvariantCulture;

    // One frame, and one more when it loaded a scene, so that the new scene's Start has run.
    static void step()
    {
        // The scene-load count is taken before the frame and compared after it, and a change means
        // this frame loaded a scene; each frame advances the loop by 0.02 s.
        int loads = Runtime.scenesLoaded;
        Runtime.Step(0.02f);
        if (Runtime.scenesLoaded != loads)
        {
            Runtime.Step(0.02f);
        }
    }

    public static void Start(string dataPath)
    {
        // Start sets the save folder and the screen size before Runtime.Start(0), because building
        // scene 0 through Scenes.build reads Screen.width and Screen.height, for example for the
        // canvas size.
        CultureInfo.CurrentCulture = culture;
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Input.mouseButtonHeld = false;
        // The screen is a 1080 x 1920 portrait, so the canvas is 1080 x 1920 and the upgrade grid
        // is 0.8 * 1080 = 864 units square.
        Screen.width = 1080;
        Screen.height = 1920;
        Runtime.sceneBuilder = Scenes.build;
        Runtime.Start(0);
        Runtime.Step(0.02f);
    }

    public static string Execute(string line)
    {
        // Runs of spaces collapse, so "  click   Slot0 " gives ["click", "Slot0"]; a blank line
        // returns "" without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        // The load count is kept so that the reply can name the new scene when the command loaded
        // one.
        int loads = Runtime.scenesLoaded;
        string said;
        try
        {
            said = run(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // A missing argument (w[1] past the end) or a number that will not parse ends up here;
            // any other exception passes on to the caller.
            said = "usage: see the README for " + words[0];
        }
        // For example, "load 2" answers "loading scene 2" followed by "\nscene 2".
        return Runtime.scenesLoaded != loads ? said + "\nscene " + Runtime.scene : said;
    }

    static string run(string[] w)
    {
        // These two commands call the ship's HeroManager directly, so a scene without one answers
        // here instead of failing on null.
        if ((w[0] == "press" || w[0] == "release") && HeroManager.staticHero == null)
        {
            return "nothing: no ship in scene " + Runtime.scene;
        }
        switch (w[0])
        {
            case "click": return click(w);
            // The option is the rest of the words joined by single spaces, so "choose HullDropdown
            // Big  Hull" looks for "Big Hull".
            case "choose": return choose(w[1], string.Join(" ", w.Skip(2)));
            case "drag": return drag(w[1], new Vector2(float.Parse(w[2], culture), float.Parse(w[3], culture)));
            case "press":
                // The position and the held button are set before validateTouch, and the button
                // stays held over later frames until release.
                Input.mousePosition = new Vector3(float.Parse(w[1], culture), float.Parse(w[2], culture), 0);
                Input.mouseButtonHeld = true;
                HeroManager.staticHero.validateTouch();
                step();
                return "pressed at " + Input.mousePosition;
            case "release":
                Input.mouseButtonHeld = false;
                HeroManager.staticHero.unValidateTouch();
                step();
                return "released";
            case "wait":
                // The reply echoes the seconds as typed, not as they were parsed.
                Runtime.Run(float.Parse(w[1], culture));
                return "waited " + w[1] + " s";
            case "show": return show();
            case "load":
                // Unity refuses a build index that has no scene and stays where it is.
                int index = int.Parse(w[1]);
                // Valid indexes run from 0 to Scenes.count - 1, which is 0 to 3.
                if (index < 0 || index >= Scenes.count)
                {
                    return "nothing: no scene " + w[1] + " in the build";
                }
                SceneManager.LoadScene(index);
                step();
                return "loading scene " + w[1];
            case "quit":
                Runtime.Quit();
                return "quit";
        }
        return "unknown command: " + w[0];
    }

    // What a Button's On Click entry does: calls the method on its target script.
    static string click(string[] w)
    {
        // GameObject.Find only returns active objects, so a closed popup panel or a hidden menu
        // can't be clicked.
        GameObject go = GameObject.Find(w[1]);
        if (go == null)
        {
            return "nothing: no active object " + w[1];
        }
        // The object may have no Button, as with popup panels that have only a click target; then
        // there is nothing to check for interactable.
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            return "nothing: " + w[1] + " is not interactable";
        }
        // With just a name, the Button's own listeners run. With a method name, that method is
        // called on the registered target instead.
        if (w.Length == 2)
        {
            // A button whose listeners the code added at run time.
            button?.onClick.Invoke();
            step();
            return "clicked " + w[1];
        }
        // The target comes from Scenes.clickTargets, filled by Scenes.button and Scenes.popups;
        // otherwise the object's first MonoBehaviour is used.
        MonoBehaviour target = Scenes.clickTargets.TryGetValue(go, out MonoBehaviour t) ? t : go.GetComponent<MonoBehaviour>();
        // A method is matched by name and by parameter count: one parameter when an argument
        // follows, none otherwise. The first match wins.
        MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == w[2] && m.GetParameters().Length == (w.Length > 3 ? 1 : 0));
        if (method == null)
        {
            return "nothing: " + w[1] + " has no " + w[2];
        }
        // For example, "2" given for an int parameter becomes the int 2; text that won't convert
        // becomes the usage reply through Execute.
        object[] args = w.Length > 3 ? new[] { Convert.ChangeType(w[3], method.GetParameters()[0].ParameterType, culture) } : null;
        // openedURL is cleared first so that the reply only reports a URL opened by this call.
        Application.openedURL = null;
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // The error from inside the called method is unwrapped, recorded and reported, and no
            // frame runs after it.
            Runtime.exceptions.Add(e.InnerException);
            return "error in " + target.GetType().Name + "." + w[2] + ": " + e.InnerException.Message;
        }
        step();
        return "clicked " + w[1] + ": " + target.GetType().Name + "." + w[2] + "(" + (w.Length > 3 ? w[3] : string.Empty) + ")"
            + (Application.openedURL != null ? ", opened " + Application.openedURL : string.Empty);
    }

    static string choose(string name, string option)
    {
        Dropdown dropdown = GameObject.Find(name)?.GetComponent<Dropdown>();
        if (dropdown == null)
        {
            return "nothing: no active dropdown " + name;
        }
        // A tap comes a frame or more after the one before, when the screen has caught up with it.
        // The upgrade screen covers the dropdown while parts are placed, so a tap can't reach it.
        step();
        // The blocker is looked up after that frame, so a blocker switched on by the previous
        // command is already in place.
        GameObject blocker = Object.FindObjectOfType<UIManagerUpgrade>()?.dropdownBlocker;
        if (blocker != null && blocker.activeInHierarchy)
        {
            return "nothing: " + name + " is covered by " + blocker.name;
        }
        // An exact text match comes first; otherwise a number is taken as the index. With the
        // options "A" and "B", both "B" and "1" pick index 1, while "5" picks nothing.
        int index = dropdown.options.FindIndex(o => o.text == option);
        if (index < 0 && !(int.TryParse(option, out index) && index < dropdown.options.Count))
        {
            return "nothing: " + name + " has no option " + option;
        }
        dropdown.value = index;
        // After the value is set, the handler registered for this dropdown in
        // Scenes.dropdownHandlers runs, standing in for On Value Changed.
        Scenes.dropdownHandlers[dropdown]();
        step();
        return "chose " + dropdown.options[index].text;
    }

    // Parts are named type:tier; one on the grid is taken before one in the inventory.
    static string drag(string part, Vector2 to)
    {
        // A part's key is type and tier joined by a colon, e.g. type 1 tier 3 gives "1:3". Parts
        // whose parent has a GridPlacedLoader sort as 0 and come before the rest.
        GridItem item = Object.FindObjectsOfType<GridItem>()
            .Where(g => g.itemType + ":" + g.itemTier == part)
            .OrderBy(g => g.transform.parent.GetComponent<GridPlacedLoader>() != null ? 0 : 1)
            .FirstOrDefault();
        if (item == null)
        {
            return "nothing: no part " + part;
        }
        // The drag starts at the part's own position and ends at the target; the frame afterwards
        // lets the part settle before where reports it.
        item.OnBeginDrag(new PointerEventData { position = item.transform.position });
        item.OnDrag(new PointerEventData { position = to });
        item.OnEndDrag(new PointerEventData { position = to });
        step();
        return "dragged " + part + " to " + to + ": " + where(item);
    }

    static string where(GridItem item)
    {
        // A part counts as on the grid when its parent carries the GridPlacedLoader, and as in the
        // inventory otherwise.
        return (item.transform.parent.GetComponent<GridPlacedLoader>() != null ? "grid " : "inventory ") + (Vector2)item.transform.position;
    }

    // The screen as text: every active label, and on the upgrade screen the parts and the grid.
    static string show()
    {
        StringBuilder screen = new StringBuilder();
        // Empty Text labels are skipped, and line breaks become " | " so that each label takes one
        // output line.
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty))
        {
            screen.AppendLine(t.name + ": " + t.text.Replace("\n", " | "));
        }
        foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>())
        {
            screen.AppendLine(t.name + ": " + t.text);
        }
        foreach (TMPro.TextMeshPro t in Object.FindObjectsOfType<TMPro.TextMeshPro>())
        {
            screen.AppendLine(t.name + ": " + t.text);
        }
        // Only the upgrade scene builds a GridPlacedLoader, so the parts and grid lines appear
        // only there.
        GridPlacedLoader grid = Object.FindObjectOfType<GridPlacedLoader>();
        if (grid != null)
        {
            foreach (GridItem item in Object.FindObjectsOfType<GridItem>())
            {
                // The part's name is looked up in the saved data by type, then by tier.
                screen.AppendLine("part " + item.itemType + ":" + item.itemTier + " " + Properties.data.savedData.staticGridItems[item.itemType][item.itemTier].name + " " + where(item));
            }
            RectTransform rect = (RectTransform)grid.transform;
            // The rect's min and min + size (its max) are turned into world points, giving the
            // grid's lower-left and upper-right corners as drag targets.
            screen.AppendLine("grid " + (Vector2)rect.TransformPoint(rect.rect.min) + " to " + (Vector2)rect.TransformPoint(rect.rect.min + rect.rect.size));
        }
        // TrimEnd drops the last newline; with nothing on screen the reply is "".
        return screen.ToString().TrimEnd();
    }
}
