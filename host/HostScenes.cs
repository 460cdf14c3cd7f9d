// The start's scenes: the objects each scene of the game holds, built when the game loads it (scenes are not files).
using UnityEngine;

public static class HostScenes
{
    // Build order; AppStart is the first scene. Any other name (a map's stage file) is built as a world scene.
    public static readonly string[] Names = { "AppStart", "Logo", "Title", "Village", "Blank" };

    public static void Build(string name)
    {
        switch (name)
        {
            case "AppStart":
                // AppStart's Awake finds its UI_Permissions child, so the child is built first.
                GameObject app = new GameObject("AppStart");
                GameObject permissions = Child(app, "UI_Permissions");
                GameObject button = Child(Child(permissions, "Panel"), "Button");  // the confirm button UI_Permissions.Show sets up
                button.AddComponent<BoxCollider>();
                button.AddComponent<UISprite>();
                button.AddComponent<UIButton>();
                permissions.SetActive(false);
                app.AddComponent<AppStart>();
                break;
            case "Logo":
                Cameras();
                // The screen saver (kept across scenes) must be there before MainManager's Awake reads its option.
                GameObject saver = new GameObject("LowEnergyMode");
                GameObject canvas = Child(Child(saver, "ScreenSaver"), "Canvas");
                foreach (string text in new[] { "Text_LowEngergyMode", "Text_Information", "Text_GameState", "Text_InventoryFull", "Text_Tip" })
                    Child(canvas, text).AddComponent<UnityEngine.UI.Text>();
                canvas.transform.parent.gameObject.SetActive(false);
                saver.AddComponent<LowEnergyMode>();
                new GameObject("MainManager").AddComponent<MainManager>();  // its flow starts at eMAIN_FLOW.eLOGO
                break;
            case "Title":
                Cameras();
                break;
            default:
                Cameras();
                World();
                break;
        }
    }

    // The UI root with its camera (tag UICamera, where UI is parented) and the world's main camera.
    static void Cameras()
    {
        GameObject root = new GameObject("UIRoot");
        root.layer = LayerMask.NameToLayer("UI");
        GameObject cam = Child(root, "Camera");
        cam.tag = "UICamera";
        cam.layer = root.layer;
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        Child(cam, "Camera").AddComponent<Camera>();  // the menu UIs (inventory, item popup, summon) find this camera beside them
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
    }

    // What the lobby and map code find in a world scene: the map, the camera rig points and the spot light.
    static void World()
    {
        new GameObject("Map");
        GameObject gamePlay = Child(new GameObject("Root"), "GamePlay");
        GameObject cameraMove = Child(gamePlay, "CameraMove");
        Child(cameraMove, "TopCamPos");
        Child(cameraMove, "BotCamPos");
        Child(cameraMove, "LookCamPos");
        GameObject animator = Child(cameraMove, "CameraAnimation");  // CameraManager: the Main Camera's parent holds the Animator, its parent is CameraMove
        animator.AddComponent<Animator>();
        GameObject.Find("Main Camera").transform.SetParent(animator.transform, false);
        new GameObject("SpotLightMove");
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
