using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// What the Main scene holds, made as Unity loads it: a camera, the Canvas, the EventSystem, and the
/// TestGameController object whose QuitUI (a child of the Canvas with a quit and a no button) is
/// set as the scene serializes it.
/// </summary>
public static class MainScene
{
    public const string Path = "Assets/Scenes/Main.unity";

    public static TestGameController Load()
    {
        SceneManager.LoadScene(Path);
        Engine.Frame();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject quitUI = new GameObject("QuitUI");
        quitUI.transform.SetParent(canvas.transform, false);
        Button quitButton = AddButton(quitUI, "QuitButton");
        Button noButton = AddButton(quitUI, "NoButton");

        GameObject controllerObject = new GameObject("TestGameController");
        controllerObject.SetActive(false);
        TestGameController controller = controllerObject.AddComponent<TestGameController>();
        typeof(TestGameController).GetField("QuitUI", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, quitUI.transform);
        quitButton.onClick.AddListener(controller.OnClickQuitButton);
        noButton.onClick.AddListener(controller.OnClickNoButton);
        controllerObject.SetActive(true);
        return controller;
    }

    private static Button AddButton(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }
}
