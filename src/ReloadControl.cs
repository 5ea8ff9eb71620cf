/*
 * A loading overlay that stays alive across scene loads. Start registers the singleton and picks a
 * random tip. Load shows the overlay, plays "reload" and picks a new tip. OnLoad loads scene index
 * 1 asynchronously and plays "outload" once loading finishes. OutLoad hides the overlay and hands
 * control back through GameManager.EndReload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
public class ReloadControl : MonoBehaviour
{
    public static ReloadControl Instance;
    public Animation anim;
    public Text txtTip;

    public string[] tip;
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Instance = this;
        // tip must hold at least one entry. The int overload of Random.Range excludes its upper
        // bound, so the index always falls within 0 to tip.Length - 1.
        txtTip.text = tip[Random.Range(0, tip.Length)];
    }

    public void Load()
    {
        this.gameObject.SetActive(true);
        anim.Play("reload");
        txtTip.text = tip[Random.Range(0, tip.Length)];
    }

    public void OutLoad()
    {
        this.gameObject.SetActive(false);
        GameManager.Instance.EndReload();
    }

    public void OnLoad()
    {
        StartCoroutine(LoadSceneRoutine());

    }
    IEnumerator LoadSceneRoutine()
    {
        var asyncOperation = SceneManager.LoadSceneAsync(1);
        // Yields one frame at a time until the scene has fully loaded, so "outload" never plays
        // over a half-loaded scene.
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
        anim.Play("outload");
    }
}
