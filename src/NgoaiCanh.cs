/*
 * Drives an Animator through integer parameters. OnClickUI plays a sound chosen by index, sets
 * click to 0 and, for objects named ghe or vanTruot, reports one step of a mission. OnIdle sets
 * click to 1.
 */
using UnityEngine;

public class NgoaiCanh : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// Values other than 0, 1 and 2, including the default 6, play no sound.
    /// </summary>
    public int index = 6;

    public void OnIdle() {
        anim.SetInteger("click",1);
    }

    public void OnClickUI() {
        switch (index) {
            case 0:
                GameManager.Instance.audioControl.houseSource.Play();
                break;
            case 1:
                GameManager.Instance.audioControl.Tree();
                break;
            case 2:
                GameManager.Instance.audioControl.Bunhin();
                break;
        }
        anim.SetInteger("click", 0);
        if (gameObject.name == "ghe")
        {
            GameManager.Instance.CheckMission((int)MissionBase.name.claimPic,1);
        }
        else if (gameObject.name == "vanTruot") {
            GameManager.Instance.CheckMission((int)MissionBase.name.claimVanTruot, 1);
        }
    }

    private void dontAnyThink() { 
        
    }
    
    void Start()
    {
        if (gameObject.name == "LightOn") {
            anim.Play("Click");
            anim.SetInteger("type", 1);
        }
    }

    /// <summary>
    /// Cycles run from 0 to 6: values up to 5 increase by one, and 6 resets to 0.
    /// </summary>
    void onrun() { 
        if(anim.GetInteger("run") <= 5){
            anim.SetInteger("run", anim.GetInteger("run") + 1);
        }
        else {
            anim.SetInteger("run", 0);
        }
    }
}
