/*
 * Builds the two scenes in code as trees of GameObjects and wires each script's fields as the
 * inspector would. Host registers MainMenu and Game with SceneManager, and Engine.Step calls one
 * after clearing the old scene. Each object joins Engine.objects as it is created, so creation
 * order matters: the first object (Canvas in MainMenu, Light 0 in Game) is what Host.Frame watches
 * to notice a scene change. UI buttons are pressed by typing their name, and the four game buttons
 * are tapped by index through ButtonPoint.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes as the engine would load them: their objects, components and inspector references.
/// A UI button's object is named by the command that presses it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Button i sits at x = 100·i. A tap on button 2 lands at x = 200, inside Button 2's 80-wide
    /// box (160 to 240) and outside its neighbours' boxes.
    /// </summary>
    public static Vector3 ButtonPoint(int id) => new Vector3(100 * id, 0, 0);

    public static void MainMenu()
    {
        var canvas = New("Canvas");
        var messageBox = canvas.AddComponent<MessageBox>();
        // Created inactive, so the box stays hidden until ShowMessageBox activates it; its text
        // sits on the same object.
        messageBox.Box = New("Message Box", canvas, false);
        messageBox.MessageText = messageBox.Box.AddComponent<TextMeshProUGUI>();
        var authenticate = canvas.AddComponent<Authenticate>();
        authenticate.Canvas = canvas;

        var background = New("Background", canvas);
        background.AddComponent<Image>();
        background.AddComponent<BackgroudnGradientMainMenu>().Background = Gradient(new Color(0.1f, 0.1f, 0.4f), new Color(0.4f, 0.1f, 0.4f), new Color(0.1f, 0.4f, 0.4f));
        var title = New("Title", canvas);
        title.AddComponent<BackgroundGradient>().Background = Gradient(Color.white, new Color(1f, 0.8f, 0.2f));
        Text("Title Text", title, "Simon Says");

        var lights = New("Menu Lights");
        lights.AddComponent<AlternateColors>().Lights = Enumerable.Range(0, 4).Select(i => New("Menu Light " + i, lights).AddComponent<Light>()).ToArray();

        var menu = canvas.AddComponent<MainMenu>();
        Button("classic", canvas, () => menu.PlayGame(false));
        Button("scalable", canvas, () => menu.PlayGame(true));
        Button("leaderboard", canvas, authenticate.ShowLeaderboard);
    }

    public static void Game()
    {
        // The four lights are built first, which makes Light 0 the scene's first object;
        // CameraMain and MainGame are given these same objects.
        var lights = Enumerable.Range(0, 4).Select(i => New("Light " + i)).ToArray();
        var camera = New("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var beep = camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraMain>().Lights = lights.ToList();
        for (int i = 0; i < 4; i++)
        {
            var button = New("Button " + i);
            button.tag = "Button";
            button.transform.position = ButtonPoint(i);
            // A half-width of 40 against a spacing of 100 keeps the boxes apart, so a tap hits at
            // most one button.
            button.AddComponent<BoxCollider>().size = new Vector3(80, 80, 80);
            button.AddComponent<Listen>().ButtonLightId = i;
        }

        var canvas = New("Canvas");
        var game = New("Game").AddComponent<MainGame>();
        game.Lights = lights;
        game.beep = beep;
        game.LevelUp = New("Level Up").AddComponent<AudioSource>();
        game.MessagesText = Text("Messages", canvas);
        game.ScoreText = Text("Score", canvas);
        game.LivesText = Text("Lives", canvas);
        game.imageSegments = New("Segments Image", canvas);
        game.segmentsText = Text("Segments", game.imageSegments);
        game.pauseBtn = Button("pause", canvas, game.PauseGame);
        // Starts hidden, and resume is its child, so Host cannot press resume until the screen is
        // shown.
        game.PauseScreen = New("Pause Screen", canvas, false);
        Button("resume", game.PauseScreen, game.ResumeGame);

        game.GameOverScreen = New("Game Over Screen", canvas);
        var gameOverScreen = game.GameOverScreen.AddComponent<GameOverScreen>();
        game.gameOverText = Text("Game Over Text", game.GameOverScreen);
        Button("restart", game.GameOverScreen, gameOverScreen.RestartGame);
        Button("menu", game.GameOverScreen, gameOverScreen.BackToMainMenu);
    }

    /// <summary>
    /// Passing active false hides the object and, through activeInHierarchy, everything under it.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var component = New(name, parent).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    static Button Button(string name, GameObject parent, Action onClick)
    {
        var button = New(name, parent).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    /// <summary>
    /// Spreads the keys evenly: three colours get times 0, 0.5 and 1, and two colours get 0 and 1.
    /// </summary>
    static Gradient Gradient(params Color[] colors) => new Gradient
    {
        colorKeys = colors.Select((c, i) => new GradientColorKey(c, i / (colors.Length - 1f))).ToArray()
    };
}
