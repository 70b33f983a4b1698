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
        // The 16 cards scene holds its seats (value digit A/J/Q/K + suit digit H/S/D/C) and the
        // group buttons that GameJoker16C.isGroupKey names: a row per suit, a column per J/Q/K.
        SceneManager.SetChildren(typeof(SC1.GameJoker16C), "betButtonContainer", typeof(SC1.ButtonSC),
            "00", "01", "02", "03", "10", "11", "12", "13", "20", "21", "22", "23", "30", "31", "32", "33");
        SceneManager.SetChildren(typeof(SC1.GameJoker16C), "rowButtonPanel", typeof(SC1.GroupButtonSC), "AH", "AS", "AD", "AC");
        SceneManager.SetChildren(typeof(SC1.GameJoker16C), "columnButtonPanel", typeof(SC1.GroupButtonSC), "AJ", "AQ", "AK");
        // The Jeeto Joker scenes (JJ1/JJ2 and JJ3): 12 cards (value digit J/Q/K + suit digit
        // H/S/D/C), the group buttons that isGroupKey names (a row per suit, a column per value), and
        // their chips.
        foreach (System.Type jj in new[] { typeof(JJ1.GameJoker), typeof(JJ3.GameJoker) })
        {
            bool three = jj == typeof(JJ3.GameJoker);
            SceneManager.SetChildren(jj, "betButtonContainer", three ? typeof(JJ3.ButtonJJ) : typeof(JJ1.ButtonJJ),
                "00", "01", "02", "03", "10", "11", "12", "13", "20", "21", "22", "23");
            SceneManager.SetChildren(jj, "rowButtonPanel", three ? typeof(JJ3.GroupButtonJJ) : typeof(JJ1.GroupButtonJJ), "AH", "AS", "AD", "AC");
            SceneManager.SetChildren(jj, "columnButtonPanel", three ? typeof(JJ3.GroupButtonJJ) : typeof(JJ1.GroupButtonJJ), "AJ", "AQ", "AK");
            SceneManager.SetArray(jj, "selectedChip", "chip2", "chip5", "chip10", "chip50", "chip100", "chip500", "chip1000", "chip5000");
        }

        // The roulette table: its numbers in BetButtons (37 stands for 00), the outside bets named
        // by group and one inside group of each size (split, street, corner, 0-00-1-2-3, line)
        // named by its seats.
        SceneManager.SetArray(typeof(RT1.GameR), "BetButtons", typeof(RT1.BetButton),
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19",
            "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31", "32", "33", "34", "35", "36", "37");
        SceneManager.SetArray(typeof(RT1.GameR), "selectedChip", "chip10", "chip50", "chip100", "chip500", "chip1000", "chip5000");
        SceneManager.SetChildren(typeof(RT1.GameR), "leftButtonContainer", typeof(RT1.ButtonConnecter), "C1", "C2", "C3", "R1", "R2", "R3");
        SceneManager.SetChildren(typeof(RT1.GameR), "rightButtonContainer", typeof(RT1.ButtonConnecter), "FH", "SH", "RED", "BLACK", "ODD", "EVEN");
        SceneManager.SetChildren(typeof(RT1.GameR), "midButtonContainer", typeof(RT1.ButtonConnecter),
            "0,37", "1,2", "1,2,3", "1,2,4,5", "0,37,1,2,3", "1,2,3,4,5,6");
        // The result number sits in its own panel, and the won number's image in a tray.
        SceneManager.SetParent(typeof(RT1.GameR), "Result", "resultPanel");
        SceneManager.SetParent(typeof(RT1.GameR), "winNumberI", "winImageTray");
        // Triple Chance and Double Chance: the seat prefabs (a label, then the seat button), the
        // triple tabs inside the right panel, the row/column buttons of each board (named by board,
        // line kind and line digit, see TC1.GroupBtnScript) and the chips.
        foreach (System.Type board in new[] { typeof(TC1.GameModelTC), typeof(DC1.GameDC) })
        {
            System.Type seat = board == typeof(DC1.GameDC) ? typeof(DC1.ButtonDC) : typeof(TC1.UISetup);
            SceneManager.SetPrefab(board, "singleBetSlotPrefab", seat, "label");
            SceneManager.SetPrefab(board, "doubleBetSlotPrefab", seat, "label");
            SceneManager.SetChildren(board, "rowSelectLeftPrefab", typeof(TC1.GroupBtnScript), Lines("doubleRow"));
            SceneManager.SetArray(board, "selectedChip", "chip2", "chip5", "chip10", "chip50", "chip100", "chip500", "chip1000", "chip5000");
        }
        SceneManager.SetPrefab(typeof(TC1.GameModelTC), "tripleBetSlotPrefab", typeof(TC1.UISetup), "label");
        SceneManager.SetName(typeof(TC1.GameModelTC), "rightPanel", "RightPanel");
        SceneManager.SetParent(typeof(TC1.GameModelTC), "tripleBetContainer", "RightPanel");
        SceneManager.SetChildren(typeof(TC1.GameModelTC), "rowSelectRightPrefab", typeof(TC1.GroupBtnScript), Lines("tripleRow"));
        SceneManager.SetChildren(typeof(TC1.GameModelTC), "colSelectUpPrefab", typeof(TC1.GroupBtnScript), Lines("doubleCol", "tripleCol"));
        SceneManager.SetChildren(typeof(DC1.GameDC), "colSelectUpPrefab", typeof(TC1.GroupBtnScript), Lines("doubleCol"));

        // The Spin2Win scenes (STW1, STW2): the seats are made from the seat prefab (its number face
        // first) in the container named BetContainer, where the games look them up; the chips; and
        // STW2's history colours by number (black 0; white 1, 3, 9; red 2, 4, 5; yellow 6, 7, 8).
        foreach (System.Type stw in new[] { typeof(STW1.GameSpin), typeof(STW2.GameSpin) })
        {
            SceneManager.SetName(stw, "singleBetContainer", "BetContainer");
            SceneManager.SetPrefab(stw, "singleBetSlotPrefab", stw == typeof(STW1.GameSpin) ? typeof(STW1.ButtonSTW) : typeof(STW2.ButtonSTW), "face");
            SceneManager.SetArray(stw, "selectedChip", "chip1", "chip5", "chip10", "chip50", "chip100", "chip500", "chip1000", "chip5000");
        }
        SceneManager.SetValue(typeof(STW2.GameSpin), "scoreCardColors", new[] { Color.black, Color.white, Color.red, Color.white, Color.red,
            Color.red, Color.yellow, Color.yellow, Color.yellow, Color.white });
        // JJ3 marks its room and game ids "JJ"; the info panel counts its history pages from 1.
        SceneManager.SetValue(typeof(JJ3.GameJoker), "gameIDMark", "JJ");
        SceneManager.SetValue(typeof(InfoPanel), "currentpageNumber", 1);

        new GameObject("Main Camera").AddComponent<Galnevio.LoginController>();

        GameObject canvas = new GameObject("Canvas");
        // The terminal is played by keyboard as well as by touch (only JJ3 reads it).
        canvas.AddComponent<UIManager>().inputType = InputType.Keyboard;
        // The header's lobby and game parts are its first two children: UIManager.SwitchTab shows
        // and hides them by index.
        Header header = canvas.GetComponent<UIManager>().header;
        header.gameView.transform.SetAsFirstSibling();
        header.lobbyView.transform.SetAsFirstSibling();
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

    // The ten line buttons of each kind: kind + "0" .. kind + "9".
    private static string[] Lines(params string[] kinds)
    {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        foreach (string kind in kinds)
        {
            for (int i = 0; i < 10; i++)
            {
                names.Add(kind + i);
            }
        }
        return names.ToArray();
    }
}
