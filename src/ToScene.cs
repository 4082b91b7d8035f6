/*
 * Loads the scene with build index sceneNumber asynchronously when ChangeScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToScene : MonoBehaviour
{
    public int sceneNumber;
    public void ChangeScene()
    {
        SceneManager.LoadSceneAsync(sceneNumber);
    }
}
