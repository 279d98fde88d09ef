/*
 * Holds game state as static fields shared by every script. Statics outlive scene loads, so these
 * values carry from one scene to the next until code resets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalState : MonoBehaviour
{
	public static List<int> LastColors = new List<int>();
	public static List<int> PlayerSelectedColors = new List<int>();
	public static bool canListen = false;
	public static bool roundEnded = false;
	public static bool gameOver = false;
	public static bool isScalable = false;
	public static int scalableCurrRound = 0;
	public static int currScore = 0;
	public static int highScore = 0;
	public static int currLives = 0;
	public static bool GamePaused = false;
	public static bool canPause = true;
	public static bool newGame = false;
}
