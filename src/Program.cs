using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: makes the objects of the main scene, registers the game scenes with the game
/// component each holds, and runs the player loop. The placeholders give the rest.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Setup();
        Player.Run();
    }

    public static void Setup()
    {
        // What the scenes set on arrays: the lobby's game buttons are named by game code, and the
        // random-bet buttons are as many as each game's random chip values.
        SceneManager.SetArray(typeof(LobbyCS), "gameButtons", "TC1", "TC2", "STW1", "STW2", "DC1", "JJ1", "JJ2", "JJ3", "SC1", "FC1", "RT1", "ABC1", "TFC1", "HR1", "AB1");
        SceneManager.SetArray(typeof(TC1.GameModelTC), "secLeftRandom", 7);
        SceneManager.SetArray(typeof(TC1.GameModelTC), "secRightRandom", 7);
        SceneManager.SetArray(typeof(DC1.GameDC), "secLeftRandom", 7);
        SceneManager.SetArray(typeof(STW1.GameSpin), "secLeftRandom", 4);
        SceneManager.SetArray(typeof(STW2.GameSpin), "secLeftRandom", 4);
        SceneManager.SetArray(typeof(JJ1.GameJoker), "secLeftRandom", 4);
        SceneManager.SetArray(typeof(JJ3.GameJoker), "secLeftRandom", 4);
        SceneManager.SetArray(typeof(SC1.GameJoker16C), "secLeftRandom", 4);
        SceneManager.SetArray(typeof(FC1.Game52C), "secLeftRandom", 4);

        new GameObject("Main Camera").AddComponent<Galnevio.LoginController>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<UIManager>();
        canvas.AddComponent<Galnevio.SFSConnect>();
        canvas.AddComponent<Galnevio.GameController>();
        canvas.AddComponent<AudioManager>();
        canvas.AddComponent<AssetLoader>();
        canvas.AddComponent<Timer>();
        canvas.AddComponent<PrinterComponents.PrinterJob>();

        SceneManager.RegisterScene("Game90", typeof(TC1.GameModelTC));
        SceneManager.RegisterScene("GameDC", typeof(DC1.GameDC));
        SceneManager.RegisterScene("GameS2W", typeof(STW1.GameSpin));
        SceneManager.RegisterScene("GameS2W2", typeof(STW2.GameSpin));
        SceneManager.RegisterScene("GameJJ_PS", typeof(JJ1.GameJoker));
        SceneManager.RegisterScene("GameJJ2", typeof(JJ1.GameJoker));
        SceneManager.RegisterScene("GameJJ3", typeof(JJ3.GameJoker));
        SceneManager.RegisterScene("Game16C", typeof(SC1.GameJoker16C));
        SceneManager.RegisterScene("Game52C", typeof(FC1.Game52C));
        SceneManager.RegisterScene("GameR", typeof(RT1.GameR));
        SceneManager.RegisterScene("GameABC", typeof(ABC1.GameAB));
        SceneManager.RegisterScene("GameTFC1", typeof(TFC1.GameTFC));
        SceneManager.RegisterScene("GameTez", typeof(HR1.GameTez));
        SceneManager.RegisterScene("GameAB", typeof(AB1.GameAB));
    }
}
