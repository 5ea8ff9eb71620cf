/*
 * Forwards the EndAnim event to GameManager.ThungCallBack.
 */
using UnityEngine;

public class thungControl : MonoBehaviour
{
    void EndAnim()
    {
        GameManager.Instance.ThungCallBack();
    }
}
