using UnityEngine;
using UnityEngine.SceneManagement;



public class MainMenu : MonoBehaviour
{
    public void Play()
    {
        //when play is selected, switch to level scene using build index
        SceneManager.LoadScene(2);
    }

    public void Quit()
    {
        //when quit is selected, application will quit
        Application.Quit();
        Debug.Log("This is the Quit Button");
    }
}
