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

        Player.Run();
    }
}
