/*
 * Counts elapsed time and loads build scene 1 once seven seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public float timer = 0;

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= 7)
        {
            SceneManager.LoadScene(1);
        }
    }
}
