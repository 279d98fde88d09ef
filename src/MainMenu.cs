/*
 * Stores the chosen mode in GlobalState, then requests the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame(bool scalable)
    {
        GlobalState.isScalable = scalable;
        SceneManager.LoadScene("Game");
    }
}
