/*
 * Opens the scene named loadGame as soon as this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitSceneCtrl : MonoBehaviour
{
    

	void Start()
    {
        SceneManager.LoadScene("loadGame");
	}
	
}
