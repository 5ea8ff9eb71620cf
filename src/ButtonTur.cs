using System;
using UnityEngine;

/// <summary>
/// The tutorial pointer. Init shows it over the target and keeps the action; a tap on it hides it
/// and runs the action, which may point it at the next target with another Init.
/// </summary>
public class ButtonTur : MonoBehaviour
{
    private Action onTap;

    public void Init(Transform target, Action action)
    {
        gameObject.SetActive(true);
        transform.position = target.position;
        onTap = action;
    }

    public void OnClick()
    {
        gameObject.SetActive(false);
        Action action = onTap;
        onTap = null;
        action();
    }
}
