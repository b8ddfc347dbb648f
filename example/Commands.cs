/*
 * Maps text command lines to actions on a loaded example scene, so a script can drive a scene the
 * way a player tap or a physics contact would. Run handles "wait" first, then dispatches by scene
 * name to one handler. Each handler returns false for a line it does not know, so the caller can
 * report it. Handlers find their objects under the given root or through scene singletons, then
 * act by raising events, invoking button clicks or sending trigger messages; "show" prints state
 * to standard output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's commands: what the player, a tap or the physics would do in each scene.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line on the loaded scene; false when the scene has no such command.</summary>
    public static bool Run(string scene, GameObject root, string line)
    {
        // "wait" is checked before the scene switch so it works in every scene; the rest of the
        // line is parsed with the invariant culture so "0.5" reads the same under any locale.
        if (line.StartsWith("wait "))
        {
            Engine.Play(float.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
        switch (scene)
        {
            case "missiles": return Missiles(root, line);
            case "ads": return Ads(root, line);
            case "sauce": return Sauce(root, line);
            case "crosspromo": return CrossPromo(root, line);
            case "mixpanel": return Mixpanel(root, line);
        }
        // An unknown scene name falls through to false, the same as an unknown line.
        return false;
    }

    private static bool Missiles(GameObject root, string line)
    {
        // Commands that index this list need it filled: destroy needs at least one missile and
        // collide at least two.
        var missiles = MissileManager.Instance.listMissiles;
        switch (line)
        {
            case "start": EventsManager.SetStartGame(); break;
            case "retry": EventsManager.SetRetryGame(); break;
            case "over": EventsManager.SetGameOver(); break;
            case "menu": EventsManager.SetShowMainMenu(); break;
            case "fever on": EventsManager.feverEnabled = true; break;
            // Besides clearing the flag, this also raises the end-of-fever event so listeners see
            // fever end.
            case "fever off":
                EventsManager.feverEnabled = false;
                EventsManager.SetEndFeverMod();
                break;
            case "destroy": EventsManager.SetDestroyMissile(missiles[0]); break;
            case "collide":
                // Each missile is sent the other's collider, so both run their trigger handler, as
                // a real contact would call it on both sides.
                GameObject a = missiles[0], b = missiles[1];
                a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
                break;
            case "enter":
            case "exit":
                // Uses the last enemy returned, and sends the player the trigger message that
                // entering or leaving that enemy's collider would produce.
                var ennemy = Object.FindObjectsOfType<Ennemy>().Last();
                Player.Instance.gameObject.SendMessage(line == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", ennemy.GetComponent<Collider2D>());
                break;
            case "show":
                foreach (var m in missiles)
                    Print("missile " + m.name + " " + m.GetComponent<Missile>().missileType + " " + m.transform.position);
                Print("missileTotal " + MissileManager.missileTotal);
                Print("score " + root.GetComponentInChildren<GameManager>().score);
                Print("ring scale " + MissileManager.Instance.spawnPointParent.localScale);
                foreach (var e in Object.FindObjectsOfType<Ennemy>())
                    Print("ennemy " + e.transform.position);
                break;
            default: return false;
        }
        return true;
    }

    private static bool Ads(GameObject root, string line)
    {
        var rows = root.transform.First(t => t.name == "Container");
        // The format is "click <row label>/<button name>": for "click Banner/Show" the slash is at
        // 12, so the label is Substring(6, 6) = "Banner" and the button is "Show"; LastIndexOf
        // lets the label itself contain slashes.
        if (line.StartsWith("click "))
        {
            int slash = line.LastIndexOf('/');
            var row = rows.First(r => r.gameObject.GetComponentInChildren<Text>().text == line.Substring(6, slash - 6));
            var button = row.First(t => t.name == line.Substring(slash + 1)).GetComponent<Button>();
            // A button that is not interactable is skipped, as a tap on it would do nothing, yet
            // the line still counts as handled.
            if (button.interactable) button.onClick.Invoke();
            return true;
        }
        if (line != "show") return false;
        // Each row prints its label, then every child with a Button: its name, image colour and
        // "disabled" when not interactable.
        foreach (var row in rows)
            Print(row.gameObject.GetComponentInChildren<Text>().text + ": " + string.Join(", ", row.Where(t => t.GetComponent<Button>() != null).Select(t =>
                t.name + " " + t.GetComponent<Image>().color + (t.GetComponent<Button>().interactable ? "" : " disabled"))));
        return true;
    }

    private static bool Sauce(GameObject root, string line)
    {
        // The text after "click " names a public method on the root's DalmevanSauceTester, which
        // is called by reflection with no arguments.
        if (line.StartsWith("click "))
            typeof(DalmevanSauceTester).GetMethod(line.Substring(6)).Invoke(root.GetComponent<DalmevanSauceTester>(), null);
        else if (line == "show")
            Print(root.GetComponentInChildren<Text>().text);
        else
            return false;
        return true;
    }

    private static bool CrossPromo(GameObject root, string line)
    {
        var container = root.GetComponentInChildren<CrossPromo.Unity.ResizeCrossPromo>().gameObject;
        if (line == "close")
            Object.Destroy(container);
        else if (line == "show")
            Print("container " + (container.inScene ? "open" : "closed"));
        else
            return false;
        return true;
    }

    private static bool Mixpanel(GameObject root, string line)
    {
        var reporter = root.GetComponent<mixpanel.IntegrationReporter>();
        // Either offline line sets the flag to match its last word.
        if (line == "offline on" || line == "offline off")
            WWW.offline = line == "offline on";
        else if (line == "show")
        {
            Print("enabled " + reporter.enabled);
            WWW.requests.ForEach(url => Print("request " + url));
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// Output goes to standard output, not to Unity's log.
    /// </summary>
    private static void Print(string text) => System.Console.WriteLine(text);
}
