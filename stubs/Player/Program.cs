// Stands in for Unity's player: loads the first scene of the build list, then plays one typed
// command a line (see README) until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
if (args.Length > 0) PlayerPrefs.Open(args[0]);
Application.LoadLevel(0);
Engine.Frame();
string line;
while (!Engine.quitting && (line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1].Trim() : "";
    var car = GameObject.FindWithTag("Player");
    switch (words[0])
    {
        case "click": Player.Click(arg); break;
        case "escape": Input.Release(KeyCode.Escape); Engine.Frame(); break;
        case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
        case "speed" when car != null: car.rigidbody.velocity = new Vector3(0, 0, float.Parse(arg, CultureInfo.InvariantCulture)); break;
        case "hit": Player.Meet(car, arg, "OnCollisionEnter"); break;
        case "touch": Player.Meet(car, arg, "OnTriggerEnter"); break;
        case "show": Player.Show(); break;
        case "": break;
        default: Console.WriteLine("cannot do: " + line); break;
    }
}

// The commands that the tests play too.
public static class Player
{
    public static void Click(string name)
    {
        var controller = Engine.objects.Select(o => (MonoBehaviour)o.GetComponent<ShopUIController>() ?? o.GetComponent<LevelSettingsAndGUI>()).First(c => c != null);
        if (controller.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
        {
            Console.WriteLine("no button " + name + " in " + Application.loadedLevelName);
            return;
        }
        Engine.Call(controller, name);
        Engine.Frame();
    }

    public static void Meet(GameObject car, string tag, string message)
    {
        var other = GameObject.FindWithTag(tag);
        if (car == null || other == null)
        {
            Console.WriteLine("no active " + (car == null ? "player car" : tag));
            return;
        }
        var collider = other.GetComponent<Collider>();
        // Sends the collider or collision straight to the car's scripts whatever the two objects'
        // positions; in Unity only the physics engine calls OnTriggerEnter and OnCollisionEnter,
        // when the colliders actually meet.
        car.SendMessage(message, message == "OnTriggerEnter" ? collider : new Collision { collider = collider });
        Engine.Frame();
    }

    public static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var image = o.GetComponent<Image>();
            var text = o.GetComponent<Text>();
            Console.WriteLine("  " + o.name + (image != null ? " " + image.fillAmount : text != null ? " " + text.text : ""));
        }
    }
}
