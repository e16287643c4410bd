/*
 * Runs a pre-game screen that ends by loading build scene 1 asynchronously. With typeID 0 it shows
 * the loading UI and starts the load at once; otherwise it shows an upgrade panel and waits.
 * UpLevelGun(0) plays a sound, swaps panels, stores gunID 1 in PlayerPrefs, waits three seconds,
 * then starts the same load. Update copies load progress into the slider once async is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ARManager : MonoBehaviour
{
    private AudioSource _audio;
    public GameObject uplevel_ui;
    public GameObject uplevel_ui1;
    public AudioClip[] allAudio;



    private AsyncOperation async;
    private int progress = 0;

    public GameObject loadUI;
    public UISlider us;

    public int typeID = 0;

    void Start()
    {
        Application.targetFrameRate = 30;

        _audio =GetComponent<AudioSource>();
        if (typeID==0)
        {
            loadUI.SetActive(true);
            StartCoroutine(loading());
        }
        else
        {
            uplevel_ui.SetActive(true);
        }

    }


    public void UpLevelGun(int _id)
    {
        if (_id==0)
        {
            StartCoroutine("UpLevelGun_1", _id);
        }
        else
        {

        }
    }

    IEnumerator UpLevelGun_1(int _id)
    {
        yield return new WaitForSeconds(0.5f);
        _audio.PlayOneShot(allAudio[0]);
        uplevel_ui.SetActive(false);
        uplevel_ui1.SetActive(true);
        PlayerPrefs.SetInt("gunID", 1);
        yield return new WaitForSeconds(3f);
        uplevel_ui1.SetActive(false);
        loadUI.SetActive(true);

        StartCoroutine(loading());
    }

    private void Update()
    {
        if (async!=null)
        {
            // Progress is cut to whole percent before the slider sees it, e.g. 0.456 becomes 45
            // and the slider gets 0.45.
            progress = (int)(async.progress * 100);
            us.value = progress / 100f;
        }  
    }

    IEnumerator loading()
    {
        async = SceneManager.LoadSceneAsync(1);
        yield return async;
    }
}
