/*
 * Button handlers that leave the game-over screen, either for the main menu or for a new game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{
    public void BackToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void RestartGame()
    {
        // Static fields persist across scene loads, so code in the Game scene can see this flag.
        GlobalState.newGame = true;
        SceneManager.LoadScene("Game");
    }
}
