// The start: a console host that does the engine's part for the scripts in src/. It builds the named
// scene (startScene unless given), then takes a person's input as commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Start(args.Length > 0 ? args[0] : "startScene");
for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
    try { Commands.Run(line); } catch (Exception e) { Console.WriteLine("error: " + e.Message); }

public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        float Number(int fromEnd) => float.Parse(words[^fromEnd], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--) Host.Frame(1 / 60f);
                return;
            case "mouse":
                Input.mousePosition = new Vector3(Number(2), Number(1), 0);
                return;
            case "show":
                Show();
                return;
            case "load":
                SceneManager.LoadScene(words[1]);
                Host.Frame(1 / 60f);
                return;
            case "focus":
                foreach (var go in Host.objects.Where(go => go.activeInHierarchy).ToList())
                    go.SendMessage("OnApplicationFocus", words[1] == "on");
                Host.Frame(1 / 60f);
                return;
        }
        int tail = words[0] switch { "drag" => 2, "send" => 1, "move" => 3, _ => 0 };
        string name = string.Join(" ", words[1..^tail]);
        var target = words[0] == "activate" ? Host.objects.FirstOrDefault(go => go.name == name) : GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no " + name);
            return;
        }
        var pointer = new PointerEventData { position = words[0] == "drag" ? new Vector3(Number(2), Number(1), 0) : Input.mousePosition };
        var button = target.GetComponent<Button>();
        string handler = words[0] switch { "click" => "OnPointerClick", "down" => "OnPointerDown", "up" => "OnPointerUp", _ => "OnDrag" };
        switch (words[0])
        {
            case "click" when button != null && button.interactable:
                button.onClick.Invoke();
                break;
            case "click" or "down" or "up" or "drag":
                foreach (var script in target.GetComponents<MonoBehaviour>()) Host.Call(script, handler, pointer);
                break;
            case "send":
                target.SendMessage(words[^1]);
                break;
            case "activate":
                target.SetActive(true);
                break;
            case "move":
                target.transform.position = new Vector3(Number(3), Number(2), Number(1));
                return;
            default:
                Console.WriteLine("unknown command " + words[0]);
                return;
        }
        Host.Frame(1 / 60f);
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}");
        foreach (var go in Host.objects.Where(go => go.transform.parent == null)) Show(go, "  ");
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(p => $"{p.Key}={p.Value}")));
    }

    static void Show(GameObject go, string indent)
    {
        if (!go.activeSelf) return;
        Console.WriteLine(indent + go.name + string.Concat(go.GetComponents<Component>().Select(component => component switch
        {
            Text text => $" \"{text.text}\"",
            TextMeshProUGUI text => $" \"{text.text}\"",
            Button button => button.interactable ? " [button]" : " [button, not interactable]",
            Camera camera => $" at {go.transform.position}, field of view {camera.fieldOfView:0.#}",
            _ => ""
        } + (component is Graphic graphic && graphic.color.a < 1 ? $" alpha {graphic.color.a:0.##}" : ""))));
        foreach (var child in go.transform.children) Show(child.gameObject, indent + "  ");
    }
}
