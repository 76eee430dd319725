// Stands in for the game's two Unity scene files, which are not written: each scene is built in
// code with only the objects, components and field values that the scripts look up or are given.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Unity's build list, in index order: the player loads index 0 first.
    public static void Register()
    {
        Engine.scenes.Clear();
        Engine.scenes.Add(("Shop", Shop));
        Engine.scenes.Add(("Standard", Standard));
    }

    static void Shop()
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<AudioSource>();
        var view = new GameObject("ShopView");
        view.transform.position = new Vector3(0, 0, 10);
        camera.AddComponent<testscript>().target = view.transform;
        var ui = new GameObject("ShopUIController").AddComponent<ShopUIController>();
        ui.MainCamera = camera;
        ui.Score = new GameObject("Score").AddComponent<Text>();
        ui.Image_LoadingBar = new GameObject("Image_LoadingBar").AddComponent<Image>();
        Fill(ui);
        Under(ui.CanvasMenu, ui.MenuAllUI, ui.QuitDialogue);
        Under(ui.MenuAllUI, ui.SoundOn, ui.SoundOff, ui.Share, ui.More);
        Under(ui.CanvasShop, ui.LastCar, ui.NextCar, ui.Car1Accelration, ui.Car2Accelration, ui.Car3Accelration,
            ui.Car1Braking, ui.Car2Braking, ui.Car3Braking, ui.Car1Handling, ui.Car2Handling, ui.Car3Handling,
            ui.Lock1, ui.Lock2, ui.Buy, ui.Next, ui.NotEnoughCashToBuy, ui.Score.gameObject);
        Under(ui.CanvasModes, ui.SurvivalMode2, ui.SurvivalMode3, ui.SurvivalMode4, ui.ChaseMode2, ui.ChaseMode3, ui.ChaseMode4);
        Under(ui.CanvasLoading, ui.Image_LoadingBar.gameObject);
        foreach (var hidden in new[] { ui.QuitDialogue, ui.LastCar, ui.Car2Accelration, ui.Car2Braking, ui.Car2Handling,
            ui.Car3Accelration, ui.Car3Braking, ui.Car3Handling, ui.MyCar2, ui.MyCar3, ui.Lock1, ui.Lock2, ui.Buy, ui.NotEnoughCashToBuy })
            hidden.SetActive(false);
    }

    static void Standard()
    {
        var camera = new GameObject("Main Camera").AddComponent<MyCam>();
        camera.Distance = 10;
        var hud = new GameObject("LevelSettingsAndGUI").AddComponent<LevelSettingsAndGUI>();
        Fill(hud);
        var life = hud.Life.AddComponent<Image>();
        hud.PauseDialogue.SetActive(false);
        hud.FailDialogue.SetActive(false);
        var traffic = new[] { "SmallTraffic", "MediumTraffic", "LargeTraffic" }.Select(Prefab).ToArray();
        foreach (var prefab in traffic) prefab.AddComponent<Points>();
        var hurdles = new[] { Prefab("Hurdle") };
        var cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var car = cars[i] = new GameObject("PlayerCar" + (i + 1)) { tag = "Player" };
            car.transform.position = new Vector3(8.2f, 0, 14);
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collider>();
            car.AddComponent<PlayerHealth>().Life = life;
            car.AddComponent<SpawnTrafficNew>().trafficprefabs = traffic;
            car.AddComponent<HurdlesInstantiate>().hurdleprefabs = hurdles;
            car.AddComponent<AdditionalCarControls>();
            var body = car;
            if (i < 2)
            {
                body = new GameObject("Body") { tag = "Spawn" };
                Under(car, body);
            }
            var clip = new AnimationClip { name = "SpawnCar" + (i + 1) };
            body.AddComponent<Animation>().AddClip(clip, clip.name);
            typeof(LevelSettingsAndGUI).GetField(clip.name).SetValue(hud, clip);
            car.SetActive(i == 0);
        }
        camera.Car1 = cars[0];
        camera.Car2 = cars[1];
        camera.Car3 = cars[2];
        camera.target = cars[0].transform;
    }

    // Each public GameObject field left empty gets an object named after the field.
    static void Fill(MonoBehaviour script)
    {
        foreach (var field in script.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(script) == null))
            field.SetValue(script, new GameObject(field.Name));
    }

    static void Under(GameObject parent, params GameObject[] children)
    {
        foreach (var child in children) child.transform.parent = parent.transform;
    }

    // A prefab asset: kept out of the scene, so it is neither found nor updated until instantiated.
    static GameObject Prefab(string tag)
    {
        var prefab = new GameObject(tag) { tag = tag };
        prefab.AddComponent<Collider>();
        Engine.objects.Remove(prefab);
        return prefab;
    }
}
