using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The fade between scenes: its animator plays the fade, FadeToLevel loads the scene.
/// </summary>
public class LevelCharger : MonoBehaviour
{
    public Animator animator;

    public void FadeToLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
}
